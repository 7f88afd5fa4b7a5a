/*
 * Exposes create, update, delete, bulk-insert and query operations for payroll setting records:
 * indemnity bonuses and their per-employee rows, options, profiles, pro-rate bands, social
 * organizations and their per-employee rows. Every method follows one path: it calls Initialize(),
 * forwards its arguments unchanged to a single repository field, and returns that repository's
 * result. Initialize() runs first in each method, before any repository field is touched. A
 * SqlException caught here is logged through Logger.TraceLog and replaced by a plain Exception
 * carrying only its message, while any other exception type propagates unchanged.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using MiteNia.Common.Log;
using MiteNia.Common.Pattern;
using MiteNia.Paie.Dal.Dao;
using MiteNia.Paie.Dal.Interface;
using MiteNia.Paie.Dal.Repository;

namespace MiteNia.Paie.Dal
{
    public partial class MiteNiaPaieDalService
        : ICompanyBankDalService, IDisposable, IMiteNiaPaieDalService, IAccountBalanceDalService, IAdditionalHoursDalService
        , IBankDalService, ICityDalService, IBulletinCnssDalService, IAdditionalHoursTypeDalService, IBulletinPaymentDalService
        , ICompanyDalService, ICompanyExerciceDalService, ICompanyExercicePeriodDalService, ICompanyRightDalService
        , ICounterDalService, IDepartementDalService, IEmployeeDalService, IEmployeeBulletinDalService
        , IEmployeeBulletinHolidayDalService, IEmployeeCategoryDalService, IEmployeeExerciceHolidayDalService
        , IEmployeeHolidayDalService, IEmployeeHomeLoanDalService, IEmployeeHomeLoanItemDalService
        , IEmployeeRegimeDalService, IEmployeeTagDalService, IEmployeeWorkStopingDalService, IExerciceReceiptDalService
        , IExerciceSavingDalService, IExerciceStockOptionDalService, IFunctionDalService, ILoanDalService
        , ILoanRefundDalService, IMunicipalityDalService, IPaymentMethodDalService, ISettingBasisDalService
        , ISettingBasisHolidaysDalService, ISettingCnssDalService, ISettingIncomeTaxParamsDalService
        , ISettingIncomeTaxRateBandDalService, ISettingIndemnityBonusDalService, ISettingIndemnityBonusEmployeeDalService
        , ISettingProfileDalService, ISettingOptionsDalService, ISettingProRateBandDalService, ISettingSocialOrganizationDalService
        , ISettingSocialOrganizationEmployeeDalService, IStaticsDalService, IUserDalService, IMiteNiaService
    {
        // Stores the record through the bonus repository and writes the key it returns into the
        // caller's own object. The returned instance is therefore the same one passed in, now
        // carrying its Id, and any Id set beforehand is overwritten.
        public async Task<SettingIndemnityBonusDao> CreateSettingIndemnityBonusAsync(SettingIndemnityBonusDao settingIndemnityBonusDao)
        {
            try
            {
                // Comes first so that it completes before the repository field is used; every
                // method in this part repeats this order.
                Initialize();
                settingIndemnityBonusDao.Id = await _settingIndemnityBonusRepository.CreateAsync(settingIndemnityBonusDao);
                return settingIndemnityBonusDao;
            }
            catch (SqlException ex)
            {
                // default(LProjectEnum) is the enum's zero value, so these log entries carry that
                // tag rather than the PAIE_DAL tag used by most pro-rate band methods.
                Logger.TraceLog(default(LProjectEnum), ex);
                // Only the message text survives. The new Exception has no inner exception, so
                // callers can no longer catch SqlException or read its error number or original
                // stack trace.
                throw new Exception(ex.Message);
            }
        }

        // Unlike the create methods, this returns whatever object the repository hands back rather
        // than the argument itself, so a caller should use the return value instead of assuming
        // its own instance was updated.
        public async Task<SettingIndemnityBonusDao> UpdateSettingIndemnityBonusAsync(SettingIndemnityBonusDao settingIndemnityBonusDao)
        {
            try
            {
                Initialize();
                return await _settingIndemnityBonusRepository.UpdateAsync(settingIndemnityBonusDao);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(default(LProjectEnum), ex);
                throw new Exception(ex.Message);
            }
        }

        // Passes the repository's bool straight through with no check of its own, so what true or
        // false means is decided entirely by DeleteAsync.
        public async Task<bool> DeleteSettingIndemnityBonusAsync(Guid id)
        {
            try
            {
                Initialize();
                return await _settingIndemnityBonusRepository.DeleteAsync(id);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(default(LProjectEnum), ex);
                throw new Exception(ex.Message);
            }
        }

        // All three filters default to null and are forwarded unchanged in bulletin, employee,
        // period order. A call with no arguments leaves the filtering choice entirely to the
        // repository's GetAllAsync.
        public async Task<List<SettingIndemnityBonusEmployeeDao>> GetSettingIndemnityBonusEmployeesAsync(Guid? bulletinId = null, Guid? employeeId = null, Guid? periodId = null)
        {
            try
            {
                Initialize();
                return await _settingIndemnityBonusEmployeeRepository.GetAllAsync(bulletinId, employeeId, periodId);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(default(LProjectEnum), ex);
                throw new Exception(ex.Message);
            }
        }

        // One of four BulkInsert overloads in this part, chosen by the compiler from the element
        // type. A List<SettingIndemnityBonusEmployeeDao> lands here, while a list of pro-rate
        // bands or social organization rows binds to its own overload.
        public Task BulkInsert(IEnumerable<SettingIndemnityBonusEmployeeDao> list)
        {
            try
            {
                Initialize();
                // The task is returned without await, so the catch below only sees a SqlException
                // thrown synchronously while DTBulkInsert starts. One raised later, while the task
                // runs, reaches the caller's await unlogged and unwrapped.
                return _settingIndemnityBonusEmployeeRepository.DTBulkInsert(list);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(default(LProjectEnum), ex);
                throw new Exception(ex.Message);
            }
        }

        // Follows the same create pattern as the bonus itself: the generated Id is assigned onto
        // the passed employee-bonus row, and that same row is returned.
        public async Task<SettingIndemnityBonusEmployeeDao> CreateSettingIndemnityBonusEmployeeAsync(SettingIndemnityBonusEmployeeDao settingIndemnityBonusEmployeeDao)
        {
            try
            {
                Initialize();
                settingIndemnityBonusEmployeeDao.Id = await _settingIndemnityBonusEmployeeRepository.CreateAsync(settingIndemnityBonusEmployeeDao);
                return settingIndemnityBonusEmployeeDao;
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(default(LProjectEnum), ex);
                throw new Exception(ex.Message);
            }
        }

        // Delegates to the employee-bonus repository and returns the object it produces rather
        // than the argument.
        public async Task<SettingIndemnityBonusEmployeeDao> UpdateSettingIndemnityBonusEmployeeAsync(SettingIndemnityBonusEmployeeDao settingIndemnityBonusEmployeeDao)
        {
            try
            {
                Initialize();
                return await _settingIndemnityBonusEmployeeRepository.UpdateAsync(settingIndemnityBonusEmployeeDao);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(default(LProjectEnum), ex);
                throw new Exception(ex.Message);
            }
        }

        // Deletes one employee-bonus row by key through the same repository that serves the
        // employee-bonus queries and the bulk insert.
        public async Task<bool> DeleteSettingIndemnityBonusEmployeeAsync(Guid id)
        {
            try
            {
                Initialize();
                return await _settingIndemnityBonusEmployeeRepository.DeleteAsync(id);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(default(LProjectEnum), ex);
                throw new Exception(ex.Message);
            }
        }

        // Both filters are nullable but have no default, so callers must pass them explicitly,
        // even when passing null. The exempt list comes from the employee-bonus repository rather
        // than a repository of its own.
        public async Task<List<ExemptDao>> GetIndmnityBonusExempts(Guid? employeeId, Guid? exerciceId)
        {
            try
            {
                Initialize();
                return await _settingIndemnityBonusEmployeeRepository.GetExempts(employeeId, exerciceId);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(default(LProjectEnum), ex);
                throw new Exception(ex.Message);
            }
        }

        // The four optional filters are forwarded positionally in exercice, period, bulletin, tag
        // order. That order differs from GetSettingIndemnityBonusEmployeesAsync, and because all
        // parameters are Guid?, swapping positional arguments at a call site compiles but applies
        // the wrong filter.
        public async Task<List<JournalIndemnityDao>> GetJournalIndemnitiesAsync(Guid? exerciceId = null, Guid? periodId = null, Guid? bulletinId = null, Guid? tagId = null)
        {
            try
            {
                Initialize();
                return await _settingIndemnityBonusEmployeeRepository.GetJournalIndemnitiesAsync(exerciceId, periodId, bulletinId, tagId);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(default(LProjectEnum), ex);
                throw new Exception(ex.Message);
            }
        }

        // Takes exercice, period and employee filters in that order and returns full
        // employee-bonus records rather than a separate journal type.
        public async Task<List<SettingIndemnityBonusEmployeeDao>> GetAnnualIndemnitiesAsync(Guid? exerciceId = null, Guid? periodId = null, Guid? employeeId = null)
        {
            try
            {
                Initialize();
                return await _settingIndemnityBonusEmployeeRepository.GetAnnualIndemnitiesAsync(exerciceId, periodId, employeeId);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(default(LProjectEnum), ex);
                throw new Exception(ex.Message);
            }
        }

        // Looks up options by profile. A null profileId is allowed by the signature and is passed
        // as-is to GetAllByProfileAsync.
        public async Task<List<SettingOptionsDao>> GetSettingOptionssAsync(Guid? profileId)
        {
            try
            {
                Initialize();
                return await _settingOptionsRepository.GetAllByProfileAsync(profileId);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(default(LProjectEnum), ex);
                throw new Exception(ex.Message);
            }
        }

        // Assigns the repository-generated key onto the argument before returning it, as the other
        // create methods do.
        public async Task<SettingOptionsDao> CreateSettingOptionsAsync(SettingOptionsDao settingOptionsDao)
        {
            try
            {
                Initialize();
                settingOptionsDao.Id = await _settingOptionsRepository.CreateAsync(settingOptionsDao);
                return settingOptionsDao;
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(default(LProjectEnum), ex);
                throw new Exception(ex.Message);
            }
        }

        public async Task<SettingOptionsDao> UpdateSettingOptionsAsync(SettingOptionsDao settingOptionsDao)
        {
            try
            {
                Initialize();
                return await _settingOptionsRepository.UpdateAsync(settingOptionsDao);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(default(LProjectEnum), ex);
                throw new Exception(ex.Message);
            }
        }

        public async Task<bool> DeleteSettingOptionsAsync(Guid id)
        {
            try
            {
                Initialize();
                return await _settingOptionsRepository.DeleteAsync(id);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(default(LProjectEnum), ex);
                throw new Exception(ex.Message);
            }
        }

        // Lists profiles for one company. companyId may be null and is forwarded unchanged, so any
        // handling of a null value happens in the repository.
        public async Task<List<SettingProfileDao>> GetSettingProfilesAsync(Guid? companyId)
        {
            try
            {
                Initialize();
                return await _settingProfileRepository.GetAllAsync(companyId);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(default(LProjectEnum), ex);
                throw new Exception(ex.Message);
            }
        }

        // Creates a profile and returns the caller's object with the new Id written into it.
        public async Task<SettingProfileDao> CreateSettingProfileAsync(SettingProfileDao settingProfileDao)
        {
            try
            {
                Initialize();
                settingProfileDao.Id = await _settingProfileRepository.CreateAsync(settingProfileDao);
                return settingProfileDao;
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(default(LProjectEnum), ex);
                throw new Exception(ex.Message);
            }
        }

        // Returns the repository's result object for the updated profile.
        public async Task<SettingProfileDao> UpdateSettingProfileAsync(SettingProfileDao settingProfileDao)
        {
            try
            {
                Initialize();
                return await _settingProfileRepository.UpdateAsync(settingProfileDao);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(default(LProjectEnum), ex);
                throw new Exception(ex.Message);
            }
        }

        // Removes a profile by key and returns the repository's bool unchanged.
        public async Task<bool> DeleteSettingProfileAsync(Guid id)
        {
            try
            {
                Initialize();
                return await _settingProfileRepository.DeleteAsync(id);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(default(LProjectEnum), ex);
                throw new Exception(ex.Message);
            }
        }

        // Here profileId is non-nullable, unlike the options and social organization lookups, so a
        // pro-rate band query always names a profile.
        public async Task<List<SettingProRateBandDao>> GetSettingProRateBandsAsync(Guid profileId)
        {
            try
            {
                Initialize();
                return await _settingProRateBandRepository.GetAllByProfileAsync(profileId);
            }
            catch (SqlException ex)
            {
                // Tags the log entry with PAIE_DAL. The create, update and delete methods for
                // pro-rate bands do the same, but their BulkInsert uses the default enum value.
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new Exception(ex.Message);
            }
        }

        // Bulk insert for pro-rate bands. Like the other overloads it is not async, so its catch
        // only intercepts a SqlException thrown before the task is handed back.
        public Task BulkInsert(IEnumerable<SettingProRateBandDao> list)
        {
            try
            {
                Initialize();
                return _settingProRateBandRepository.DTBulkInsert(list);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(default(LProjectEnum), ex);
                throw new Exception(ex.Message);
            }
        }

        // Writes the returned key into the passed band and returns that same instance.
        public async Task<SettingProRateBandDao> CreateSettingProRateBandAsync(SettingProRateBandDao settingProRateBandDao)
        {
            try
            {
                Initialize();
                settingProRateBandDao.Id = await _settingProRateBandRepository.CreateAsync(settingProRateBandDao);
                return settingProRateBandDao;
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new Exception(ex.Message);
            }
        }

        // Returns the object produced by the pro-rate band repository's UpdateAsync.
        public async Task<SettingProRateBandDao> UpdateSettingProRateBandAsync(SettingProRateBandDao settingProRateBandDao)
        {
            try
            {
                Initialize();
                return await _settingProRateBandRepository.UpdateAsync(settingProRateBandDao);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new Exception(ex.Message);
            }
        }

        // Deletes one band by key and forwards the repository's bool.
        public async Task<bool> DeleteSettingProRateBandAsync(Guid id)
        {
            try
            {
                Initialize();
                return await _settingProRateBandRepository.DeleteAsync(id);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new Exception(ex.Message);
            }
        }

        // Lists social organizations by profile, with a nullable filter. The same repository also
        // serves the state report, the bulk insert and the create, update and delete methods
        // below.
        public async Task<List<SettingSocialOrganizationDao>> GetSettingSocialOrganizationsAsync(Guid? profileId)
        {
            try
            {
                Initialize();
                return await _settingSocialOrganizationRepository.GetAllByProfileAsync(profileId);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(default(LProjectEnum), ex);
                throw new Exception(ex.Message);
            }
        }

        // from and to are passed straight through, with no check here that from precedes to.
        // companyId is required, while organizmeId and employeeId default to null and are
        // forwarded in that order.
        public async Task<List<OrganisationsStateDao>> GetOrganisationsStatesAsync(Guid companyId, DateTime from, DateTime to, Guid? organizmeId = null, Guid? employeeId = null)
        {
            try
            {
                Initialize();
                return await _settingSocialOrganizationRepository.GetOrganisationsStatesAsync(companyId, from, to, organizmeId, employeeId);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(default(LProjectEnum), ex);
                throw new Exception(ex.Message);
            }
        }

        // Bulk insert for social organization settings. Exceptions from the running task bypass
        // the catch, as in the other overloads.
        public Task BulkInsert(IEnumerable<SettingSocialOrganizationDao> list)
        {
            try
            {
                Initialize();
                return _settingSocialOrganizationRepository.DTBulkInsert(list);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(default(LProjectEnum), ex);
                throw new Exception(ex.Message);
            }
        }

        // Sets the repository-generated Id on the passed organization and returns that same
        // object.
        public async Task<SettingSocialOrganizationDao> CreateSettingSocialOrganizationAsync(SettingSocialOrganizationDao settingSocialOrganizationDao)
        {
            try
            {
                Initialize();
                settingSocialOrganizationDao.Id = await _settingSocialOrganizationRepository.CreateAsync(settingSocialOrganizationDao);
                return settingSocialOrganizationDao;
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(default(LProjectEnum), ex);
                throw new Exception(ex.Message);
            }
        }

        // Returns the repository's updated object rather than the argument.
        public async Task<SettingSocialOrganizationDao> UpdateSettingSocialOrganizationAsync(SettingSocialOrganizationDao settingSocialOrganizationDao)
        {
            try
            {
                Initialize();
                return await _settingSocialOrganizationRepository.UpdateAsync(settingSocialOrganizationDao);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(default(LProjectEnum), ex);
                throw new Exception(ex.Message);
            }
        }

        // Deletes a social organization setting by key and returns the repository's bool.
        public async Task<bool> DeleteSettingSocialOrganizationAsync(Guid id)
        {
            try
            {
                Initialize();
                return await _settingSocialOrganizationRepository.DeleteAsync(id);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(default(LProjectEnum), ex);
                throw new Exception(ex.Message);
            }
        }

        // Only bulletinId filters this query, unlike the employee-bonus lookup, which also accepts
        // employee and period filters.
        public async Task<List<SettingSocialOrganizationEmployeeDao>> GetSettingSocialOrganizationEmployeesAsync(Guid? bulletinId)
        {
            try
            {
                Initialize();
                return await _settingSocialOrganizationEmployeeRepository.GetAllAsync(bulletinId);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(default(LProjectEnum), ex);
                throw new Exception(ex.Message);
            }
        }

        // Bulk insert for per-employee social organization rows, resolved by element type among
        // the four overloads.
        public Task BulkInsert(IEnumerable<SettingSocialOrganizationEmployeeDao> list)
        {
            try
            {
                Initialize();
                return _settingSocialOrganizationEmployeeRepository.DTBulkInsert(list);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(default(LProjectEnum), ex);
                throw new Exception(ex.Message);
            }
        }

        // Like the other create methods, this sets Id on the argument and returns that same
        // object.
        public async Task<SettingSocialOrganizationEmployeeDao> CreateSettingSocialOrganizationEmployeeAsync(
            SettingSocialOrganizationEmployeeDao settingSocialOrganizationEmployeeDao)
        {
            try
            {
                Initialize();
                settingSocialOrganizationEmployeeDao.Id = await _settingSocialOrganizationEmployeeRepository.CreateAsync(settingSocialOrganizationEmployeeDao);
                return settingSocialOrganizationEmployeeDao;
            }
            catch (SqlException ex)
            {
                // The catch wraps an awaited call, so a SqlException raised by the insert itself
                // is logged here and rethrown as a plain Exception.
                Logger.TraceLog(default(LProjectEnum), ex);
                throw new Exception(ex.Message);
            }
        }
    }
}
