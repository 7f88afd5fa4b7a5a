/*
 * Upgrades the payroll database schema and lazily builds the repositories that every member of
 * this partial class works through. UpdateDatabaseSchema first calls Initialize and IsLastVersion;
 * if the stored version row does not match the configured "Version" setting, it reads the DbScript
 * folder, turns each file into a DbVersion, keeps those that compare as Earlier against the stored
 * version, and orders them by date. It then runs their combined SQL and records the configured
 * version as the new current row. Initialize must run before any repository field is used; it
 * creates all of them with the shared ConnectionString and then sets _initialized.
 */
using MiteNia.Common.Configuration;
using MiteNia.Common.Log;
using MiteNia.Common.Pattern;
using MiteNia.Common.Util;
using MiteNia.Paie.Dal.Dao;
using MiteNia.Paie.Dal.Dao.Enum;
using MiteNia.Paie.Dal.Interface;
using MiteNia.Paie.Dal.Repository;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace MiteNia.Paie.Dal
{
    public partial class MiteNiaPaieDalService : ICompanyBankDalService, IDisposable, IMiteNiaPaieDalService, IAccountBalanceDalService,
        IAdditionalHoursDalService, IBankDalService, ICityDalService, IBulletinCnssDalService, IAdditionalHoursTypeDalService,
        IBulletinPaymentDalService, ICompanyDalService, ICompanyExerciceDalService, ICompanyExercicePeriodDalService,
        ICompanyRightDalService, ICounterDalService, IDepartementDalService, IEmployeeDalService, IEmployeeBulletinDalService,
        IEmployeeBulletinHolidayDalService, IEmployeeCategoryDalService, IEmployeeExerciceHolidayDalService, IEmployeeHolidayDalService,
        IEmployeeHomeLoanDalService, IEmployeeHomeLoanItemDalService, IEmployeeRegimeDalService, IEmployeeTagDalService,
        IEmployeeWorkStopingDalService, IExerciceReceiptDalService, IExerciceSavingDalService, IExerciceStockOptionDalService,
        IFunctionDalService, ILoanDalService, ILoanRefundDalService, IMunicipalityDalService, IPaymentMethodDalService,
        ISettingBasisDalService, ISettingBasisHolidaysDalService, ISettingCnssDalService, ISettingIncomeTaxParamsDalService,
        ISettingIncomeTaxRateBandDalService, ISettingIndemnityBonusDalService, ISettingIndemnityBonusEmployeeDalService,
        ISettingProfileDalService, ISettingOptionsDalService, ISettingProRateBandDalService, ISettingSocialOrganizationDalService,
        ISettingSocialOrganizationEmployeeDalService, IStaticsDalService, IUserDalService, IMiteNiaService
    {
        #region Update database schema

        /// <summary>
        /// Update database schema
        /// </summary>
        //// <returns>True if success, otherwise false.</returns>
        public async Task<bool> UpdateDatabaseSchema()
        {
            try
            {
                // The later call to IsLastVersion also calls Initialize, but the _initialized flag
                // makes that second call do nothing.
                Initialize();

                // if the last version updated, then return
                if (await IsLastVersion())
                    return true;

                // Get all SQL schema scripts
                string dir = System.IO.Path.Combine(Utility.GetAssemblyDirectory(), "DbScript");

                // Get all file sql script from the application directory
                List<string> files = Utility.GetDirectoryFiles(dir);

                // An empty script folder counts as success, and in that case no new version row is
                // written; a missing one throws and the update returns false.
                if (files == null || files.Count <= 0)
                    return true;

                // Get current version
                string currentVersionNumber = SMConfigurationManager.GetAppSettingsToString("Version", "1.0.0");
                // "1.0.0" is used only when the setting is missing. A malformed value makes the
                // Version constructor throw, which the catch below turns into a false result.
                Version currentVersion = new Version(currentVersionNumber);

                // Get old database version
                var version = await this._databaseVersionRepository.GetCurrentVersion();
                // If no current version row exists, version is null and this line throws. The
                // catch below logs it and the method returns false, whereas IsLastVersion guards
                // against the null.
                Version dversion = new Version(version.Number);

                List<DbVersion> versions = new List<DbVersion>();
                // Each script file yields one DbVersion, taken from the file by
                // Utility.GetDbVersion, in the order the directory listing returned them.
                files.ForEach(file => versions.Add(Utility.GetDbVersion(file)));

                // Versions left to be updated
                var versionsLeft = versions.Where(a => Utility.CompareVersions(dversion, a.Version) == VersionEnum.Earlier)
                    .OrderBy(a => a.Date).
                    ToList();
                
                // The selected scripts, already sorted by date, are joined into one SQL text and
                // run against "MITENIA_PAIE". If this throws, no new version row is written and
                // the method returns false.
                DBConfig.UpdateSchema("MITENIA_PAIE", Utility.GetVersionsSqlScript(versionsLeft));

                /// Update database version
                await this._databaseVersionRepository.CreateAsync(new DatabaseVersionDao { Number = currentVersionNumber, IsCurrent = true});

                // The row stores the configured number, not the highest script version. For
                // example, with the setting at "2.1.0" and the stored row at "2.0.0", the scripts
                // run, a "2.1.0" row is added, and the next call stops early at IsLastVersion.
                return true;
            }
            catch (Exception e)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, e);
                // Every exception, SQL or not, is logged and reported as false rather than
                // rethrown. This differs from the data methods, which wrap only SqlException.
                return false;
            }
        }

        /// <summary>
        /// Returns true only when a stored row exists and its number compares as Same with the
        /// configured "Version" setting. A missing row gives false, so the schema update goes
        /// ahead.
        /// </summary>
        private async Task<bool> IsLastVersion()
        {
            try
            {
                Initialize();
                // Get current version
                string current = SMConfigurationManager.GetAppSettingsToString("Version", "1.0.0");
                var dversion = await this._databaseVersionRepository.GetCurrentVersion();

                // Get old database version
                return dversion != null && Utility.CompareVersions(dversion.Number, current) == VersionEnum.Same;
            }
            catch (Exception e)
            {
                // Failures here are swallowed without logging and read as "not latest".
                // UpdateDatabaseSchema then continues, and a repeated failure in its own steps is
                // logged there.
                return false;
            }
        }

        /// <summary>
        /// Every public data method calls this first. On the first call it creates one repository
        /// per area, all built from the same ConnectionString. Later calls return at once, so the
        /// repositories are shared for the service's lifetime.
        /// </summary>
        private void Initialize()
        {
            // The flag is read outside the lock, so only the assignment below is guarded by _lock.
            if (!_initialized)
            {
                _bankRepository = new BankRepository(ConnectionString);
                _companyRepository = new CompanyRepository(ConnectionString);
                _municipalityRepository = new MunicipalityRepository(ConnectionString);
                _cityRepository = new CityRepository(ConnectionString);
                _functionRepository = new FunctionRepository(ConnectionString);
                _employeeRepository = new EmployeeRepository(ConnectionString);
                _departementRepository = new DepartementRepository(ConnectionString);
                _settingProfileRepository = new SettingProfileRepository(ConnectionString);
                _settingIndemnityBonusRepository = new SettingIndemnityBonusRepository(ConnectionString);
                _settingSocialOrganizationRepository = new SettingSocialOrganizationRepository(ConnectionString);
                _settingCnssRepository = new SettingCnssRepository(ConnectionString);
                _settingIndemnityBonusEmployeeRepository = new SettingIndemnityBonusEmployeeRepository(ConnectionString);
                _settingSocialOrganizationEmployeeRepository = new SettingSocialOrganizationEmployeeRepository(ConnectionString);
                _settingIncomeTaxRateBandRepository = new SettingIncomeTaxRateBandRepository(ConnectionString);
                _settingIncomeTaxParamsRepository = new SettingIncomeTaxParamsRepository(ConnectionString);
                _companyExerciceRepository = new CompanyExerciceRepository(ConnectionString);
                _companyExercicePeriodRepository = new CompanyExercicePeriodRepository(ConnectionString);
                _employeeBulletinRepository = new EmployeeBulletinRepository(ConnectionString);

                /// New
                _additionalHoursTypeRepository = new AdditionalHoursTypeRepository(ConnectionString);
                _additionalHoursRepository = new AdditionalHoursRepository(ConnectionString);
                _loanRepository = new LoanRepository(ConnectionString);
                _loanRefundRepository = new LoanRefundRepository(ConnectionString);
                _employeeBulletinHolidayRepository = new EmployeeBulletinHolidayRepository(ConnectionString);
                _employeeExerciceHolidayRepository = new EmployeeExerciceHolidayRepository(ConnectionString);
                _employeeHomeLoanRepository = new EmployeeHomeLoanRepository(ConnectionString);
                _employeeHomeLoanItemRepository = new EmployeeHomeLoanItemRepository(ConnectionString);
                _settingOptionsRepository = new SettingOptionsRepository(ConnectionString);
                _settingBasisRepository = new SettingBasisRepository(ConnectionString);
                _paymentMethodRepository = new PaymentMethodRepository(ConnectionString);
                _exerciceReceiptRepository = new ExerciceReceiptRepository(ConnectionString);
                _bulletinCnssRepository = new BulletinCnssRepository(ConnectionString);
                // UpdateDatabaseSchema and IsLastVersion rely on this repository being assigned
                // here.
                _databaseVersionRepository = new DatabaseVersionRepository(ConnectionString);
                _exerciceStockOptionRepository = new ExerciceStockOptionRepository(ConnectionString);
                _exerciceSavingRepository = new ExerciceSavingRepository(ConnectionString);
                _employeeWorkStopingRepository = new EmployeeWorkStopingRepository(ConnectionString);
                _employeeCategoryRepository = new EmployeeCategoryRepository(ConnectionString);
                _bulletinPaymentRepository = new BulletinPaymentRepository(ConnectionString);
                _employeeHolidayRepository = new EmployeeHolidayRepository(ConnectionString);
                _counterRepository = new CounterRepository(ConnectionString);
                _accountBalanceRepository = new AccountBalanceRepository(ConnectionString);
                _settingBasisHolidaysRepository = new SettingBasisHolidaysRepository(ConnectionString);
                _employeeTagRepository = new EmployeeTagRepository(ConnectionString);
                _userRepository = new UserRepository(ConnectionString);
                _companyRightRepository = new CompanyRightRepository(ConnectionString);
                _employeeRegimeRepository = new EmployeeRegimeRepository(ConnectionString);
                _settingProRateBandRepository = new SettingProRateBandRepository(ConnectionString);

                _staticsRepository = new StaticsRepository(ConnectionString);
                _companyBankRepository = new CompanyBankRepository(ConnectionString);

                // The flag is set only after every repository field has been assigned. If any
                // constructor throws, _initialized stays false and the next call rebuilds them
                // all.
                lock (this._lock)
                {
                    _initialized = true;
                }

            }
        }

        #endregion
    }
}
