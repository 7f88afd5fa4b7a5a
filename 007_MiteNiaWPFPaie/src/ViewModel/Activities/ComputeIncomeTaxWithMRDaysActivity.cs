/*
 * Computes the income tax for one bulletin by accumulating the year: the employee's earlier
 * bulletins with the same or no contract type are loaded and added to the current one. Ceilings
 * and tranche deductions are prorated by the days worked against a year of days, and the tax
 * already withheld is subtracted. Along the way it sets the professional abatement, the deductible
 * social-organization shares and the housing-loan relief, which lower TaxableNetSalary. It then
 * takes the tax off a_netSalary and records it in an IncomeTax line of VariableList.
 */
using MiteNia.Common.workflow;
using MiteNia.Paie.Service.Data;
using MiteNia.Paie.Service.Data.Enum;
using MiteNia.WPF.Paie.Helper;
using MiteNia.WPF.Paie.ViewModel.Activities;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace MiteNia.WPF.Paie.ViewModel.Activities
{
    internal class ComputeIncomeTaxWithMRDaysActivity : IActivity<EmployeeBulletinViewModel>
    {
        public async Task<bool> ExecuteAsync(EmployeeBulletinViewModel model)
        {
            // For a non-monthly regularization the step only runs in simulation. Otherwise it
            // returns false and changes nothing.
            if (model.SettingsOptions.RegularizationTypeId != RegularizationTypeEnum.Monthly && !model.IsSimulation)
                return false;

            // This is a year of days: DaysPerMonths 26 gives 312, and worked days divided by it
            // give the share of the year.
            double itemsNumber = 12 *  model.CalculationsBasis.DaysPerMonths;

            // Getting previous EmployeeBulletin :
            var bList = (await AppContext.Current.GetEmployeeBulletinsAsync(employeeId: model.EmployeeId))
                ?.Where(a => a.Id != model.Id && a.StartDate < model.StartDate && (a.ContratTypeId == model.ContratTypeId || a.ContratTypeId == null))?.ToList();

            // This overwrites the contribution step's value. Here every proportional IR-taxable
            // bonus is prorated, whatever its base-salary percentage.
            model.a_bounusIdemnityIncludedAmount = model.VariableList
                .Where(a => a.SettingIndemnityBonusEmployee != null && a.SettingIndemnityBonusEmployee.SettingIndemnityBonus.IsIrTaxable)
                .Sum(a => (a.SettingIndemnityBonusEmployee.SettingIndemnityBonus.IsProportion)
                ? (a.SettingIndemnityBonusEmployee.Value * model.NumberOfDays / model.CalculationsBasis.DaysPerMonths) : a.SettingIndemnityBonusEmployee.Value);

            model.TaxableGrossSalary = model.a_taxableGrossSalary + model.a_bounusIdemnityIncludedAmount;

            // Distinct periods among the earlier bulletins plus the current one: periods 1, 1 and
            // 2 give 3. For a daily-paid bulletin with Order above 1, the current period is
            // already counted, so one is taken off.
            var bNumber = bList.GroupBy(a => a.PeriodId).Count() + 1;

            if (model.Employee.PaymentTypeId == PaymentTypeEnum.DAILY && model.EmployeeBulletin.Order > 1)
                bNumber -= 1;

            // Each earlier bulletin contributes its Cnss day count when present, otherwise its own
            // NumberOfDays.
            double workedDays = bList.Sum(a => a.Cnss?.NumberOfDays ?? a.NumberOfDays) + model.Cnss.NumberOfDays;
            double annualTaxableSalary = bList.Sum(a => a.TaxableGrossSalary) + model.TaxableGrossSalary;

            double professionalAbat = model.Employee.ProfessionalAbatementFee;
            
            if (model.StartDate > new DateTime(2022, 12, 30))
            {
                professionalAbat = IRHelper.GetProFeesRate(model.SettingProRateBands, model.Employee.RegimeId, professionalAbat,
                    annualTaxableSalary, workedDays / itemsNumber);
            }

            // A zero rate, whether from the employee or from IRHelper, falls back to 20.
            if (professionalAbat == 0d)
            {
                professionalAbat = 20;
            }
            
            // CeilingFreshDeduction 30000 over 156 of 312 days caps the abatement at 15000.
            // Earlier bulletins' abatements are then subtracted, so this bulletin carries only the
            // difference.
            double monthsCeilingFreshDeduction = workedDays * model.CeilingFreshDeduction / itemsNumber;
            double annualProfessionalAbatementFee = annualTaxableSalary * AppHelper.Percent(professionalAbat);
            annualProfessionalAbatementFee = annualProfessionalAbatementFee > monthsCeilingFreshDeduction ? monthsCeilingFreshDeduction : annualProfessionalAbatementFee;

            model.ProfessionalAbatementFee = annualProfessionalAbatementFee - bList.Sum(a => a.ProfessionalAbatementFee);
            model.ProfessionalAbatementFee = Math.Round(model.ProfessionalAbatementFee, 2);

            // a_netSalary was built from the gross without IR-taxable bonuses, so they are added
            // here.
            model.TaxableNetSalary = model.a_netSalary - model.ProfessionalAbatementFee;
            model.TaxableNetSalary += model.a_bounusIdemnityIncludedAmount;

            // Reset before summing. Each deductible share is capped at Limit percent of the
            // current taxable net, and a null Limit caps it at zero.
            model.a_txableDeductableSocialOrganization = 0F;
            var organizations = model.VariableList.Where(a => a.SettingSocialOrganizationEmployee != null);
            foreach (VariableViewModel item in organizations)
            {
                if (item.SettingSocialOrganizationEmployee.SettingSocialOrganization.IsDeductTaxable)
                {
                    double limit = model.TaxableNetSalary * AppHelper.Percent(item.SettingSocialOrganizationEmployee.SettingSocialOrganization.Limit ?? 0);
                    model.a_txableDeductableSocialOrganization += (item.SalaryShare > limit) ? limit : item.SalaryShare;
                }
            }
            model.TaxableNetSalary -= model.a_txableDeductableSocialOrganization;
            model.EmployeeBulletin.SocialOrganization += model.a_txableDeductableSocialOrganization;

            // Relief applies only outside simulation and when both the loan item and the employee
            // loan exist. It is stored in a HomeLoan line, and an existing line is reused.
            if (model.HomeLoanItem != null && model.EmpHomeLoan != null && !model.IsSimulation)
            {
                var loanVariable = model.VariableList.FirstOrDefault(a => a.HomeLoan != null);
                double compareValue = (model.EmpHomeLoan.TypeId == HomeLoanEnum.Economic) ? model.HomeLoanItem.Principal + model.HomeLoanItem.Benefit : model.HomeLoanItem.Benefit;
                // Housing-loan relief is the lower of 10 percent of taxable net and the loan
                // amount; principal counts only for an economic home loan.
                model.HomeLoan = (0.1 * model.TaxableNetSalary) < compareValue ? (0.1 * model.TaxableNetSalary) : compareValue;
                model.TaxableNetSalary -= model.HomeLoan;
                model.SocialOrganization += model.HomeLoan;
                if (loanVariable != null)
                {
                    loanVariable.SalaryShare = model.HomeLoan;
                }
                else
                    model.VariableList.Add(new VariableViewModel(homeLoan: model.HomeLoan));
            }

            double annualTaxableNetSalay = bList.Sum(a => a.TaxableNetSalary) + model.TaxableNetSalary;
            // Annual taxable net 48000 over 156 of 312 days becomes 96000, so the tranche matches
            // a full-year pace.
            double annualSalaryTranche = itemsNumber * annualTaxableNetSalay / workedDays;

            var tranche = IRHelper.GetIcomeTaxTranche(model.Tranches, annualSalaryTranche);
            model.IncomeTax = 0;

            // Without a matching tranche, or for an exempt contract, net salary and
            // TotalDeductions are left untouched.
            if (tranche != null && !AppHelper.IsIncomeTaxeExempt(model.ContratTypeId))
            {
                // The annual tax is reduced by the days-prorated tranche deduction, then by the
                // family deduction for at most 6 dependants per counted period, then by tax
                // already withheld. It is rounded, and a negative result becomes 0.
                double IncomeTax = annualTaxableNetSalay * AppHelper.Percent(tranche.Rate) - ((tranche.DeductAmount * workedDays) / itemsNumber);
                IncomeTax -= ((model.Employee.DeductionsNumber <= 6) ? model.Employee.DeductionsNumber : 6) * bNumber * model.FamilyAllowanceDeduction;
                IncomeTax -= bList.Sum(a => a.IncomeTax);
                IncomeTax = Math.Round(IncomeTax, 2);
                model.EmployeeBulletin.IncomeTax = IncomeTax >= 0 ? IncomeTax : 0;

                model.TotalDeductions = model.TotalWageShare + model.EmployeeBulletin.IncomeTax;
                model.a_netSalary -= model.EmployeeBulletin.IncomeTax;
                model.a_netSalary = Math.Round(model.a_netSalary, 2);
            }

            // The IncomeTax line is updated or added, even when the tax is zero.
            VariableViewModel IcomeTaxVariable = model.VariableList
                .FirstOrDefault(a => a.IncomeTax != null);

            if (IcomeTaxVariable != null)
                IcomeTaxVariable.IncomeTax = model.EmployeeBulletin.IncomeTax;
            else
                model.VariableList.Add(new VariableViewModel(incomeTax: model.EmployeeBulletin.IncomeTax));

            return true;
        }
    }
}
