using MiteNia.Common.Communication;
using MiteNia.Gestion.Service.Data;
using MiteNia.Gestion.Service.Data.Enum;
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Threading.Tasks;

namespace MiteNia.Gestion.Service.Interface
{
    /// <summary>
    /// Contract of the commercial-management service, shared by the desktop program (in process)
    /// and remote clients.
    /// </summary>
    [ServiceContract]
    public interface IMiteNiaGestionService
    {
    }
}
