using MiteNia.Common.Pattern;
using MiteNia.Paie.Dal;
using MiteNia.Paie.Service.Interface;
using System.ServiceModel;

namespace MiteNia.Paie.Service
{
    public partial class MiteNiaPaieService : IMiteNiaPaieService
    {
    }
}
