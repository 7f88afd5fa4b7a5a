/*
 * Computes one pay slip's income tax under annual regularisation, or in any simulation, and writes
 * the results into the shared EmployeeBulletinViewModel. Taxable bonuses are added to taxable
 * gross. Taxable net is then built from a_netSalary by taking off a capped professional abatement,
 * taxable social-organisation deductions and any home-loan relief. A bracket is chosen from that
 * net annualised, and the tax is the bracket rate minus a per-slip share of the bracket deduction
 * and of family allowances, floored at zero and taken from a_netSalary. The step reads values such
 * as a_taxableGrossSalary, a_netSalary and TotalWageShare that it does not set itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MiteNia.Common.workflow;
using System.Threading.Tasks;
using MiteNia.WPF.Paie.Helper;
using MiteNia.Paie.Service.Data.Enum;

namespace MiteNia.WPF.Paie.ViewModel.Activities
{
    internal class ComputeIncomeTaxActivity : IActivity<EmployeeBulletinViewModel>
    {
        public async Task<bool> ExecuteAsync(EmployeeBulletinViewModel model)
        {
            // The step returns false unless the regularisation type is Annual; a simulation
            // always runs it.
            if (model.SettingsOptions.RegularizationTypeId != RegularizationTypeEnum.Annual && !model.IsSimulation)
            {
                return false;
            }

            // Only IR-taxable bonuses count. A proportional bonus is prorated by days worked over
            // the calculation basis's days per month, so 300 for 15 of 30 days gives 150. Other
            // bonuses count in full.
            model.a_bounusIdemnityIncludedAmount = model.VariableList
                .Where(a => a.SettingIndemnityBonusEmployee != null && a.SettingIndemnityBonusEmployee.SettingIndemnityBonus.IsIrTaxable)
                .Sum(a => a.SettingIndemnityBonusEmployee.SettingIndemnityBonus.IsProportion ? a.SettingIndemnityBonusEmployee.Value * model.NumberOfDays / model.CalculationsBasis.DaysPerMonths : a.SettingIndemnityBonusEmployee.Value);

            model.TaxableGrossSalary = model.a_taxableGrossSalary + model.a_bounusIdemnityIncludedAmount;

            // The abatement rate starts from the employee record. After the cutoff date in the
            // condition it is replaced by a rate looked up from the pro-rate bands. Whichever
            // value remains, a result of 0 falls back to 20.
            var professionalAbat = model.Employee.ProfessionalAbatementFee;

            if (model.StartDate > new DateTime(2022, 12, 30))
            {
                professionalAbat = IRHelper.GetProFeesRate(model.SettingProRateBands, model.Employee.RegimeId, professionalAbat, model.TaxableGrossSalary, 1 / 12.0);
            }

            if (professionalAbat == 0)
            {
                professionalAbat = 20;
            }

            var monthsCeilingFreshDeduction = model.IncomeTaxParams.CeilingFreshDeduction / 12.0;
            // The monthly ceiling is halved for fortnightly employees because each of them has two
            // slips a month.
            monthsCeilingFreshDeduction = model.Employee.PaymentTypeId == PaymentTypeEnum.FORTNIGHT ? monthsCeilingFreshDeduction / 2 : monthsCeilingFreshDeduction;

            // The abatement is taxable gross times professionalAbat.Percent(), unless that exceeds
            // the monthly ceiling, in which case the ceiling is used. It is rounded to two
            // decimals before it is subtracted below.
            model.ProfessionalAbatementFee = (model.TaxableGrossSalary * professionalAbat.Percent()) <= monthsCeilingFreshDeduction ? model.TaxableGrossSalary * professionalAbat.Percent() : monthsCeilingFreshDeduction;
            model.ProfessionalAbatementFee = Math.Round(model.ProfessionalAbatementFee, 2);
            
            // Taxable net starts from a_netSalary as earlier steps left it. The abatement is
            // subtracted and the taxable bonuses are added back.
            model.TaxableNetSalary = model.a_netSalary - model.ProfessionalAbatementFee;
            model.TaxableNetSalary += model.a_bounusIdemnityIncludedAmount;

            // The total is reset before summing, so running the step again does not double it.
            // Each deductible organisation adds its SalaryShare, capped at its Limit percent of
            // the taxable net computed so far. A missing Limit counts as 0.
            model.a_txableDeductableSocialOrganization = 0.0;

            var organizations = model.VariableList.Where(a => a.SettingSocialOrganizationEmployee != null);
            foreach (var item in organizations)
            {
                if (item.SettingSocialOrganizationEmployee.SettingSocialOrganization.IsDeductTaxable)
                {
                    var limit = model.TaxableNetSalary * item.SettingSocialOrganizationEmployee.SettingSocialOrganization.Limit.GetValueOrDefault().Percent();
                    model.a_txableDeductableSocialOrganization += item.SalaryShare > limit ? limit : item.SalaryShare;
                }
            }
            model.TaxableNetSalary -= model.a_txableDeductableSocialOrganization;
            // The deducted amount is also added to the bulletin's SocialOrganization total.
            model.EmployeeBulletin.SocialOrganization += model.a_txableDeductableSocialOrganization;

            #region Home loan
            // Relief is skipped in simulations. The first variable that has a HomeLoan value
            // receives the relief as its SalaryShare; if there is none, a new variable is added.
            if (model.HomeLoanItem != null && model.EmpHomeLoan != null && !model.IsSimulation)
            {
                VariableViewModel loanVariable = model.VariableList.FirstOrDefault(a => a.HomeLoan.HasValue);
                var compareValue = model.EmpHomeLoan.TypeId == HomeLoanEnum.Economic ? model.HomeLoanItem.Principal + model.HomeLoanItem.Benefit : model.HomeLoanItem.Benefit;
                // Home-loan relief is the smaller of 10% of taxable net salary and the loan
                // amount; an economic home loan compares against principal plus benefit, otherwise
                // benefit alone.
                model.HomeLoan = 0.1 * model.TaxableNetSalary < compareValue ? 0.1 * model.TaxableNetSalary : compareValue;
                model.TaxableNetSalary -= model.HomeLoan;
                model.SocialOrganization += model.HomeLoan;

                if (loanVariable != null)
                {
                    loanVariable.SalaryShare = model.HomeLoan;
                }
                else
                {
                    model.VariableList.Add(new VariableViewModel(homeLoan: model.HomeLoan));
                }
            }
            #endregion

            // The slip's taxable net is annualised to choose the bracket: x12, or x24 for fortnightly
            // employees.
            var netSalaryTranche = 12 * model.TaxableNetSalary;
            netSalaryTranche = model.Employee.PaymentTypeId == PaymentTypeEnum.FORTNIGHT ? netSalaryTranche * 2 : netSalaryTranche;

            // model.IncomeTax is reset to 0. When no bracket matches or the contract type is
            // exempt, EmployeeBulletin.IncomeTax keeps whatever value it already had.
            var tranche = IRHelper.GetIcomeTaxTranche(model.Tranches, netSalaryTranche);
            model.IncomeTax = 0;

            #region Tax on Net Salary

            if (tranche != null && !AppHelper.IsIncomeTaxeExempt(model.ContratTypeId))
            {
                int numberOfItems = 12;
                numberOfItems = model.Employee.PaymentTypeId == PaymentTypeEnum.FORTNIGHT ?  numberOfItems * 2 : numberOfItems;

                // The bracket's DeductAmount is an annual figure spread over 12 or 24 slips, so
                // 120,000 over 12 slips removes 10,000. FamilyAllowanceDeduction is then
                // subtracted once per dependant, counting at most 6.
                var IncomeTax = model.TaxableNetSalary * tranche.Rate.Percent() - tranche.DeductAmount / numberOfItems;
                IncomeTax -= (model.Employee.DeductionsNumber <= 6 ? model.Employee.DeductionsNumber : 6) *  model.FamilyAllowanceDeduction;
                IncomeTax = Math.Round(IncomeTax, 2);
                
                model.EmployeeBulletin.IncomeTax = IncomeTax >= 0 ? IncomeTax : 0.0;

                // In December, outside a simulation, Regulation is awaited after the slip's tax is
                // set and before that tax is taken from the net salary.
                if (model.Period != null && model.Period.Months == MonthsEnum.December && !model.IsSimulation)
                {
                    await model.Regulation();
                }

                model.a_netSalary -= model.EmployeeBulletin.IncomeTax;
                model.a_netSalary = Math.Round(model.a_netSalary, 2);
            }

            #endregion

            // This runs whether or not the tax branch executed. It adds the bulletin's current tax
            // to TotalWageShare.
            model.TotalDeductions = model.TotalWageShare + model.EmployeeBulletin.IncomeTax;

            // The tax is mirrored into the first variable that has an IncomeTax value. If there is
            // none, a new variable is added.
            VariableViewModel icomeTaxVariable = model.VariableList.FirstOrDefault(a => a.IncomeTax.HasValue);

            if (icomeTaxVariable != null)
            {
                icomeTaxVariable.IncomeTax = model.EmployeeBulletin.IncomeTax;
            }
            else
            {
                model.VariableList.Add(new VariableViewModel(incomeTax: model.EmployeeBulletin.IncomeTax));
            }

            return true;
        }
    }
}
