/*
 * Converts one company's payroll data to and from a JSON backup string, which is Base64-encoded by
 * default. GenerateBackupAsync reads the company and its related records through the DAL service
 * and nests them in a Backup object. That object also carries the shared bank and employee-tag
 * lists, and the method serializes it with the shared Options. RestoreFromBackupAsync reverses
 * this. It adds any missing shared banks and tags, then deletes and recreates the company inside a
 * transaction scope. It then inserts the child records in parent-before-child order and reports
 * progress through an optional callback.
 */
using Newtonsoft.Json;
using MiteNia.Common.Log;
using MiteNia.Common.Pattern;
using MiteNia.Common.Util;
using MiteNia.Paie.Dal;
using MiteNia.Paie.Dal.Dao;
using MiteNia.Paie.Service.Assembler;
using MiteNia.Paie.Service.Backuping.Entities;
using MiteNia.Paie.Service.Data;
using MiteNia.Paie.Service.Helpers;
using MiteNia.Paie.Service.Interface;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace MiteNia.Paie.Service
{
    /// <summary>
    /// MiteNiaPaieService implement the IMiteNiaPaieService interface
    /// </summary>
    public partial class MiteNiaPaieService : IMiteNiaPaieService
    {
        /// <summary>
        /// Serializer settings shared by GenerateBackupAsync and RestoreFromBackupAsync, so a
        /// backup is read with the same settings used to write it.
        /// </summary>
        private static readonly JsonSerializerSettings Options;

        /// <summary>
        /// Restaure le backup à partir d'une chaine de charactere
        /// </summary>
        /// <param name="content"></param>
        /// <param name="dispatchProgress">Si on veut afficher l'état de processement</param>
        /// <param name="encoded">Le backup est encodé en Base64 ou bien il est en RAW JSON</param>
        /// <returns></returns>
        public async Task RestoreFromBackupAsync(string content, Action<double, string> dispatchProgress = null, bool encoded = true)
        {
            // Any failure is logged and then rethrown unchanged, so callers still see the original
            // exception.
            try
            {
                // Called before any DAL access, as GenerateBackupAsync also does.
                Initialize();
                // Null, empty and whitespace-only content are all rejected before decoding is
                // attempted.
                if (string.IsNullOrWhiteSpace(content))
                {
                    throw new ArgumentNullException(nameof(content));
                }
                // With encoded set to false, the string is taken as raw JSON, matching
                // GenerateBackupAsync called with encode set to false.
                var decodedContent = encoded ? Base64Encoder.Decode(content) : content;
                // A payload that deserializes to null, such as the JSON literal null, is reported
                // as the same ArgumentNullException as empty input.
                var backup = JsonConvert.DeserializeObject<Backup>(decodedContent, Options) ?? throw new ArgumentNullException(nameof(content));
                //----------------------------------restoring--------------------------------------
                //----------------------------------Company----------------------------------------
                dispatchProgress?.Invoke(10, "Découdage de contenu");
                // Shared banks and tags are written before the transaction scope opens, so they
                // are not part of that scope and stay even if the company import later fails.
                await RestoreCrossComapniesData(backup);
                // TransactionScopeAsyncFlowOption.Enabled lets the ambient transaction follow the
                // awaits below onto other threads. If Complete is never reached because an
                // exception is thrown, disposing the scope rolls back the enlisted work.
                using (var scope = new System.Transactions.TransactionScope(System.Transactions.TransactionScopeAsyncFlowOption.Enabled))
                {
                    //Avant tout chose, on supprime la compagnie existe on la même Id
                    await _miteNiaPaieDalService.Instance.DeleteCompanyAsync(backup.Company.Id);
                    // Deleting first means restoring the same backup twice replaces the company
                    // instead of duplicating it. The company row is created before any record that
                    // belongs to it.
                    await _miteNiaPaieDalService.Instance.CreateCompanyAsync(backup.Company);
                    dispatchProgress?.Invoke(15, "Import des données de la société " + backup.Company.Name);
                    var company = backup.Company;
                    //-------------------------------------------Setting--------------------------------
                    dispatchProgress?.Invoke(20, "Import des données du paramètrage");
                    // The settings profile and its sub-settings go in right after the company and
                    // before banks, departments and employees. A null profile is skipped.
                    await LoadSettingsAsync(company.SettingProfile);
                    if (!company.CompanyBanks.IsNullOrEmpty())
                    {
                        foreach (var companyBank in company.CompanyBanks)
                        {
                            await _miteNiaPaieDalService.Instance.CreateCompanyBankAsync(companyBank);
                        }
                    }
                    //-------------------------------------------Department--------------------------------
                    dispatchProgress?.Invoke(22, "Import des données du paramètrage - départements");
                    // Departments and functions are inserted before employees.
                    await LoadDepartementsAsync(company);
                    //-------------------------------------------Functions--------------------------------
                    dispatchProgress ?.Invoke(24, "Import des données du paramètrage - fonctions");
                    await LoadFunctionsAsync(company);
                    //-------------------------------------------------Employees--------------------------
                    var employees = company.Employees;
                    // The whole employee block, including the progress report at 25, is skipped
                    // when there are no employees.
                    if (!employees.IsNullOrEmpty())
                    {
                        dispatchProgress?.Invoke(25, $"Import des données des {company.Employees.Count} employées");
                        await _miteNiaPaieDalService.Instance.BulkInsert(company.Employees);
                        //-------------------------------------------------Prêts--- et remboursements--------------------------
                        var loans = employees.Where(a => a.Loan != null).Select(a => a.Loan);
                        if (!loans.IsNullOrEmpty())
                        {
                            await _miteNiaPaieDalService.Instance.BulkInsert(loans);
                        }
                    }

                    //-------------------------------------------------Exercices--------------------------
                    dispatchProgress?.Invoke(40, "Import des données des exercices");
                    // Exercises and their child collections are inserted after employees. See
                    // SaveExercicesAsync for the order inside.
                    await SaveExercicesAsync(company);
                    //-------------------------------------------------Counter----------------------------
                    dispatchProgress?.Invoke(60, "Import des données de compteurs");
                    if (!company.Counters.IsNullOrEmpty())
                    {
                        foreach (var counter in company.Counters)
                        {
                            await _miteNiaPaieDalService.Instance.CreateCounterAsync(counter);
                        }
                    }
                    //---------------------------------------------------Travail stop----------------------
                    dispatchProgress?.Invoke(80, "Import des données des arrêts du travail");
                    // Work stoppages are stored at company level in the backup, not under each
                    // employee.
                    var workStopings = company.EmployeeWorkStopings;
                    if (!workStopings.IsNullOrEmpty())
                    {
                        await _miteNiaPaieDalService.Instance.BulkInsert(company.EmployeeWorkStopings);
                    }
                    //----------------------------------------------------Loan Refund----------------------
                    var loanRefunds = employees?.Where(a => !a.LoanRefunds.IsNullOrEmpty()).SelectMany(a => a.LoanRefunds);
                    if (!loanRefunds.IsNullOrEmpty())
                    {
                        await _miteNiaPaieDalService.Instance.BulkInsert(loanRefunds);
                    }
                    dispatchProgress?.Invoke(90, "finalisation");
                    // Complete is called only after every insert has succeeded. The 100% report
                    // follows it, so a caller only sees 100 when the transaction is committed.
                    scope.Complete();
                    dispatchProgress?.Invoke(100, $"Restauration de dossier '{company.Name}' est terminée avec success");
                }
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_SERVICE, ex);
                throw;
            }
        }

        /// <summary>
        /// Sauve les exercices
        /// </summary>
        /// <param name="company"></param>
        /// <returns></returns>
        private async Task SaveExercicesAsync(CompanyBackup company)
        {
            // With no exercises at all, none of the child collections are inserted either.
            if (!company.Exercices.IsNullOrEmpty())
            {
                var exercices = company.Exercices;
                // The exercises themselves are awaited first, so they exist before any of their
                // child collections are inserted.
                await _miteNiaPaieDalService.Instance.BulkInsert(exercices);
                // The five child collections below do not depend on each other. Their inserts are
                // started without awaiting and run concurrently until Task.WhenAll.
                var tasks = new List<Task>();
                //--------------------------------------EmployeeHoliday--------------
                var employeeHolidays = exercices.SelectMany(a => a.Holidays);
                if (!employeeHolidays.IsNullOrEmpty())
                    tasks.Add(_miteNiaPaieDalService.Instance.BulkInsert(employeeHolidays));
                //--------------------------------------EmployeeExerciceHoliday--------------
                var exericeHolidays = exercices.SelectMany(a => a.EmployeeExerciceHolidays);
                if (!exericeHolidays.IsNullOrEmpty())
                    tasks.Add(_miteNiaPaieDalService.Instance.BulkInsert(exericeHolidays));
                //--------------------------------------Stock Options--------------
                var stockOptions =
               exercices.SelectMany(a => a.ExerciceStockOptions);
                if (!stockOptions.IsNullOrEmpty())
                    tasks.Add(_miteNiaPaieDalService.Instance.BulkInsert(stockOptions));
                //--------------------------------------Savings  --------------
                var savings = exercices.SelectMany(a => a.ExerciceSavings);
                if (!savings.IsNullOrEmpty())
                    tasks.Add(_miteNiaPaieDalService.Instance.BulkInsert(savings));
                //--------------------------------------period and additional pay-------------
                var periods = exercices.SelectMany(a => a.Periods);
                // Periods go through LoadExercicePeriodsAsync instead of a plain BulkInsert,
                // because periods also carry additional-pay data.
                if (!periods.IsNullOrEmpty()) tasks.Add(LoadExercicePeriodsAsync(periods));
                //-----------------------------------------------
                await Task.WhenAll(tasks);
            }
        }
        /// <summary>
        /// Génère un backup sous format JSON
        /// </summary>
        /// <param name="companyId">Id de la compagnie</param>
        /// <param name="encode">Si true on le convertit en Base64.</param>
        /// <returns></returns>
        public async Task<string> GenerateBackupAsync(Guid companyId, bool encode = true)
        {
            try
            {
                Initialize();
                // The DAL returns a list, and only its first entry is used as the company.
                var company = (await _miteNiaPaieDalService.Instance.GetCompanysAsync(companyId))?.FirstOrDefault();
                if (company == null)
                {
                    // A missing company is logged and then raised as InvalidOperationException.
                    // The outer catch logs it a second time before rethrowing.
                    Logger.TraceLog(LProjectEnum.PAIE_SERVICE, "Backup:: Company :" + companyId + " not  found");
                    throw new InvalidOperationException("Company with id '" + companyId + "' not found");
                }
                Logger.TraceLog(LProjectEnum.PAIE_SERVICE, "Backup:: export datas for company :" + companyId);
                // Employee tags and banks are read without a company filter. They are the shared
                // lists that RestoreCrossComapniesData merges back by Id.
                var employeeTags = SmartAssembler.ToEmployeeTagsList(await _miteNiaPaieDalService.Instance.GetEmployeeTagsAsync());
                var banks = SmartAssembler.ToBanksList(await _miteNiaPaieDalService.Instance.GetBanksAsync());
                //----------Functions-
                var departments = await _miteNiaPaieDalService.Instance.GetDepartementsAsync(companyId);
                Logger.TraceLog(LProjectEnum.PAIE_SERVICE, "EmployeeFactory:: departements av, adding :" + departments.Count());
                //---------Functions--
                var functions = await _miteNiaPaieDalService.Instance.GetFunctionsAsync(companyId);
                Logger.TraceLog(LProjectEnum.PAIE_SERVICE, "Backup:: functions av, adding :" + functions.Count());
                //---------Employees--
                var employees = SmartAssembler.ToEmployeesBackupList(await _miteNiaPaieDalService.Instance.GetEmployeesAsync(companyId: companyId, details: true));
                Logger.TraceLog(LProjectEnum.PAIE_SERVICE, "Backup:: employes av, adding :" + employees.Count());
                // Loans and refunds are attached to each employee in place, before the backup
                // object is built.
                await LoadEmployeeLoanAsyn(employees);
                //---------BONUS-------
                // The allowances and bonuses of the company's default settings profile.
                var DefaultProfileId = await GetDefaultProfileIdAsync(companyId);
                // If the company has no default profile, Guid.Empty is passed here.
                var additionalPay = await _miteNiaPaieDalService.Instance.GetSettingIndemnityBonussAsync(DefaultProfileId);
                Logger.TraceLog(LProjectEnum.PAIE_SERVICE, "Backup:: additional pay :" + additionalPay.Count());
                //----------Exercices-
                // An empty list replaces null so later steps that read or fill the fiscal years can
                // enumerate them.
                var exercices = SmartAssembler.ToCompanyExercicesBackupList(await _miteNiaPaieDalService.Instance.GetCompanyExercicesAsync(companyId)) ?? new List<ExerciceBackup>();
                Logger.TraceLog(LProjectEnum.PAIE_SERVICE, "Backup:: exercice av, adding :" + exercices.Count());
                //---------Counters--
                var counters = await _miteNiaPaieDalService.Instance.GetCountersAsync(companyId: companyId);
                Logger.TraceLog(LProjectEnum.PAIE_SERVICE, "Backup:: counter av, adding :" + counters.Count());
                //--------------------
                var companyBanks = await _miteNiaPaieDalService.Instance.GetCompanyBanksAsync(companyId);
                //------------------
                // Work stoppages are loaded per company, not per employee, so they stay outside the
                // employee loop.
                var stopWorkings = await _miteNiaPaieDalService.Instance.GetEmployeeWorkStopingsAsync(companyId);
                Logger.TraceLog(LProjectEnum.PAIE_SERVICE, "Backup:: stop working av, adding :" + stopWorkings.Count());
                //--------Create backup
                var backup = new Backup
                {
                    Company = new CompanyBackup(company ?? throw new InvalidOperationException("Company couldn't be null : returned from this method : LoadCompaniesAsync"))
                    {
                        Exercices = exercices,
                        Counters = counters,
                        EmployeeWorkStopings = stopWorkings,
                        Functions = functions,
                        Departements = departments,
                        Employees = employees,
                        AdditionalPays = additionalPay,
                        CompanyBanks = companyBanks
                    },
                    Date = DateTime.Now,
                    EmployeeTags = employeeTags,
                    Banks = banks
                };
                // The settings and exercise details are filled in after the Backup is built,
                // because both methods receive the CompanyBackup and complete it.
                await PopulateSettingsAsync(backup.Company);
                Logger.TraceLog(LProjectEnum.PAIE_SERVICE, "Backup:: profile av, adding :" + counters.Count());
                await PopulateExercices(backup.Company);
                var content = JsonConvert.SerializeObject(backup, Options);
                Logger.TraceLog(LProjectEnum.PAIE_SERVICE, "Backup:: serializtion fin ");
                // The JSON is encoded as UTF-8 bytes before Base64 encoding. With encode set to
                // false, the raw JSON is returned, which RestoreFromBackupAsync accepts with
                // encoded set to false.
                return encode ? Convert.ToBase64String(Encoding.UTF8.GetBytes(content)) : content;
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_SERVICE, ex);
                throw;
            }
        }

        /// <summary>
        /// The id of the company's settings profile flagged IsDefault (SaveCompanyAsync creates it
        /// with the company), or Guid.Empty when the company has none.
        /// </summary>
        private async Task<Guid> GetDefaultProfileIdAsync(Guid companyId)
        {
            var profiles = await _miteNiaPaieDalService.Instance.GetSettingProfilesAsync(companyId);
            // A null profile list and a list with no IsDefault entry both give Guid.Empty. When
            // several profiles are flagged, the first one in list order wins.
            return profiles?.FirstOrDefault(a => a.IsDefault)?.Id ?? Guid.Empty;
        }

        /// <summary>
        /// Charges les loans à les groupes par les employées
        /// </summary>
        /// <param name="employees"></param>
        /// <returns></returns>
        private async Task LoadEmployeeLoanAsyn(List<EmployeeBackup> employees)
        {
            // Null or empty input returns without querying the DAL at all.
            if (employees.IsNullOrEmpty())
            {
                return;
            }
            //--------Chargement des prêts---
            var loans = await _miteNiaPaieDalService.Instance.GetLoansAsync();
            var refunds = await _miteNiaPaieDalService.Instance.GetLoanRefundsAsync();
            foreach (var emp in employees)
            {
                // Only the first loan whose EmployeeId matches is kept. For example, if employee E
                // has loans L1 and L2 in that order, only L1 is attached, along with only L1's
                // refunds.
                emp.Loan = loans.FirstOrDefault(a => a.EmployeeId == emp.Id);
                // LoanRefunds is left untouched when the employee has no loan or the refund list
                // is empty.
                if (emp.Loan != null && !refunds.IsNullOrEmpty())
                    emp.LoanRefunds = refunds.Where(a => a.LoanId == emp.Loan.Id).ToList();
            }
        }

        /// <summary>
        /// Charges les départements à partir d'une compagnie
        /// </summary>
        /// <param name="company">La Compagnie</param>
        /// <returns></returns>
        private Task LoadDepartementsAsync(CompanyBackup company)
        {
            // The DAL task is returned without being awaited, so the caller's await observes its
            // result or exception.
            if (!company.Departements.IsNullOrEmpty())
            {
                return _miteNiaPaieDalService.Instance.BulkInsert(company.Departements);
            }
            // A completed task stands in for "nothing to insert", so callers can await either
            // branch in the same way.
            return Task.FromResult(0);
        }

        /// <summary>
        /// Chargement des fonctions à partir de la compagnie
        /// </summary>
        /// <param name="company">La compagnie</param>
        /// <returns></returns>
        private Task LoadFunctionsAsync(CompanyBackup company)
        {
            if (!company.Functions.IsNullOrEmpty())
            {
                // Same pattern as LoadDepartementsAsync: the insert task is returned directly, or
                // a completed task when there are no functions.
                return _miteNiaPaieDalService.Instance.BulkInsert(company.Functions);
            }
            return Task.FromResult(0);
        }

        /// <summary>
        /// Charges et les tags --- et les bank
        /// </summary>
        /// <param name="backup"></param>
        /// <returns></returns>
        private async Task RestoreCrossComapniesData(Backup backup)
        {
            // The existing banks are read once, before the loop, and that list is not refreshed as
            // new banks are created.
            var banks = await _miteNiaPaieDalService.Instance.GetBanksAsync();
            if (backup.Banks != null && backup.Banks.Count > 0)
            {
                foreach (var bank in backup.Banks)
                {
                    // Banks are matched by Id only, so a bank already in the database is neither
                    // updated nor duplicated. Only unknown Ids are created, after conversion to a
                    // DAO.
                    if (!banks.Exists(a => a.Id == bank.Id))
                    {
                        await _miteNiaPaieDalService.Instance.CreateBankAsync(bank.ToBankDao());
                    }
                }
            }

            // Employee tags follow the same rule as banks: create only those whose Id is not
            // already present.
            var tags = await _miteNiaPaieDalService.Instance.GetEmployeeTagsAsync();
            if (backup.EmployeeTags != null && backup.EmployeeTags.Count > 0)
            {
                foreach (var tag in backup.EmployeeTags)
                {
                    if (!tags.Exists(a => a.Id == tag.Id))
                    {
                        await _miteNiaPaieDalService.Instance.CreateEmployeeTagAsync(tag.ToEmployeeTagDao());
                    }
                }
            }
            
        }

        /// <summary>
        /// Chargements du profil
        /// </summary>
        /// <param name="profile">profil de réglage pour vérifier</param>
        /// <returns></returns>
        private async Task LoadSettingsAsync(SettingProfileBackup profile)
        {
            if (profile == null)
            {
                return;
            }
            // The profile is created first, before any of its sub-settings.
            await _miteNiaPaieDalService.Instance.CreateSettingProfileAsync(profile);
            // Each single-object setting is created only when it is present in the backup. Missing
            // parts are skipped without error.
            if (profile.SettingIncomeTaxParams != null)
                await _miteNiaPaieDalService.Instance.CreateSettingIncomeTaxParamsAsync(profile.SettingIncomeTaxParams);
            if (profile.SettingOptions != null) await _miteNiaPaieDalService.Instance.CreateSettingOptionsAsync(profile.SettingOptions);
            if (profile.SettingCnss != null) await _miteNiaPaieDalService.Instance.CreateSettingCnssAsync(profile.SettingCnss);
            if (profile.SettingBasis != null) await _miteNiaPaieDalService.Instance.CreateSettingBasisAsync(profile.SettingBasis);
            // Collection settings go through BulkInsert and are skipped when null or empty.
            if (!profile.SettingIndemnitiesBonuss.IsNullOrEmpty()) await _miteNiaPaieDalService.Instance.BulkInsert(profile.SettingIndemnitiesBonuss);
            if (!profile.SettingSocialOrganizations.IsNullOrEmpty()) await _miteNiaPaieDalService.Instance.BulkInsert(profile.SettingSocialOrganizations);
            if (!profile.SettingIncomeTaxRateBands.IsNullOrEmpty()) await _miteNiaPaieDalService.Instance.BulkInsert(profile.SettingIncomeTaxRateBands);
            if (!profile.SettingProRateBands.IsNullOrEmpty()) await _miteNiaPaieDalService.Instance.BulkInsert(profile.SettingProRateBands);
        }
    }
}
