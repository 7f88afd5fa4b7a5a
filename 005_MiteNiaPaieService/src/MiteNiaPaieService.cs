/*
 * Copies a company's payroll data between the data layer and backup objects, and offers
 * account-balance operations. LoadExercicePeriodsAsync writes backed-up periods, their payslips
 * and the payslips' child rows through bulk inserts. PopulateExercices, PopulatePeriods and Backup
 * read the same tree back from the data layer, and PopulateSettingsAsync attaches the company's
 * settings profile. Every method talks to the data layer through _miteNiaPaieDalService.Instance.
 * Each public method calls Initialize first, logs any exception and returns it inside a
 * ServiceMessage instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MiteNia.Paie.Service.Interface;
using MiteNia.Paie.Dal.Dao;
using MiteNia.Paie.Service.Backuping.Entities;
using MiteNia.Paie.Service.Data;
using MiteNia.Paie.Service.Assembler;
using MiteNia.Common.Communication;
using MiteNia.Common.Util;
using MiteNia.Common.Log;
using MiteNia.Paie.Backuping.Entities.Data;

namespace MiteNia.Paie.Service
{
    /// <summary>
    /// MiteNiaPaieService
    /// </summary>
    public partial class MiteNiaPaieService : IMiteNiaPaieService
    {
        /// <summary>
        /// Load Exercice periods
        /// </summary>
        /// <param name="periods"></param>
        /// <returns></returns>
        private async Task LoadExercicePeriodsAsync(IEnumerable<PeriodBackup> periods)
        {
            // A null or empty period set writes nothing, not even an empty insert.
            if (periods.IsNullOrEmpty())
                return;

            // This insert is awaited before the payslip insert begins, and the payslip insert is
            // awaited before any child-row insert starts.
            await _miteNiaPaieDalService.Instance.BulkInsert(periods.Select(a => a.ToCompanyExercicePeriodDao()));

            // Periods whose Bulletins is null are filtered out so SelectMany does not fail on
            // them. The query is deferred, so each later use walks the periods again.
            var bulletins = periods.Where(a => a.Bulletins != null).SelectMany(a => a.Bulletins);

            if (!bulletins.IsNullOrEmpty())
            {
                await _miteNiaPaieDalService.Instance.BulkInsert(bulletins.Select(a => a.ToEmployeeBulletinDao()));

                // The child inserts below are started without individual awaits, so they run at
                // the same time and meet at Task.WhenAll. An exception from any of them surfaces
                // there.
                var tasks = new List<Task>();

                // One Cnss per bulletin; a bulletin without one is skipped.
                var cnsses = bulletins?.Select(a => a.Cnss).Where(a => a != null);

                if (!cnsses.IsNullOrEmpty())
                    tasks.Add(_miteNiaPaieDalService.Instance.BulkInsert(cnsses.Select(a => a.ToBulletinCnssDao())));

                // Each payslip adds all of its rows to one flat insert; two payslips with 3 and 1
                // leave lines give a single insert of 4 rows.
                var holidays = bulletins.SelectMany(a => a.HolidaysList);

                if (!holidays.IsNullOrEmpty())
                    tasks.Add(_miteNiaPaieDalService.Instance.BulkInsert(holidays.Select(a => a.ToEmployeeBulletinHolidayDao())));

                var addHours = bulletins?.SelectMany(a => a.AdditionalHoursList);

                if (!addHours.IsNullOrEmpty())
                    tasks.Add(_miteNiaPaieDalService.Instance.BulkInsert(addHours.Select(a => a.ToAdditionalHoursDao())));

                var idemBonus = bulletins?.SelectMany(a => a.IndemnityBonusList);

                if (!idemBonus.IsNullOrEmpty())
                    tasks.Add(_miteNiaPaieDalService.Instance.BulkInsert(idemBonus.Select(a => a.ToSettingIndemnityBonusEmployeeDao())));

                var socialOrgas = bulletins?.SelectMany(a => a.SocialOrganizationsList);

                if (!socialOrgas.IsNullOrEmpty())
                    tasks.Add(_miteNiaPaieDalService.Instance.BulkInsert(socialOrgas.Select(a => a.ToSettingSocialOrganizationEmployeeDao())));

                // An unpaid bulletin has no payment and is skipped.
                var payments = bulletins?.Select(a => a.BulletinPayment).Where(a => a != null);

                if (!payments.IsNullOrEmpty())
                    tasks.Add(_miteNiaPaieDalService.Instance.BulkInsert(payments.Select(a => a.ToBulletinPaymentDao())));

                // With no child rows the list is empty, and WhenAll completes at once.
                await Task.WhenAll(tasks);
            }
        }

        /// <summary>
        /// PopulateExercices
        /// </summary>
        /// <param name="company"></param>
        /// <returns></returns>
        private Task PopulateExercices(CompanyBackup company)
        {
            // There is one slot per exercise, filled in enumeration order, so the rebuilt list
            // below keeps the original order.
            var tasks = new Task<ExerciceBackup>[company.Exercices.Count];

            int index = 0;

            foreach (var exercice in company.Exercices)
            {
                // Exercises load in parallel on the thread pool. Inside one exercise the five
                // reads run in sequence, then its periods are filled.
                tasks[index++] = Task.Run<ExerciceBackup>(async () =>
                {
                    // A null converted list becomes an empty one, so PopulatePeriods can read
                    // Periods.Count safely.
                    exercice.Periods = (await _miteNiaPaieDalService.Instance.GetCompanyExercicePeriodsAsync(exercice.Id)).ToPeriodsBackupList() ?? new List<PeriodBackup>();
                    exercice.EmployeeExerciceHolidays = await _miteNiaPaieDalService.Instance.GetEmployeeExerciceHolidaysAsync(exercice.Id);
                    exercice.Holidays = await _miteNiaPaieDalService.Instance.GetEmployeeHolidaysAsync(exercice.Id);
                    exercice.ExerciceStockOptions = await _miteNiaPaieDalService.Instance.GetExerciceStockOptionsAsync(exercice.Id);
                    exercice.ExerciceSavings = await _miteNiaPaieDalService.Instance.GetExerciceSavingsAsync(exercice.Id);

                    await PopulatePeriods(exercice);

                    return exercice;
                }
                );
            }
            // This blocks the calling thread until every exercise is loaded; a failure in any task
            // is rethrown here wrapped in an AggregateException.
            Task.WaitAll(tasks);

            // The collection is replaced by the same exercise objects, in input order.
            company.Exercices = tasks.Select<Task<ExerciceBackup>, ExerciceBackup>(a => a.Result).ToList();

            // The work is already finished at this point, so the returned task is complete and
            // awaiting it does not yield.
            return Task.FromResult(0);
        }

        /// <summary>
        /// This uses the same fan-out as PopulateExercices, one task per period. It runs inside an
        /// exercise task, whose pool thread stays blocked in WaitAll until all of that exercise's
        /// periods are done.
        /// </summary>
        private Task PopulatePeriods(ExerciceBackup exercice)
        {
            var tasks = new Task<PeriodBackup>[exercice.Periods.Count];

            int index = 0;

            foreach (var period in exercice.Periods)
            {
                tasks[index++] = Task.Run<PeriodBackup>(async () =>
                {
                    period.Bulletins = await Backup(period.Id);

                    // Employees is a lazy projection with one entry per payslip, so an employee
                    // with two payslips in the period appears twice.
                    period.Employees = period.Bulletins.Select(a => a.Employee);

                    return period;
                }
               );
            }

            Task.WaitAll(tasks);

            exercice.Periods = tasks.Select<Task<PeriodBackup>, PeriodBackup>(a => a.Result).ToList();

            return Task.FromResult(0);
        }

        /// <summary>
        /// Payslips of one period for the backup, each with its employee, CNSS line, leave lines,
        /// overtime lines, allowances, social contributions and payment.
        /// </summary>
        /// <param name="periodId">The period.</param>
        private async Task<List<BulletinBackup>> Backup(Guid periodId)
        {
            // Payslips are read by period. Payments are fetched once for the whole period and
            // matched to each payslip in memory below.
            var bulletins = (await _miteNiaPaieDalService.Instance.GetEmployeeBulletinsAsync(periodId: periodId)).Select(a => a.ToModel()).ToList();
            var payments = await _miteNiaPaieDalService.Instance.GetBulletinPaymentsAsync(periodId, null, null, null);

            // Each payslip costs four sequential queries; a period with 20 payslips makes 80 calls
            // plus the two above.
            foreach (var bulletin in bulletins)
            {
                bulletin.HolidaysList = (await _miteNiaPaieDalService.Instance.GetEmployeeBulletinHolidaysAsync(bulletinId: bulletin.Id)).ToEmployeeBulletinHolidaysList();
                bulletin.AdditionalHoursList = (await _miteNiaPaieDalService.Instance.GetAdditionalHourssAsync(bulletin.Id, null, null)).ToAdditionalHourssList();
                bulletin.IndemnityBonusList = (await _miteNiaPaieDalService.Instance.GetSettingIndemnityBonusEmployeesAsync(bulletin.Id)).ToSettingIndemnityBonusEmployeesList();
                bulletin.SocialOrganizationsList = (await _miteNiaPaieDalService.Instance.GetSettingSocialOrganizationEmployeesAsync(bulletin.Id)).ToSettingSocialOrganizationEmployeesList();
                // The payment state gives an unpaid payslip a line with the empty Id; only a stored payment is kept.
                bulletin.BulletinPayment = payments?.Where(a => a.BulletinId == bulletin.Id && a.Id != Guid.Empty).ToList().ToBulletinPaymentsList()?.FirstOrDefault();
            }

            return bulletins;
        }

        /// <summary>
        /// Populates the settings asynchronous.
        /// </summary>
        /// <param name="company">The company.</param>
        private async Task PopulateSettingsAsync(CompanyBackup company)
        {
            // Only the first profile of the company is used. With none, the method returns and
            // leaves company.SettingProfile as it was.
            var profile = (await _miteNiaPaieDalService.Instance.GetSettingProfilesAsync(company.Id)).ToSettingProfileBackupsList().FirstOrDefault();

            if (profile == null)
                return;

            profile.SettingIndemnitiesBonuss = await _miteNiaPaieDalService.Instance.GetSettingIndemnityBonussAsync(profile.Id);
            profile.SettingSocialOrganizations = await _miteNiaPaieDalService.Instance.GetSettingSocialOrganizationsAsync(profile.Id);
            // Single-valued settings take the first row returned, or null when there is none.
            profile.SettingCnss = (await _miteNiaPaieDalService.Instance.GetSettingCnsssAsync(profile.Id)).FirstOrDefault();
            profile.SettingIncomeTaxParams = (await _miteNiaPaieDalService.Instance.GetSettingIncomeTaxParamsAsync(profile.Id)).FirstOrDefault();
            profile.SettingIncomeTaxRateBands = await _miteNiaPaieDalService.Instance.GetSettingIncomeTaxRateBandsAsync(profile.Id);
            profile.SettingBasis = (await _miteNiaPaieDalService.Instance.GetSettingBasissAsync(profile.Id)).FirstOrDefault();
            profile.SettingOptions = (await _miteNiaPaieDalService.Instance.GetSettingOptionssAsync(profile.Id)).FirstOrDefault();
            profile.SettingProRateBands = await _miteNiaPaieDalService.Instance.GetSettingProRateBandsAsync(profile.Id);
            // The profile is attached only after every read has succeeded; an exception earlier
            // leaves the company unchanged.
            company.SettingProfile = profile;
        }

        /// <summary>
        /// Gets the account balances asynchronous.
        /// </summary>
        /// <returns></returns>
        public async Task<ServiceMessage<AccountBalance>> GetAccountBalancesAsync(Guid? bulletinId)
        {
            var message = new ServiceMessage<AccountBalance>();

            try
            {
                // Initialize is called inside the try, so a failure there is also logged and
                // reported in the message.
                Initialize();

                // The flag is set before the work. The catch resets it to false, so true means the
                // whole block completed.
                message.IsOperationSuccess = true;

                message.List = (await _miteNiaPaieDalService.Instance.GetAccountBalancesAsync(bulletinId)).ToAccountBalancesList();
            }
            catch (Exception ex)
            {
                // The exception is logged and its text returned to the caller instead of being
                // rethrown.
                Logger.TraceLog(LProjectEnum.PAIE_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }

            return message;
        }

        /// <summary>
        /// Saves the account balance asynchronous.
        /// </summary>
        /// <param name="accountBalance">The account balance.</param>
        /// <returns></returns>
        public async Task<ServiceMessage<AccountBalance>> SaveAccountBalanceAsync(AccountBalance accountBalance)
        {
            var message = new ServiceMessage<AccountBalance>();

            try
            {
                Initialize();

                message.IsOperationSuccess = true;
                // Create

                if (accountBalance.Id == System.Guid.Empty)
                {
                    // An empty Id means a new record. The Id of the created row is written back
                    // into the caller's object, so the caller's instance changes too.
                    accountBalance.Id = (await _miteNiaPaieDalService.Instance.CreateAccountBalanceAsync(accountBalance.ToAccountBalanceDao())).Id;

                }
                else
                { // Update
                    // A non-empty Id is treated as an existing record and updated with the whole
                    // object.
                    await _miteNiaPaieDalService.Instance.UpdateAccountBalanceAsync(accountBalance.ToAccountBalanceDao());
                }

                // The reply echoes the saved object, carrying the new Id when one was created.
                message.List = new List<AccountBalance>() { accountBalance };
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }

            return message;
        }

        /// <summary>
        /// Deletes the account balance asynchronous.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns></returns>
        public async Task<ServiceMessage<AccountBalance>> DeleteAccountBalanceAsync(Guid id)
        {
            var message = new ServiceMessage<AccountBalance>();

            try
            {
                Initialize();

                message.IsOperationSuccess = true;

                // On success the reply's List is left as the message was constructed; only the
                // flag reports the outcome.
                await _miteNiaPaieDalService.Instance.DeleteAccountBalanceAsync(id);
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }

            return message;
        }

        /// <summary>
        /// Method to get journal accounts according to filter
        /// </summary>
        /// <param name="exerciceId">exercice identifier</param>
        /// <param name="periodId">period identifier</param>
        /// <param name="employeeId">employee id </param>
        /// <param name="tagId">tag id</param>
        /// <returns>ServiceMessage</returns>
        public async Task<ServiceMessage<AccountBalance>> GetJournalAccountAsync(Guid? exerciceId = null,
            Guid? periodId = null,
            Guid? employeeId = null,
            Guid? tagId = null)
        {
            var message = new ServiceMessage<AccountBalance>();

            try
            {
                Initialize();

                message.IsOperationSuccess = true;

                // Any filter may be null and is passed unchanged to the data layer, which returns
                // one account row.
                AccountBalanceDao account = await _miteNiaPaieDalService.Instance.GetJournalAccountAsync(exerciceId, periodId, employeeId, tagId);

                // The single row is wrapped in a list so the reply has the same list shape as the
                // other account methods.
                message.List = new List<AccountBalanceDao> { account }.ToAccountBalancesList();
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }

            return message;
        }
    }
}
