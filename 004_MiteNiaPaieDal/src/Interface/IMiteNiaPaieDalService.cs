/*
 * Gathers every data-access contract of the payroll layer into one interface, so a caller holding
 * a single IMiteNiaPaieDalService reference reaches all the entity services, from accounts and
 * employees to settings, statics and users, through one object. It also adds three database-level
 * operations of its own: creating the database when needed, backing it up to a file and restoring
 * it from a file.
 */
using System.Threading.Tasks;

namespace MiteNia.Paie.Dal.Interface
{
    /// <summary>
    /// An implementing class must provide every member of each interface listed here. The order of
    /// the list has no effect on behaviour.
    /// </summary>
    public interface IMiteNiaPaieDalService
        : IAccountBalanceDalService
        , IAdditionalHoursDalService
        , IBankDalService
        , ICityDalService
        , IBulletinCnssDalService
        , IAdditionalHoursTypeDalService
        , IBulletinPaymentDalService
        , ICompanyDalService
        , ICompanyBankDalService
        , ICompanyExerciceDalService
        , ICompanyExercicePeriodDalService
        , ICompanyRightDalService
        , ICounterDalService
        , IDepartementDalService
        , IEmployeeDalService
        , IEmployeeBulletinDalService
        , IEmployeeBulletinHolidayDalService
        , IEmployeeCategoryDalService
        , IEmployeeExerciceHolidayDalService
        , IEmployeeHolidayDalService
        , IEmployeeHomeLoanDalService
        , IEmployeeHomeLoanItemDalService
        , IEmployeeRegimeDalService
        , IEmployeeTagDalService
        , IEmployeeWorkStopingDalService
        , IExerciceReceiptDalService
        , IExerciceSavingDalService
        , IExerciceStockOptionDalService
        , IFunctionDalService
        , ILoanDalService
        , ILoanRefundDalService
        , IMunicipalityDalService
        , IPaymentMethodDalService
        , ISettingBasisDalService
        , ISettingBasisHolidaysDalService
        , ISettingCnssDalService

        , ISettingIncomeTaxParamsDalService
        , ISettingIncomeTaxRateBandDalService
        , ISettingIndemnityBonusDalService

        , ISettingIndemnityBonusEmployeeDalService
        , ISettingProfileDalService
        , ISettingOptionsDalService
        , ISettingProRateBandDalService
        , ISettingSocialOrganizationDalService
        , ISettingSocialOrganizationEmployeeDalService
        , IStaticsDalService

        , IUserDalService
    {
        // This is the only synchronous member declared here. It returns its outcome as a bool.
        bool CreateDatabaseIfNotExiste();

        // Backup and restore each take a file name and report success through the awaited bool.
        Task<bool> BackupDatabase(string filename);

        Task<bool> RestoreDatabase(string filename);
    }
}
