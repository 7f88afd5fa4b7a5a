namespace MiteNia.Paie.Service
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Assembler;
    using Backuping.Entities;
    using Common.Communication;
    using Common.Log;
    using Data;
    using Dal.Dao.Enum;
    using Helpers;
    using Newtonsoft.Json;
    using Interface;

    public partial class MiteNiaPaieService : IMiteNiaPaieService
    {
        #region Public methods

        /// <summary>
        /// Builds the full backup for one company as JSON, Base64-encoded when encode is true.
        /// Throws InvalidOperationException when the company is unknown; other data failures
        /// propagate to the caller.
        /// </summary>
        public async Task<string> GenerateCompanyConfigurationAsync(Guid companyId, bool encode)
        {
            this.Initialize();

            // Employee tags and banks are fetched without a company filter, so every backup
            // carries the complete shared lists.
            var employeeTags = SmartAssembler.ToEmployeeTagsList(await _miteNiaPaieDalService.Instance.GetEmployeeTagsAsync());
            var banks = SmartAssembler.ToBanksList(await _miteNiaPaieDalService.Instance.GetBanksAsync());
            var companies = await _miteNiaPaieDalService.Instance.GetCompanysAsync(companyId);
            // A null result from the data layer and an empty list both end in a null company and
            // the exception below.
            var company = companies == null ? null : SmartAssembler.ToCompaniesBackupList(companies)?.FirstOrDefault();

            if (company == null)
            {
                throw new InvalidOperationException("This company does not exist");
            }


            // load functions
            company.Functions = await _miteNiaPaieDalService.Instance.GetFunctionsAsync(companyId);

            // load departements
            company.Departements = await _miteNiaPaieDalService.Instance.GetDepartementsAsync(companyId);

            // load banks
            company.CompanyBanks = await _miteNiaPaieDalService.Instance.GetCompanyBanksAsync(companyId);

            // employees
            company.Employees = SmartAssembler.ToEmployeesBackupList(await _miteNiaPaieDalService.Instance.GetEmployeesAsync(companyId: companyId));

            // Load employee technical data
            await LoadEmployeeLoanAsyn(company.Employees);

            // Work stoppages are loaded per company, not per employee, so they stay outside the
            // employee loop.
            company.EmployeeWorkStopings = await _miteNiaPaieDalService.Instance.GetEmployeeWorkStopingsAsync(companyId);

            // An empty list replaces null so later steps that read or fill the fiscal years can
            // enumerate them.
            company.Exercices = SmartAssembler.ToCompanyExercicesBackupList(await _miteNiaPaieDalService.Instance.GetCompanyExercicesAsync(companyId)) ?? new List<ExerciceBackup>();
            company.Counters = await _miteNiaPaieDalService.Instance.GetCountersAsync(default(ItemsEnumDao), companyId: companyId);

            // Settings and fiscal-year population run after every collection is loaded, since they
            // work on the filled company object.
            await PopulateSettingsAsync(company);
            await PopulateExercices(company);

            // create the backup object
            var backup = new Backup
            {
                Company = company,
                Date = DateTime.Now,
                EmployeeTags = employeeTags,
                Banks = banks
            };

            // Base64 wraps the UTF-8 bytes of the same JSON, so decoding gives exactly the
            // unencoded output.
            return encode ? Base64Encoder.Encode(JsonConvert.SerializeObject(backup, Options)) : JsonConvert.SerializeObject(backup, Options);
        }

        #endregion
    }
}
