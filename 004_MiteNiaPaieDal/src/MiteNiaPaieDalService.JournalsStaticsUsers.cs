/*
 * Data-access operations for employee social-organization settings, social journals, statistics
 * and users, each forwarding to a repository held by this service. Every method calls Initialize
 * on each entry before it awaits its repository, so callers need no separate setup call. Only
 * SqlException is caught and logged under the PAIE_DAL project; any other exception type passes
 * through unlogged. The SocialOrganizationEmployee and User methods then throw a new plain
 * Exception built from the message alone. The Statics methods rethrow the original exception.
 */
using MiteNia.Paie.Dal.Dao;
using MiteNia.Paie.Dal.Dao.Enum;
using MiteNia.Paie.Dal.Interface;
using MiteNia.Paie.Dal.Repository;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Data.SqlClient;
using MiteNia.Common.Log;
using MiteNia.Common.Pattern;

namespace MiteNia.Paie.Dal
{
    public partial class MiteNiaPaieDalService : ICompanyBankDalService
        , IDisposable
        , IMiteNiaPaieDalService
        , IAccountBalanceDalService
        , IAdditionalHoursDalService
        , IBankDalService
        , ICityDalService
        , IBulletinCnssDalService
        , IAdditionalHoursTypeDalService
        , IBulletinPaymentDalService
        , ICompanyDalService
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
        , IMiteNiaService
    {
        #region Variables


        #endregion        



        #region SettingSocialOrganizationEmployee
        // Returns whatever the repository's UpdateAsync produces, not the instance passed in, so
        // callers should use the returned object.
        public async Task<SettingSocialOrganizationEmployeeDao> UpdateSettingSocialOrganizationEmployeeAsync(SettingSocialOrganizationEmployeeDao settingSocialOrganizationEmployeeDao)
        {
            try
            {
                Initialize();
                return await _settingSocialOrganizationEmployeeRepository.UpdateAsync(settingSocialOrganizationEmployeeDao);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                // Wrapping in a new Exception keeps only the message text: the SqlException type,
                // its error number and the original stack are lost, so a caller cannot catch
                // SqlException from this method.
                throw new Exception(ex.Message);
            }
        }

        // The bool comes straight from the repository's DeleteAsync; this layer adds no meaning of
        // its own to true or false.
        public async Task<bool> DeleteSettingSocialOrganizationEmployeeAsync(Guid id)
        {
            try
            {
                Initialize();
                return await _settingSocialOrganizationEmployeeRepository.DeleteAsync(id);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new Exception(ex.Message);
            }
        }

        // All four filters are optional and are forwarded unchanged, nulls included; any filtering
        // on them is done by the repository.
        public async Task<List<JournalSocialDao>> GetJournalSocialsAsync(Guid? exerciceId = null, Guid? periodId = null, Guid? bulletinId = null, Guid? tagId = null)
        {
            try
            {
                Initialize();
                return await _settingSocialOrganizationEmployeeRepository.GetJournalSocialsAsync(exerciceId, periodId, bulletinId, tagId);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new Exception(ex.Message);
            }
        }

        // Reuses the same repository as the journal query with three optional filters: exercise,
        // period and employee.
        public async Task<List<SettingSocialOrganizationEmployeeDao>> GetAnnualSocialsAsync(Guid? exerciceId = null, Guid? periodId = null, Guid? employeeId = null)
        {
            try
            {
                Initialize();
                return await _settingSocialOrganizationEmployeeRepository.GetAnnualSocialsAsync(exerciceId, periodId, employeeId);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new Exception(ex.Message);
            }
        }

        #endregion
        #region Statics

        public async Task<IEnumerable<StaticsDao>> GetStaticsAsync(Guid exerciceId,bool isValidated = true)
        {
            try
            {
                Initialize();
                // The isValidated flag defaults to true, so callers that omit it get the validated
                // variant of the statistics for the exercise.
                return await _staticsRepository.GetAsync(exerciceId,isValidated);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                // A bare throw rethrows the original SqlException with its stack intact, unlike
                // the message-only wrapping in the other regions of this class.
                throw;
            }
        }

        // Both filters are optional; note the parameter order is period first, then exercise,
        // matching the repository call.
        public async Task<IEnumerable<AllStaticsItemDao>> GetAllStaticsAsync(Guid? periodId = null, Guid? exerciceId = null)
        {
            try
            {
                Initialize();
                return await _staticsRepository.GetAllStaticsAsync(periodId, exerciceId);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw;
            }
        }


        #endregion
     
        #region User

        // A null login is passed to the repository as is, so the repository decides whether null
        // means no login filter.
        public async Task<List<UserDao>> GetUsersAsync(string login = null)
        {
            try
            {
                Initialize();
                return await _userRepository.GetAllAsync(login);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new Exception(ex.Message);
            }
        }

        public async Task<UserDao> CreateUserAsync(UserDao userDao)
        {
            try
            {
                Initialize();
                // CreateAsync returns the new identifier, which is written back onto the caller's
                // object. The same reference is returned, so the caller's instance is changed as
                // well.
                userDao.Id = await _userRepository.CreateAsync(userDao);
                return userDao;
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new Exception(ex.Message);
            }
        }

        public async Task<UserDao> UpdateUserAsync(UserDao userDao)
        {
            try
            {
                Initialize();
                return await _userRepository.UpdateAsync(userDao);

            }
            catch (SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new Exception(ex.Message);
            }
        }

        public async Task<bool> DeleteUserAsync(Guid id)
        {
            try
            {
                Initialize();
                return await _userRepository.DeleteAsync(id);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new Exception(ex.Message);
            }
        }
        #endregion

        #region Private

        private readonly object _lock = new object();

        #endregion
    }
}
