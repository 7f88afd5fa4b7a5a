/*
 * A PropertyInstanceManager for service objects; it builds the instance like the base class and
 * reports a disposed manager with its own message.
 */
using System;

namespace MiteNia.Common.Pattern
{
  public class SMServiceInstanceManager<T> : PropertyInstanceManager<T> where T : class, IMiteNiaService, IDisposable, new()
  {
   
    public override T Instance
    {
      get
      {
        if (Disposed)
        {
          throw new System.Exception("The service is disposed");
        }

        if (tProperty == null)
        {
          tProperty = new T();
        }

        return tProperty;
      }
    }

  }
}
