/*
 * Sets the WCF hosting rules for the service class: each client session gets one instance, and
 * calls within that session may run in parallel.
 */
using System.ServiceModel;
using MiteNia.Common.Pattern;
using MiteNia.Gestion.Dal;
using MiteNia.Gestion.Dal.Dao.Enum;
using MiteNia.Gestion.Service.Data.Enum;
using MiteNia.Gestion.Service.Interface;
using MiteNia.Gestion.Service.Tools;
using MiteNia.Gestion.Service.Data;
using MiteNia.Common.Communication;
using MiteNia.Gestion.Dal.Dao;
using MiteNia.Gestion.Service.Extensions;
using MiteNia.Common.Mail;

namespace MiteNia.Gestion.Service
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public partial class MiteNiaGestionService : IMiteNiaGestionService
    {
        /// <summary>
        /// Data-layer holder that every partial file of the class reaches through Instance;
        /// concurrent calls in one session share it.
        /// </summary>
        private SMServiceInstanceManager<MiteNiaGestionDalService> _miteNiaGestionDalService;
    }
}
