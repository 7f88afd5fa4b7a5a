using System.ServiceModel;
using MiteNia.Common.Pattern;
using MiteNia.Paie.Dal;
using MiteNia.Paie.Service.Interface;

namespace MiteNia.Paie.Service
{
    /// <summary>
    /// MiteNia service
    /// Service MiteNiaPaieService
    /// </summary>
    public partial class MiteNiaPaieService : IMiteNiaPaieService
    {
    }
}
