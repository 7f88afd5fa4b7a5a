/*
 * Lazily creates and holds one disposable instance of T, lets callers swap it for an instance of a
 * subtype, and disposes it with the manager. SPropertyInstanceManager keeps the instance and the
 * disposed flag in static fields, so all its objects for the same T share them.
 * PropertyInstanceManager keeps them per object. After Dispose, reading Instance or swapping
 * throws.
 */
using System;

namespace MiteNia.Common.Pattern
{
  using Exception = System.Exception;

    public class SPropertyInstanceManager<T> : IDisposable where T : IDisposable, new()
    {
        /// <summary>
        /// Static per closed generic type: disposing any SPropertyInstanceManager&lt;T&gt; makes
        /// Instance throw for every one of the same T for the rest of the process.
        /// </summary>
        protected static T tProperty;
        protected static bool Disposed;

        public static T Instance {

            get {
                if (Disposed)
                {
                    throw new Exception("PropertyInstanceManager");
                }

                if (tProperty == null)
                {
                    tProperty = new T();
                }

                return tProperty;
            }
        }

        /// <summary>
        /// The current instance, if any, is disposed before being replaced.
        /// </summary>
        public void SetSpecializedInstance<U>() where U : T, new()
        {
            if (Disposed)
            {
                throw new Exception("PropertyInstanceManager");
            }

            // The replaced instance is disposed first, so anyone still holding it has a disposed
            // object.
            if (tProperty != null) tProperty.Dispose();
            tProperty = new U();
        }

        public void Dispose()
        {
            if (!Disposed)
            {
                if (tProperty != null) tProperty.Dispose();
                Disposed = true;
            }
        }
    }

    public class PropertyInstanceManager<T> : IDisposable where T : IDisposable, new()
    {
        protected T tProperty;
        protected bool Disposed;

        /// <summary>
        /// Virtual so the Dal and service managers can change how the instance is built.
        /// </summary>
        public virtual T Instance
        {

            get
            {
                if (Disposed)
                {
                    throw new Exception("PropertyInstanceManager");
                }

                if (tProperty == null)
                {
                    tProperty = new T();
                }

                return tProperty;
            }
        }

        public void SetSpecializedInstance<U>() where U : T, new()
        {
            if (Disposed)
            {
                throw new Exception("PropertyInstanceManager");
            }

            if (tProperty != null) tProperty.Dispose();
            tProperty = new U();
        }

        public void Dispose()
        {
            if (!Disposed)
            {
                if (tProperty != null) tProperty.Dispose();
                Disposed = true;
            }
        }
    }
}
