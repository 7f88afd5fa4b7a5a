/*
 * Groups the payroll data layer's per-entity operations (account balances, additional hours and
 * their types, banks, CNSS bulletins, bulletin payments, cities) into one partial service class
 * that implements a long list of per-entity interfaces. Every public method follows the same path:
 * call Initialize(), forward its arguments to one repository, and return that repository's result.
 * A SqlException is caught, logged under the PAIE_DAL project tag, and replaced by a plain
 * Exception carrying only its message. Create methods write the new key back onto the caller's
 * object, and the BulkInsert overloads hand back the repository task without awaiting it.
 */
#region

using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading.Tasks;
using Dapper;
using MiteNia.Common.Log;
using MiteNia.Common.Pattern;
using MiteNia.Paie.Dal.Dao;
using MiteNia.Paie.Dal.Interface;
using MiteNia.Paie.Dal.Repository;

#endregion

namespace MiteNia.Paie.Dal
{
    /// <summary>
    /// Dal service For MiteNia.Paie.Dal
    /// </summary>
    public partial class MiteNiaPaieDalService : ICompanyBankDalService, IDisposable, IMiteNiaPaieDalService,
        IAccountBalanceDalService, IAdditionalHoursDalService, IBankDalService, ICityDalService,
        IBulletinCnssDalService, IAdditionalHoursTypeDalService, IBulletinPaymentDalService, ICompanyDalService,
        ICompanyExerciceDalService, ICompanyExercicePeriodDalService, ICompanyRightDalService, ICounterDalService,
        IDepartementDalService, IEmployeeDalService, IEmployeeBulletinDalService, IEmployeeBulletinHolidayDalService,
        IEmployeeCategoryDalService, IEmployeeExerciceHolidayDalService, IEmployeeHolidayDalService,
        IEmployeeHomeLoanDalService, IEmployeeHomeLoanItemDalService, IEmployeeRegimeDalService,
        IEmployeeTagDalService, IEmployeeWorkStopingDalService, IExerciceReceiptDalService,
        IExerciceSavingDalService, IExerciceStockOptionDalService, IFunctionDalService, ILoanDalService,
        ILoanRefundDalService, IMunicipalityDalService, IPaymentMethodDalService, ISettingBasisDalService,
        ISettingBasisHolidaysDalService, ISettingCnssDalService, ISettingIncomeTaxParamsDalService,
        ISettingIncomeTaxRateBandDalService, ISettingIndemnityBonusDalService,
        ISettingIndemnityBonusEmployeeDalService, ISettingProfileDalService, ISettingOptionsDalService,
        ISettingProRateBandDalService, ISettingSocialOrganizationDalService,
        ISettingSocialOrganizationEmployeeDalService, IStaticsDalService, IUserDalService, IMiteNiaService
    {
        private bool _initialized;
        // Repository fields, one per entity. Each public method forwards to exactly one repository
        // and adds no logic of its own beyond error handling and, for creates, copying back the
        // key.
        private BankRepository _bankRepository;
        private CompanyRepository _companyRepository;
        private CityRepository _cityRepository;
        private FunctionRepository _functionRepository;
        private EmployeeRepository _employeeRepository;
        private DepartementRepository _departementRepository;
        private SettingProfileRepository _settingProfileRepository;
        private SettingSocialOrganizationRepository _settingSocialOrganizationRepository;
        private SettingIndemnityBonusEmployeeRepository _settingIndemnityBonusEmployeeRepository;
        private SettingSocialOrganizationEmployeeRepository _settingSocialOrganizationEmployeeRepository;
        private CompanyExerciceRepository _companyExerciceRepository;
        private CompanyExercicePeriodRepository _companyExercicePeriodRepository;
        private EmployeeBulletinRepository _employeeBulletinRepository;
        private AdditionalHoursTypeRepository _additionalHoursTypeRepository;
        private AdditionalHoursRepository _additionalHoursRepository;
        private LoanRepository _loanRepository;
        private EmployeeBulletinHolidayRepository _employeeBulletinHolidayRepository;
        private EmployeeExerciceHolidayRepository _employeeExerciceHolidayRepository;
        private EmployeeHomeLoanRepository _employeeHomeLoanRepository;
        private EmployeeHomeLoanItemRepository _employeeHomeLoanItemRepository;
        private SettingOptionsRepository _settingOptionsRepository;
        private ExerciceReceiptRepository _exerciceReceiptRepository;
        private BulletinCnssRepository _bulletinCnssRepository;
        private DatabaseVersionRepository _databaseVersionRepository;
        private ExerciceStockOptionRepository _exerciceStockOptionRepository;
        private ExerciceSavingRepository _exerciceSavingRepository;
        private EmployeeWorkStopingRepository _employeeWorkStopingRepository;
        private EmployeeCategoryRepository _employeeCategoryRepository;
        private BulletinPaymentRepository _bulletinPaymentRepository;
        private EmployeeHolidayRepository _employeeHolidayRepository;


        #region Account balance
        // Passes bulletinId straight through. Whether null means "no filter" is decided by the
        // repository, not here.
        public async Task<List<AccountBalanceDao>> GetAccountBalancesAsync(Guid? bulletinId)
        {
            try
            {
                // Initialize() comes first in every method, so a repository is used only after the
                // service's setup call. A new method should keep this order.
                Initialize();
                return await _accountBalanceRepository.GetAllAsync(bulletinId);
            }
            catch (SqlException ex)
            {
                // The full SqlException, including its stack trace, goes to the log under the
                // PAIE_DAL tag before it is replaced.
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                // Callers receive a general Exception holding only the SQL error's message, so
                // they cannot catch SqlException or read its error number. Only SqlException is
                // handled; any other exception type passes through this method unchanged.
                throw new Exception(ex.Message);
            }
        }

        public async Task<AccountBalanceDao> CreateAccountBalanceAsync(AccountBalanceDao accountBalanceDao)
        {
            try
            {
                Initialize();
                // CreateAsync returns the new key, which is written onto the caller's own object,
                // and that same instance is returned. Example: an AccountBalanceDao passed in
                // comes back as the identical reference, now with Id set, so the caller's variable
                // already holds the key.
                accountBalanceDao.Id = await _accountBalanceRepository.CreateAsync(accountBalanceDao);
                return accountBalanceDao;
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new Exception(ex.Message);
            }
        }

        public async Task<AccountBalanceDao> UpdateAccountBalanceAsync(AccountBalanceDao accountBalanceDao)
        {
            try
            {
                Initialize();
                // Returns whatever object the repository hands back, which need not be the
                // instance passed in, unlike the create methods.
                return await _accountBalanceRepository.UpdateAsync(accountBalanceDao);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new Exception(ex.Message);
            }
        }

        public async Task<bool> DeleteAccountBalanceAsync(Guid id)
        {
            try
            {
                Initialize();
                // The bool comes from the repository unchanged. This layer does not turn a false
                // result into an error.
                return await _accountBalanceRepository.DeleteAsync(id);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new Exception(ex.Message);
            }
        }
        // All four filters default to null, so callers can name only the ones they need. For
        // example, GetJournalAccountAsync(periodId: p) sends null for exercice, employee and tag.
        // Unlike GetAccountBalancesAsync, this yields a single record rather than a list.
        public async Task<AccountBalanceDao> GetJournalAccountAsync(Guid? exerciceId = null,Guid? periodId=null, Guid? employeeId=null, Guid? tagId=null)
        {
            try
            {
                Initialize();
                return await _accountBalanceRepository.GetJournalAccountAsync(exerciceId, periodId, employeeId, tagId);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new Exception(ex.Message);
            }
        }
        #endregion


        #region Addtional hours 

        // The three filters are forwarded by position in the order bulletin, exercice, employee.
        // Because all three are Guid?, a mismatch with the repository's parameter order would
        // still compile, so the order must be kept by hand.
        public async Task<List<AdditionalHoursDao>> GetAdditionalHourssAsync(Guid? bulletinId, Guid? exerciceId, Guid? employeeId)
        {
            try
            {
                Initialize();
                return await _additionalHoursRepository.GetAllAsync(bulletinId, exerciceId, employeeId);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new Exception(ex.Message);
            }
        }

        // Three BulkInsert overloads share this name and differ only by element type. A
        // List<AdditionalHoursDao> binds here, while a List<BulletinCnssDao> binds to the CNSS
        // overload.
        public Task BulkInsert(IEnumerable<AdditionalHoursDao> list)
        {
            // Not async: the repository task is returned without being awaited. Only a
            // SqlException thrown before DTBulkInsert returns its task is logged and wrapped; one
            // that faults the returned task reaches the awaiting caller as the original exception,
            // without logging.
            try
            {
                Initialize();
                return _additionalHoursRepository.DTBulkInsert(list);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new Exception(ex.Message);
            }
        }


        public async Task<AdditionalHoursDao> CreateAdditionalHoursAsync(AdditionalHoursDao additionalHoursDao)
        {
            try
            {
                Initialize();
                // Same write-back as the other creates: the key from CreateAsync is stored on the
                // argument before it is returned.
                additionalHoursDao.Id = await _additionalHoursRepository.CreateAsync(additionalHoursDao);
                return additionalHoursDao;
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new Exception(ex.Message);
            }
        }

        public async Task<AdditionalHoursDao> UpdateAdditionalHoursAsync(AdditionalHoursDao additionalHoursDao)
        {
            try
            {
                Initialize();
                return await _additionalHoursRepository.UpdateAsync(additionalHoursDao);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new Exception(ex.Message);
            }
        }

        public async Task<bool> DeleteAdditionalHoursAsync(Guid id)
        {
            try
            {
                Initialize();
                return await _additionalHoursRepository.DeleteAsync(id);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new Exception(ex.Message);
            }
        }
        #endregion


        /// <summary>
        /// Additional hours  type
        /// </summary>
        public async Task<List<AdditionalHoursTypeDao>> GetAdditionalHoursTypesAsync()
        {
            try
            {
                Initialize();
                // Takes no filter, so null is supplied for GetAllAsync's only argument. The bank
                // and city lists follow the same pattern.
                return await _additionalHoursTypeRepository.GetAllAsync(null);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new Exception(ex.Message);
            }
        }

        public async Task<AdditionalHoursTypeDao> CreateAdditionalHoursTypeAsync(AdditionalHoursTypeDao additionalHoursTypeDao)
        {
            try
            {
                Initialize();
                additionalHoursTypeDao.Id = await _additionalHoursTypeRepository.CreateAsync(additionalHoursTypeDao);
                return additionalHoursTypeDao;
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new Exception(ex.Message);
            }
        }

        public async Task<AdditionalHoursTypeDao> UpdateAdditionalHoursTypeAsync(AdditionalHoursTypeDao additionalHoursTypeDao)
        {
            try
            {
                Initialize();
                // The updated type comes from the repository; the argument itself is not modified
                // here.
                return await _additionalHoursTypeRepository.UpdateAsync(additionalHoursTypeDao);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new Exception(ex.Message);
            }
        }

        public async Task<bool> DeleteAdditionalHoursTypeAsync(Guid id)
        {
            try
            {
                Initialize();
                return await _additionalHoursTypeRepository.DeleteAsync(id);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new Exception(ex.Message);
            }
        }
        #region Bank

        public async Task<List<BankDao>> GetBanksAsync()
        {
            try
            {
                Initialize();
                return await _bankRepository.GetAllAsync(null);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new Exception(ex.Message);
            }
        }

        public async Task<BankDao> CreateBankAsync(BankDao bankDao)
        {
            try
            {
                Initialize();
                // If CreateAsync throws, Id is never assigned, so the caller's object keeps the Id
                // value it had before the call.
                bankDao.Id = await _bankRepository.CreateAsync(bankDao);
                return bankDao;
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new Exception(ex.Message);
            }
        }

        public async Task<BankDao> UpdateBankAsync(BankDao bankDao)
        {
            try
            {
                Initialize();
                return await _bankRepository.UpdateAsync(bankDao);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new Exception(ex.Message);
            }
        }

        public async Task<bool> DeleteBankAsync(Guid id)
        {
            try
            {
                Initialize();
                // Deleting goes through the repository only. Nothing here checks whether other
                // records still refer to the bank.
                return await _bankRepository.DeleteAsync(id);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new Exception(ex.Message);
            }
        }
        #endregion


        #region Bulletin Cnss

        // periodId has no default and must be passed, even as null, while exerciceId can be
        // omitted. Both reach the repository in that order.
        public async Task<List<BulletinCnssDao>> GetBulletinCnsssAsync(Guid? periodId, Guid? exerciceId = null)
        {
            try
            {
                Initialize();
                return await _bulletinCnssRepository.GetAllAsync(periodId, exerciceId);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new Exception(ex.Message);
            }
        }

        // Same unawaited pass-through as the additional hours overload. The caller must await the
        // returned task to see failures of the insert itself.
        public Task BulkInsert(IEnumerable<BulletinCnssDao> list)
        {
            try
            {
                Initialize();
                return _bulletinCnssRepository.DTBulkInsert(list);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new Exception(ex.Message);
            }
        }

        public async Task<BulletinCnssDao> CreateBulletinCnssAsync(BulletinCnssDao bulletinCnssDao)
        {
            try
            {
                Initialize();
                // The CNSS row's key is set on the argument only after the awaited insert
                // succeeds.
                bulletinCnssDao.Id = await _bulletinCnssRepository.CreateAsync(bulletinCnssDao);
                return bulletinCnssDao;
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new Exception(ex.Message);
            }
        }

        public async Task<BulletinCnssDao> UpdateBulletinCnssAsync(BulletinCnssDao bulletinCnssDao)
        {
            try
            {
                Initialize();
                return await _bulletinCnssRepository.UpdateAsync(bulletinCnssDao);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new Exception(ex.Message);
            }
        }

        public async Task<bool> DeleteBulletinCnssAsync(Guid id)
        {
            try
            {
                Initialize();
                return await _bulletinCnssRepository.DeleteAsync(id);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new Exception(ex.Message);
            }
        }
        #endregion


        #region Bulletin payment

        // paymentTypeId and order are int? values passed on as they are. This layer does not check
        // their range or meaning, and their position after the two Guid? filters must match the
        // repository's parameter order.
        public async Task<List<BulletinPaymentDao>> GetBulletinPaymentsAsync(Guid? periodId, Guid? methodId, int? paymentTypeId, int? order)
        {
            try
            {
                Initialize();
                return await _bulletinPaymentRepository.GetAllAsync(periodId, methodId, paymentTypeId, order);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new Exception(ex.Message);
            }
        }

        // Binds for sequences of BulletinPaymentDao. An empty sequence is still handed to the
        // repository, which decides what an empty insert does.
        public Task BulkInsert(IEnumerable<BulletinPaymentDao> list)
        {
            try
            {
                Initialize();
                return _bulletinPaymentRepository.DTBulkInsert(list);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new Exception(ex.Message);
            }
        }

        public async Task<BulletinPaymentDao> CreateBulletinPaymentAsync(BulletinPaymentDao bulletinPaymentDao)
        {
            try
            {
                Initialize();
                bulletinPaymentDao.Id = await _bulletinPaymentRepository.CreateAsync(bulletinPaymentDao);
                return bulletinPaymentDao;
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new Exception(ex.Message);
            }
        }

        public async Task<BulletinPaymentDao> UpdateBulletinPaymentAsync(BulletinPaymentDao bulletinPaymentDao)
        {
            try
            {
                Initialize();
                // As with the other updates, the return value is the repository's object, and any
                // SqlException during the update surfaces to callers as a plain Exception.
                return await _bulletinPaymentRepository.UpdateAsync(bulletinPaymentDao);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new Exception(ex.Message);
            }
        }

        public async Task<bool> DeleteBulletinPaymentAsync(Guid id)
        {
            try
            {
                Initialize();
                // A false result is returned as is, so callers must check it themselves.
                return await _bulletinPaymentRepository.DeleteAsync(id);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new Exception(ex.Message);
            }
        }
        #endregion



        #region City

        public async Task<List<CityDao>> GetCitysAsync()
        {
            try
            {
                Initialize();
                // No result is cached here; each call goes to the repository again.
                return await _cityRepository.GetAllAsync(null);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new Exception(ex.Message);
            }
        }

        public async Task<CityDao> CreateCityAsync(CityDao cityDao)
        {
            try
            {
                Initialize();
                // Like the other creates, this mutates and returns the argument. Failures other
                // than SqlException, such as a NullReferenceException, are not caught by the
                // handler below and reach the caller unchanged.
                cityDao.Id = await _cityRepository.CreateAsync(cityDao);
                return cityDao;
            }
            catch (SqlException ex)
            {
                // Logging happens before the new Exception is thrown, so the original details are
                // kept only in the log.
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new Exception(ex.Message);
            }
        }
        #endregion
    }
}
