/*
 * A PropertyInstanceManager for Dal objects that hands each lazily created instance the connection
 * string read from the given configuration entry.
 */
using System.Configuration;

namespace MiteNia.Common.Pattern
{
    public class SMDalInstanceManager<T> : PropertyInstanceManager<T> where T : class, IMiteNiaDal, System.IDisposable, new()
    {
        private readonly string _connectionString;

        public SMDalInstanceManager(ConnectionStringSettings connectionStringSettings)
        {
            // Null settings leave the string null, and it is passed on as is.
            _connectionString = connectionStringSettings?.ConnectionString;
        }



        public override T Instance {
            get {
                if (Disposed)
                {
                    throw new System.Exception("The service is disposed");
                }

                if (tProperty == null)
                {
                    // The string is set before the instance is returned, so the first caller
                    // already sees it configured.
                    tProperty = new T();
                    tProperty.SetConnectionString(this._connectionString);
                }

                return tProperty;
            }
        }

    }
}
