/*
 * Computes income tax under monthly regularisation, or in any simulation, by treating the slip as
 * part of a running year. It loads the employee's earlier slips for the same contract type, or
 * with none, and sums their taxable gross, abatements, taxable net and tax with this slip's
 * values. bNumber, the count of slips since the first one, scales the ceiling, the bracket
 * deduction and the family allowances. The cumulative net, annualised by itemsNumber over bNumber,
 * selects the bracket. This slip is charged the cumulative tax minus the tax already on earlier
 * slips.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MiteNia.Common.workflow;
using MiteNia.WPF.Paie.Helper;
using MiteNia.Paie.Service.Data.Enum;

namespace MiteNia.WPF.Paie.ViewModel.Activities
{
    internal class ComputeIncomeTaxWithMRActivity : IActivity<EmployeeBulletinViewModel>
    {
        public async Task<bool> ExecuteAsync(EmployeeBulletinViewModel model)
        {
            // Unlike the annual variant, this holds the full annual ceiling; it is prorated by
            // bNumber over itemsNumber further down.
            var monthsCeilingFreshDeduction = model.IncomeTaxParams.CeilingFreshDeduction;

            // The step returns false without touching the slip unless the regularisation type is
            // Monthly; a simulation always runs it.
            if (model.SettingsOptions.RegularizationTypeId != RegularizationTypeEnum.Monthly && !model.IsSimulation)
            {
                return false;
            }

            var itemsNumber = 12;
            // Fortnightly employees get two slips a month, so the year holds 24 items instead of 12.
            itemsNumber = model.Employee.PaymentTypeId == PaymentTypeEnum.FORTNIGHT ? itemsNumber * 2 : itemsNumber;

            // Earlier slips exclude this slip's own Id and keep only those that start before it.
            // The ?. leaves bList null when the service returns null.
            var bList = await AppContext.Current.GetEmployeeBulletinsAsync(employeeId: model.EmployeeId);
            bList = bList
                ?.ToList()
                .Where(a => a.Id != model.Id
                            && a.StartDate < model.StartDate 
                            && (a.ContratTypeId == model.ContratTypeId || a.ContratTypeId == null))
                .ToList();

            model.a_bounusIdemnityIncludedAmount = model.VariableList
                .Where(a => a.SettingIndemnityBonusEmployee != null &&  a.SettingIndemnityBonusEmployee.SettingIndemnityBonus.IsIrTaxable)
                .Sum(a => a.SettingIndemnityBonusEmployee.SettingIndemnityBonus.IsProportion ? a.SettingIndemnityBonusEmployee.Value * model.NumberOfDays / model.CalculationsBasis.DaysPerMonths : a.SettingIndemnityBonusEmployee.Value);
            model.TaxableGrossSalary = model.a_taxableGrossSalary + model.a_bounusIdemnityIncludedAmount;

            // firstMonth is the month of the earliest earlier slip, or this slip's month when
            // there are none. Monthly bNumber counts months inclusively: a March start and a June
            // slip give minus 2 and bNumber 4.
            var firstMonth = bList?.OrderBy(a => a.StartDate).FirstOrDefault()?.Period.Months;
            var minus = (int)(firstMonth ?? model.Period.Months) - 1;
            var bNumber = (int)model.Period.Months - minus;
            // For fortnightly pay, bNumber counts half-month slips: June as the second slip after a
            // March start gives (4-1)*2+2 = 8.
            bNumber = model.Employee.PaymentTypeId == PaymentTypeEnum.FORTNIGHT ? (bNumber - 1) * 2 + model.EmployeeBulletin.Order.GetValueOrDefault() : bNumber;

            var annualTaxableSalary = bList.Sum(a => a.TaxableGrossSalary) + model.TaxableGrossSalary;
            // The ceiling to date is bNumber/itemsNumber of the annual one, so 4 of 12 slips allow
            // a third.
            monthsCeilingFreshDeduction = bNumber * monthsCeilingFreshDeduction / itemsNumber;

            // The employee's abatement rate is used directly here, with no band lookup and no
            // fallback to 20 as in the annual variant.
            var annualProfessionalAbatementFee = annualTaxableSalary * model.Employee.ProfessionalAbatementFee.Percent();
            annualProfessionalAbatementFee = annualProfessionalAbatementFee > monthsCeilingFreshDeduction ? monthsCeilingFreshDeduction : annualProfessionalAbatementFee;

            // This slip's abatement is the cumulative capped abatement minus the abatements
            // already recorded on earlier slips.
            model.ProfessionalAbatementFee = annualProfessionalAbatementFee - bList.Sum(a => a.ProfessionalAbatementFee);
            model.ProfessionalAbatementFee = Math.Round(model.ProfessionalAbatementFee, 2);
            
            model.TaxableNetSalary = model.a_netSalary - model.ProfessionalAbatementFee;
            model.TaxableNetSalary += model.a_bounusIdemnityIncludedAmount;

            // Same taxable-deductible rules as the annual variant, applied to this slip's taxable
            // net only.
            model.a_txableDeductableSocialOrganization = 0;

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
            model.EmployeeBulletin.SocialOrganization += model.a_txableDeductableSocialOrganization;

            #region Home loan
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

            // The cumulative net is annualised for the bracket lookup: 4 slips totalling 400,000
            // with 12 items give 1,200,000.
            var annualTaxableNetSalay = bList.Sum(a => a.TaxableNetSalary) + model.TaxableNetSalary;
            var annualSalaryTranche = itemsNumber * annualTaxableNetSalay / bNumber;

            var tranche = IRHelper.GetIcomeTaxTranche(model.Tranches, annualSalaryTranche);
            model.IncomeTax = 0;

            #region Tax on Net Salary

            if (tranche != null && !AppHelper.IsIncomeTaxeExempt(model.ContratTypeId))
            {
                // The cumulative tax to date applies the rate to the cumulative net. It subtracts
                // bNumber/itemsNumber of the annual DeductAmount, and family allowances for at
                // most 6 dependants times bNumber.
                var IncomeTax = annualTaxableNetSalay * tranche.Rate.Percent() - tranche.DeductAmount * bNumber / itemsNumber;
                IncomeTax -= (model.Employee.DeductionsNumber <= 6  ? model.Employee.DeductionsNumber : 6) * bNumber * model.FamilyAllowanceDeduction;
                // Tax already withheld on earlier slips is removed, so this slip carries only the
                // increment, clamped at zero.
                IncomeTax -= bList.Sum(a => a.IncomeTax);
                IncomeTax = Math.Round(IncomeTax, 2);
                model.EmployeeBulletin.IncomeTax = IncomeTax >= 0 ? IncomeTax : 0;

                // TotalDeductions is updated only inside this branch, so it is left unchanged when
                // no bracket applies.
                model.TotalDeductions = model.TotalWageShare + model.EmployeeBulletin.IncomeTax;
                model.a_netSalary -= model.EmployeeBulletin.IncomeTax;
                model.a_netSalary = Math.Round(model.a_netSalary, 2);
            }

            #endregion

            // The tax is mirrored into the first IncomeTax variable, or a new variable is added.
            VariableViewModel IcomeTaxVariable = model.VariableList.FirstOrDefault(a => a.IncomeTax.HasValue);

            if (IcomeTaxVariable != null)
            {
                IcomeTaxVariable.IncomeTax = model.EmployeeBulletin.IncomeTax;
            }
            else
            {
                model.VariableList.Add(new VariableViewModel(incomeTax: model.EmployeeBulletin.IncomeTax));
            }


            return true;
        }
    }
}
