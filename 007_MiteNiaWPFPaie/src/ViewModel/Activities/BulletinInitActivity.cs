/*
 * Prepares an employee pay-slip view model for the later calculation steps. It zeroes the running
 * totals, then loads these settings from AppContext: calculation basis, options, income tax,
 * holidays, CNSS, tax bands, pro-rata bands, bonuses and social organizations. Last, it fills
 * default deduction ceilings. A missing mandatory section aborts the run with
 * OperationCanceledException, and home-loan data is read only for real, non-simulated slips.
 */
using System;
using System.Linq;
using MiteNia.Common.workflow;
using System.Threading.Tasks;
using MiteNia.WPF.Paie.ViewModel.Bulletin.Extensions;
using MiteNia.WPF.Paie.ViewModel.Bulletin;

namespace MiteNia.WPF.Paie.ViewModel.Activities
{
    class BulletinInitActivity : IActivity<EmployeeBulletinViewModel>
    {
        public async Task<bool> ExecuteAsync(EmployeeBulletinViewModel model)
        {
            #region Init
            model.HomeLoan = 0;
            model.TotalDeductions = 0;
            model.TotalWageShare = 0;
            model.TotalEmployerContribution = 0;
            model.SeniorityAmount = 0;
            // An existing CNSS record on the slip is kept, and one is created only when none is
            // attached, so later steps can write to it without a null check.
            model.EmployeeBulletin.Cnss = model.EmployeeBulletin.Cnss ?? new MiteNia.Paie.Service.Data.BulletinCnss();
            model.EmployeeBulletin.SocialOrganization = 0;
            model.AdditionalHoursAmount = 0;
            model.AdditionalHoursNumber = 0;
            // A contract type already chosen on the model wins; otherwise the employee's own
            // contract type is used.
            model.ContratTypeId = model.ContratTypeId.HasValue ? model.ContratTypeId : model.Employee.ContratTypeId;
            #endregion

            #region Setting

            #region BasisSetting

            // Only the first settings row is used, and an empty result throws, which stops the
            // workflow before any amount is computed.
            model.CalculationsBasis = (await AppContext.Current.GetSettingBasissAsync()).FirstOrDefault() ?? throw new OperationCanceledException("Paramètrage: la section base de calcul ne peut pas être vide");

            #endregion

            #region OptionsSettings

            model.SettingsOptions = (await AppContext.Current.GetSettingOptionssAsync()).FirstOrDefault() ?? throw new OperationCanceledException("Paramètrage: la section options ne peut pas être vide");

            #endregion

            #region Home Loan

            // In simulation mode these loan fields are left untouched, so whatever the model
            // already held is used.
            if (!model.IsSimulation)
            {
                model.EmpHomeLoan = (await AppContext.Current.GetEmployeeHomeLoansAsync(model.Employee.Id)).FirstOrDefault();
                model.HomeLoanItem = (await AppContext.Current.GetEmployeeHomeLoanItemsAsync(employeeId: model.Employee.Id, startDate: model.StartDate, endDate: model.EndDate)).FirstOrDefault();
            }

            #endregion

            #region IR Setting

            model.IncomeTaxParams = (await AppContext.Current.GetIncomeTaxParamsAsync(model.Employee.SettingProfileId)).FirstOrDefault() ?? throw new OperationCanceledException("Paramètrage: la section I.R ne peut pas être vide"); ;

            #endregion

            #region BasisHolidayssSetting

            // The whole list is kept here, and only a null result throws; an empty list passes.
            model.SettingBasisHolidays = (await AppContext.Current.GetSettingBasisHolidayssAsync()) ?? throw new OperationCanceledException("Paramètrage: la section jours féries ne peut pas être vide");

            #endregion

            #region C.N.S.S settings

            model.SettingCnss = (await AppContext.Current.GetSettingCnsssAsync(model.Employee.SettingProfileId)).FirstOrDefault() ?? throw new OperationCanceledException("Paramètrage: la section C.N.S.S ne peut pas être vide"); ;

            #endregion

            #region IncomeTaxRateBand Settings

            model.Tranches = (await AppContext.Current.GetSettingIncomeTaxRateBandsAsync(model.Employee.SettingProfileId));

            #endregion

            #region ProRateBands Settings

            model.SettingProRateBands = await AppContext.Current.GetSettingProRateBandsAsync(model.Employee.SettingProfileId);

            #endregion

            #region SettingIndemnityBonus Settings

            model.IndeminityBounusList = await AppContext.Current.GetSettingIndemnityBonussAsync();

            #endregion

            #region Setting Social Organization

            model.SocialOrganizationsList = await AppContext.Current.GetSettingSocialOrganizationsAsync();

            #endregion

            #endregion

            #region Fix Holiday

            // Simulations are forced to no regularization on the options object loaded above.
            if (model.IsSimulation)
                model.SettingsOptions.RegularizationTypeId = MiteNia.Paie.Service.Data.Enum.RegularizationTypeEnum.None;

            #endregion

            #region Seting Value

            // A positive value already on the model is kept; zero or a negative value falls back
            // to the income-tax setting.
            model.CeilingFreshDeduction = model.CeilingFreshDeduction > 0 ? model.CeilingFreshDeduction : model.IncomeTaxParams.CeilingFreshDeduction;

            // For periods starting before a fixed cut-off, the ceiling is replaced by a fixed
            // amount, whatever was set above.
            if (model.StartDate < new DateTime(2023, 1, 1))
                model.CeilingFreshDeduction = 30000;

            // With no positive deduction supplied, the value follows the exercise start date.
            // After the later cut-off it is the yearly setting divided by 12 (600 gives 50), and
            // from the earlier cut-off it is a fixed constant. Otherwise it is 30, which also
            // applies when no exercise is loaded.
            if (model.FamilyAllowanceDeduction <= 0)
                model.FamilyAllowanceDeduction = AppContext.Current?.Exercice?.StartDate > new DateTime(2025, 12, 31) ? model.IncomeTaxParams.FamilyAllowanceDeduction / 12d : 
                AppContext.Current?.Exercice?.StartDate is not null && AppContext.Current.Exercice.StartDate >= new DateTime(2024,12,31)? 41.6666666666666666666666666666666666d : 30;
            
            #endregion

            // Always reports success, because failures surface as exceptions instead.
            return true;
        }
    }
}
