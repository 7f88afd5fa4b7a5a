/*
 * Provides data access for cities, companies, company banks, exercices, exercice periods, company
 * rights and counters, plus database creation, backup and restore, as one part of a partial
 * service class. Each data method follows the same sequence: call Initialize, delegate to the
 * matching repository property, and on SqlException log under PAIE_DAL and rethrow a plain
 * Exception that carries only the message. Create methods write the key returned by the repository
 * onto the object passed in and return that same object. The database operations go through
 * DBConfig with the MITENIA_PAIE configuration name and handle failure differently: creation
 * reports false, while backup and restore log and rethrow the original exception.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading.Tasks;
using Dapper;
using MiteNia.Common.Configuration;
using MiteNia.Common.Log;
using MiteNia.Common.Pattern;
using MiteNia.Paie.Dal.Dao;
using MiteNia.Paie.Dal.Dao.Enum;
using MiteNia.Paie.Dal.Interface;
using MiteNia.Paie.Dal.Repository;

namespace MiteNia.Paie.Dal
{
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
        /// <summary>
        /// Update
        /// </summary>
        /// <param name="cityDao"></param>
        /// <returns>CityDao</returns>
        /// <exception cref="System.Exception"></exception>
        public async Task<CityDao> UpdateCityAsync(CityDao cityDao)
        {
            // Every data method below starts the same way: Initialize is called before the
            // repository property is read, and the repository's result is returned directly with
            // no further checks.
            try
            {
                Initialize();
                return await _cityRepository.UpdateAsync(cityDao);
            }
            catch (SqlException ex)
            {
                // Only SqlException is handled here, and it is logged under PAIE_DAL first because
                // the rethrow on the next line keeps nothing but the message.
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                // The replacement Exception has no inner exception, so callers lose the
                // SqlException type, error number and original stack trace; an exception of any
                // other type skips this catch and reaches the caller unchanged.
                throw new Exception(ex.Message);
            }

        }

        /// <summary>
        /// Delete
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        /// <exception cref="System.Exception"></exception>
        public async Task<bool> DeleteCityAsync(Guid id)
        {
            try
            {
                Initialize();
                // The boolean from the repository is passed through as is; this method adds no
                // check of its own for an unknown id.
                return await _cityRepository.DeleteAsync(id);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new Exception(ex.Message);
            }

        }
        /// <summary>
        ///  Get by Id else all
        /// </summary>
        /// <param name="id"></param>
        /// <returns>Company</returns>
        /// <exception cref="System.Exception"></exception>
        public async Task<List<CompanyDao>> GetCompanysAsync(Guid? id = null)
        {
            try
            {
                Initialize();
                // The optional id is forwarded unchanged to GetAllAsync, so the result is a List
                // in both modes and a lookup by id arrives as a list rather than a single object.
                return await _companyRepository.GetAllAsync(id);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new Exception(ex.Message);
            }
        }

        ///<summary>
        /// Create
        /// </summary>
        /// <param name="companyDao"></param>
        /// <returns>CompanyDao</returns>
        /// <exception cref="System.Exception"></exception>
        public async Task<CompanyDao> CreateCompanyAsync(CompanyDao companyDao)
        {
            try
            {
                Initialize();
                // The repository returns the new key, which is written onto the caller's object,
                // and that same instance is returned, so the caller's own reference now carries
                // the id too; if CreateAsync throws, Id keeps its previous value.
                companyDao.Id = await _companyRepository.CreateAsync(companyDao);
                return companyDao;
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new Exception(ex.Message);
            }

        }

        /// <summary>
        /// Update
        /// </summary>
        /// <param name="companyDao"></param>
        /// <returns>CompanyDao</returns>
        /// <exception cref="System.Exception"></exception>
        public async Task<CompanyDao> UpdateCompanyAsync(CompanyDao companyDao)
        {
            try
            {
                Initialize();
                // Same pattern as UpdateCityAsync: the caller gets the object the repository
                // returns, not companyDao itself.
                return await _companyRepository.UpdateAsync(companyDao);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new Exception(ex.Message);
            }

        }
        /// <summary>
        /// Delete
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        /// <exception cref="System.Exception"></exception>
        public async Task<bool> DeleteCompanyAsync(Guid id)
        {
            try
            {
                Initialize();
                return await _companyRepository.DeleteAsync(id);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new Exception(ex.Message);
            }

        }
        
        // Unlike DeleteCompanyAsync, this calls the repository's DeleteForBackUpAsync; the wrapper
        // around it is identical, so any difference in what gets removed lives in the repository.
        public async Task<bool> DeleteCompanyForBackupAsync(Guid id)
        {
            try
            {
                Initialize();
                return await _companyRepository.DeleteForBackUpAsync(id);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new Exception(ex.Message);
            }

        }
        /// <summary>
        /// LoadAll
        /// </summary>
        /// <param name="companyId"></param>
        /// <returns></returns>
        /// <exception cref="System.Exception"></exception>
        public async Task<List<CompanyBankDao>> GetCompanyBanksAsync(Guid companyId)
        {
            try
            {
                Initialize();
                // The company id is non-nullable here, unlike the optional filter of
                // GetCompanysAsync, so there is no mode that lists the banks of all companies.
                return await _companyBankRepository.GetByCompanyIdAsync(companyId);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new Exception(ex.Message);
            }
        }
        
        /// <summary>
        /// Create
        /// </summary>
        /// <param name="companyBankDao"></param>
        /// <returns></returns>
        /// <exception cref="System.Exception"></exception>
        public async Task<CompanyBankDao> CreateCompanyBankAsync(CompanyBankDao companyBankDao)
        {
            try
            {
                Initialize();
                // As with CreateCompanyAsync, the generated key is stored on the argument and the
                // same object is returned.
                companyBankDao.Id = await _companyBankRepository.CreateAsync(companyBankDao);
                return companyBankDao;
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new Exception(ex.Message);
            }

        }

        /// <summary>
        /// Update
        /// </summary>
        /// <param name="companyBankDao"></param>
        /// <returns></returns>
        /// <exception cref="System.Exception"></exception>
        public async Task<CompanyBankDao> UpdateCompanyBankAsync(CompanyBankDao companyBankDao)
        {
            try
            {
                Initialize();
                return await _companyBankRepository.UpdateAsync(companyBankDao);
            }
            catch (SqlException ex)
            {
                // Callers receive a plain Exception here, not a SqlException, so upstream catch
                // blocks that filter on SqlException will not match errors coming from this layer.
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new Exception(ex.Message);
            }

        }

        /// <summary>
        /// Delete
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        /// <exception cref="System.Exception"></exception>
        public async Task<bool> DeleteCompanyBankAsync(Guid id)
        {
            try
            {
                Initialize();
                // The result is whatever DeleteAsync reports; no existence check is made here
                // before deleting.
                return await _companyBankRepository.DeleteAsync(id);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new Exception(ex.Message);
            }

        }
        /// <summary>
        ///  Get By Id else all
        /// </summary>
        /// <param name="companyId"></param>
        /// <param name="current"></param>
        /// <returns>CompanyExercice</returns>
        /// <exception cref="System.Exception"></exception>
        public async Task<List<CompanyExerciceDao>> GetCompanyExercicesAsync(Guid? companyId, bool? current = null)
        {
            try
            {
                Initialize();
                // Both companyId and current may be null and are forwarded unchanged to
                // GetAllByCompanyAsync, so how a null filter is treated is decided there, not
                // here.
                return await _companyExerciceRepository.GetAllByCompanyAsync(companyId, current);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new Exception(ex.Message);
            }
            
        }
        
        /// <summary>
        ///  BulkInsert
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        public Task BulkInsert(IEnumerable<CompanyExerciceDao> list)
        {
            // BulkInsert is not async and returns the repository task without awaiting it, so this
            // catch only sees a SqlException thrown synchronously while the call starts; one that
            // faults the returned task reaches the awaiting caller unlogged and still as a
            // SqlException.
            try
            {
                Initialize();
                // No count, id or result is returned, and this method does not write any generated
                // ids back onto the list elements.
                return _companyExerciceRepository.DTBulkInsert(list);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, e);
                throw new Exception(e.Message);
            }
        }
        /// <summary>
        /// Create
        /// </summary>
        /// <param name="companyExerciceDao"></param>
        /// <returns>CompanyExerciceDao</returns>
        /// <exception cref="System.Exception"></exception>
        public async Task<CompanyExerciceDao> CreateCompanyExerciceAsync(CompanyExerciceDao companyExerciceDao)
        {
            try
            {
                Initialize();
                // The key from CreateAsync is written onto companyExerciceDao before it is
                // returned, matching the other create methods.
                companyExerciceDao.Id = await _companyExerciceRepository.CreateAsync(companyExerciceDao);
                return companyExerciceDao;
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new Exception(ex.Message);
            }

        }

        /// <summary>
        /// Update
        /// </summary>
        /// <param name="companyExerciceDao"></param>
        /// <returns>CompanyExerciceDao</returns>
        /// <exception cref="System.Exception"></exception>
        public async Task<CompanyExerciceDao> UpdateCompanyExerciceAsync(CompanyExerciceDao companyExerciceDao)
        {
            try
            {
                Initialize();
                return await _companyExerciceRepository.UpdateAsync(companyExerciceDao);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new Exception(ex.Message);
            }

        }
        /// <summary>
        /// Delete
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        /// <exception cref="System.Exception"></exception>
        public async Task<bool> DeleteCompanyExerciceAsync(Guid id)
        {
            try
            {
                Initialize();
                return await _companyExerciceRepository.DeleteAsync(id);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new Exception(ex.Message);
            }

        }
        /// <summary>
        ///  Get By Id else all
        /// </summary>
        /// <param name="exerciceId"></param>
        /// <param name="current"></param>
        /// <returns></returns>
        /// <exception cref="System.Exception"></exception>
        public async Task<List<CompanyExercicePeriodDao>> GetCompanyExercicePeriodsAsync(Guid? exerciceId, bool? current = null)
        {
            try
            {
                Initialize();
                // exerciceId and current are passed positionally, so their order must stay aligned
                // with the repository's parameter order if either signature changes.
                return await _companyExercicePeriodRepository.GetAllAsync(exerciceId, current);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new Exception(ex.Message);
            }

        }

        /// <summary>
        ///  BulkInsert
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        public Task BulkInsert(IEnumerable<CompanyExercicePeriodDao> list)
        {
            // The two BulkInsert overloads are chosen by the element type of the sequence passed
            // in; this one has the same non-awaited structure as the exercice overload, so only a
            // synchronous SqlException is logged and rewrapped here.
            try
            {
                Initialize();
                return _companyExercicePeriodRepository.DTBulkInsert(list);
            }
            catch (SqlException e)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, e);
                throw new Exception(e.Message);
            }
        }
        
        /// <summary>
        /// Create
        /// </summary>
        /// <param name="companyExercicePeriodDao"></param>
        /// <returns></returns>
        /// <exception cref="System.Exception"></exception>
        public async Task<CompanyExercicePeriodDao> CreateCompanyExercicePeriodAsync(CompanyExercicePeriodDao companyExercicePeriodDao)
        {
            try
            {
                Initialize();
                companyExercicePeriodDao.Id = await _companyExercicePeriodRepository.CreateAsync(companyExercicePeriodDao);
                return companyExercicePeriodDao;
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new Exception(ex.Message);
            }

        }

        /// <summary>
        /// Update
        /// </summary>
        /// <param name="companyExercicePeriodDao"></param>
        /// <returns></returns>
        /// <exception cref="System.Exception"></exception>
        public async Task<CompanyExercicePeriodDao> UpdateCompanyExercicePeriodAsync(CompanyExercicePeriodDao companyExercicePeriodDao)
        {
            try
            {
                Initialize();
                return await _companyExercicePeriodRepository.UpdateAsync(companyExercicePeriodDao);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new Exception(ex.Message);
            }

        }
        /// <summary>
        /// Delete
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        /// <exception cref="System.Exception"></exception>
        public async Task<bool> DeleteCompanyExercicePeriodAsync(Guid id)
        {
            try
            {
                Initialize();
                return await _companyExercicePeriodRepository.DeleteAsync(id);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new Exception(ex.Message);
            }

        }
        // These repository properties are read without null checks, after Initialize has been
        // called in each method that uses them.
        private CounterRepository _counterRepository { get; set; }

        private AccountBalanceRepository _accountBalanceRepository { get; set; }

        private EmployeeTagRepository _employeeTagRepository { get; set; }
        private UserRepository _userRepository { get; set; }
        private CompanyRightRepository _companyRightRepository { get; set; }
        private EmployeeRegimeRepository _employeeRegimeRepository { get; set; }
        private SettingProRateBandRepository _settingProRateBandRepository { get; set; }
        private StaticsRepository _staticsRepository { get; set; }
        
        // Backs the company bank methods above.
        private CompanyBankRepository _companyBankRepository { get; set; }

        // This property is read fresh from configuration on every access under the name
        // MITENIA_PAIE, the same name used for the database operations below. Nothing is cached
        // here.
        private string ConnectionString => SMConfigurationManager.GetConnectionString("MITENIA_PAIE").ConnectionString;

        
        /// <summary>
        ///  Get by Id else all
        /// </summary>
        /// <param name="companyId"></param>
        /// <param name="userId"></param>
        /// <returns>CompanyRight</returns>
        /// <exception cref="System.Exception"></exception>
        public async Task<List<CompanyRightDao>> GetCompanyRightsAsync(Guid? companyId = null, Guid? userId = null)
        {
            try
            {
                Initialize();
                // Both filters are optional; omitting both forwards two nulls to GetAllAsync.
                return await _companyRightRepository.GetAllAsync(companyId, userId);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Create
        /// </summary>
        /// <param name="companyRightDao"></param>
        /// <returns>CompanyRight</returns>
        /// <exception cref="System.Exception"></exception>
        public async Task<CompanyRightDao> CreateCompanyRightAsync(CompanyRightDao companyRightDao)
        {
            try
            {
                Initialize();
                // companyRightDao is changed in place: its Id is set to the key returned by the
                // repository.
                companyRightDao.Id = await _companyRightRepository.CreateAsync(companyRightDao);
                return companyRightDao;
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new Exception(ex.Message);
            }

        }

        /// <summary>
        /// Update
        /// </summary>
        /// <param name="companyRightDao"></param>
        /// <returns>CompanyRight</returns>
        /// <exception cref="System.Exception"></exception>
        public async Task<CompanyRightDao> UpdateCompanyRightAsync(CompanyRightDao companyRightDao)
        {
            try
            {
                Initialize();
                return await _companyRightRepository.UpdateAsync(companyRightDao);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new Exception(ex.Message);
            }

        }
        /// <summary>
        /// Delete
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        /// <exception cref="System.Exception"></exception>
        public async Task<bool> DeleteCompanyRightAsync(Guid id)
        {
            try
            {
                Initialize();
                // The id is passed alone; no company or user scope is checked at this level before
                // deleting.
                return await _companyRightRepository.DeleteAsync(id);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new Exception(ex.Message);
            }

        }

        /// <summary>
        /// Get By Id else all
        /// </summary>
        /// <param name="typeId"></param>
        /// <param name="exerciceId"></param>
        /// <param name="companyId"></param>
        /// <returns>Counter</returns>
        /// <exception cref="System.Exception"></exception>
        public async Task<List<CounterDao>> GetCountersAsync(ItemsEnumDao? typeId = null, Guid? exerciceId = null, Guid? companyId = null)
        {
            try
            {
                Initialize();
                // The three optional filters are forwarded positionally in the order typeId,
                // exerciceId, companyId; typeId is an ItemsEnumDao value rather than a Guid.
                return await _counterRepository.GetAllAsync(typeId,exerciceId,companyId);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Create
        /// </summary>
        /// <param name="counterDao"></param>
        /// <returns>CounterDao</returns>
        /// <exception cref="System.Exception"></exception>
        public async Task<CounterDao> CreateCounterAsync(CounterDao counterDao)
        {
            try
            {
                Initialize();
                // As elsewhere, the generated key is set on the argument, and a failed insert
                // leaves counterDao.Id untouched.
                counterDao.Id = await _counterRepository.CreateAsync(counterDao);
                return counterDao;
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new Exception(ex.Message);
            }

        }

        /// <summary>
        /// Update
        /// </summary>
        /// <param name="counterDao"></param>
        /// <returns></returns>
        /// <exception cref="System.Exception"></exception>
        public async Task<CounterDao> UpdateCounterAsync(CounterDao counterDao)
        {
            try
            {
                Initialize();
                return await _counterRepository.UpdateAsync(counterDao);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new Exception(ex.Message);
            }

        }
        /// <summary>
        /// Delete
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        /// <exception cref="System.Exception"></exception>
        public async Task<bool> DeleteCounterAsync(Guid id)
        {
            try
            {
                Initialize();
                return await _counterRepository.DeleteAsync(id);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new Exception(ex.Message);
            }

        }

        // Dispose disposes only the bank and database-version repositories, in that order, and
        // does not call Initialize; if _bankRepository is null or its Dispose throws, the second
        // repository is not disposed.
        public void Dispose()
        {
            _bankRepository.Dispose();
            _databaseVersionRepository.Dispose();

        }

        /// <summary>
        /// Create Database if not exist
        /// </summary>
        /// <returns></returns>
        public bool CreateDatabaseIfNotExiste()
        {
            try
            {
                // Initialize runs inside the try, so a failure there is also turned into a false
                // result instead of an exception.
                Initialize();
                // The database name comes from the same MITENIA_PAIE configuration entry as the
                // connection string.
                var database = DBConfig.GetDatabaseName("MITENIA_PAIE");

                // The existence check and the creation are separate calls, so the database is
                // created and restored only when the check reports it missing; an existing
                // database is left as is and the method still returns true.
                if (DBConfig.CheckDatabaseExists(database) == false)
                {
                    // Creation and restore happen in one DBConfig call that uses the name read
                    // above.
                    DBConfig.CreateAndRestoreDatabase(database);
                }
                return true;
            }
            catch (Exception e)
            {
                // Unlike the data methods, this catches every exception type and reports failure
                // by returning false after logging, so callers must check the result rather than
                // rely on an exception.
                Logger.TraceLog(LProjectEnum.PAIE_DAL, e);
                return false;
            }

        }

        /// <summary>
        /// Backup Database
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        public Task<bool> BackupDatabase(string filename)
        {
            try
            {
                // Initialize also runs inside the try, so its errors are logged and rethrown in
                // the same way as backup errors.
                Initialize();

                // The backup runs synchronously on the calling thread; the method only wraps the
                // finished outcome in a completed Task, so awaiting it adds no concurrency.
                DBConfig.BackupDatabase(filename, "MITENIA_PAIE");
                
                return Task.FromResult<bool>(true);
            }
            catch (Exception e)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, e);
                // throw; rethrows the original exception with its stack trace, unlike the
                // message-only rewrap in the data methods; since the method is not async, the
                // exception escapes from the call itself rather than from the returned Task.
                throw;
            }
        }
        /// <summary>
        /// Restore Database
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        public Task<bool> RestoreDatabase(string filename)
        {
            try
            {
                Initialize();

                // The file name is passed without any check at this level. The restore targets the
                // MITENIA_PAIE database.
                DBConfig.RestoreDatabase(filename, "MITENIA_PAIE");
                
                // true is returned only after RestoreDatabase returns without throwing; there is
                // no false outcome, because failures leave through the catch.
                return Task.FromResult(true);
            }
            catch (Exception e)
            {
                // Logged and rethrown unchanged, the same as in BackupDatabase.
                Logger.TraceLog(LProjectEnum.PAIE_DAL, e);
                throw;
            }
        }
    }
}
