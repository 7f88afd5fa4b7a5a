using MiteNia.Paie.Dal.Interface;
using MiteNia.Common.Log;
using MiteNia.Paie.Dal.Repository;

namespace MiteNia.Paie.Dal
{
    public partial class MiteNiaPaieDalService : IMiteNiaPaieDalService,
        IEmployeeBulletinDalService,
        IEmployeeBulletinHolidayDalService,
        IEmployeeCategoryDalService,
        IEmployeeExerciceHolidayDalService,
        IEmployeeHolidayDalService,
        IEmployeeHomeLoanDalService,
        IEmployeeHomeLoanItemDalService,
        IEmployeeRegimeDalService
    {
    }
}
