/*
 * Computes the social contributions for one pay bulletin held in an EmployeeBulletinViewModel. It
 * first resets the net salary and every contribution field, then adds contributory bonuses to the
 * taxable gross and caps that base at a monthly ceiling. Salary-side and employer-side rates from
 * model.SettingCnss are applied to that base, and the AMO rates are taken on the uncapped base.
 * Salary shares are subtracted from a_netSalary and added to TotalWageShare and
 * SocialOrganization, and employer shares go to TotalEmployerContribution. Finally the two results
 * are written into a Cnss line and an Amo line of VariableList, and each line is created when it
 * is missing.
 */
using MiteNia.Common.workflow;
using MiteNia.Paie.Service.Data;
using MiteNia.Paie.Service.Data.Enum;
using MiteNia.WPF.Paie.Helper;
using MiteNia.WPF.Paie.ViewModel.Activities;
using System.Linq;
using System.Threading.Tasks;

namespace MiteNia.WPF.Paie.ViewModel.Activities
{
    internal class CnssComputeActivity : IActivity<EmployeeBulletinViewModel>
    {
        public Task<bool> ExecuteAsync(EmployeeBulletinViewModel model)
        {
            //reset to previous value
            model.a_netSalary = model.a_taxableGrossSalary;
            model.EmployeeBulletin.Cnss.ShortTermSalaryBenefit = 0;
            model.EmployeeBulletin.Cnss.LongTermSalaryBenefit = 0;
            model.EmployeeBulletin.Cnss.JobLostSalaryTax = 0;
            model.EmployeeBulletin.Cnss.ShortTermEmployeeBenefit = 0;
            model.EmployeeBulletin.Cnss.LongTermEmployeeBenefit = 0;
            model.EmployeeBulletin.Cnss.JobLostEmployerTax = 0;
            model.EmployeeBulletin.Cnss.FamilyAllowances = 0;
            model.EmployeeBulletin.Cnss.ProfessionalTraining = 0;
            model.EmployeeBulletin.Cnss.AmoEmployer = 0;
            model.EmployeeBulletin.Cnss.AmoSolidarity = 0;
            model.EmployeeBulletin.Cnss.AmoWage = 0;

            // Only CNSS-taxable bonuses count. A proportional bonus with no base-salary percentage
            // is prorated by days: Value 600, NumberOfDays 15 and DaysPerMonths 30 give 300. Every
            // other bonus counts in full.
            model.a_bounusIdemnityIncludedAmount = model.VariableList
                .Where(a => a.SettingIndemnityBonusEmployee != null && a.SettingIndemnityBonusEmployee.SettingIndemnityBonus.IsCnssTaxable)
                .Sum(a => (a.SettingIndemnityBonusEmployee.SettingIndemnityBonus.IsProportion && a.SettingIndemnityBonusEmployee.SettingIndemnityBonus.PercentageBaseSalary == 0)
                ? (a.SettingIndemnityBonusEmployee.Value * model.NumberOfDays / model.CalculationsBasis.DaysPerMonths) : a.SettingIndemnityBonusEmployee.Value);

            // AnnualCeiling 72000 gives 6000 a month, which is halved to 3000 for daily-paid
            // employees.
            double ceiling = model.SettingCnss.AnnualCeiling / 12;
            ceiling = (model.Employee.PaymentTypeId == PaymentTypeEnum.DAILY) ? ceiling / 2 : ceiling;

            double salaryWithoutCeiling = model.a_taxableGrossSalary + model.a_bounusIdemnityIncludedAmount;

            model.EmployeeBulletin.Cnss.SalaryWithOutCeiling = salaryWithoutCeiling;
            // A base of 7000 against a ceiling of 6000 stores 6000. The short-term, long-term and
            // job-loss rates use this capped value, while family allowances, training and AMO use
            // SalaryWithOutCeiling.
            model.EmployeeBulletin.Cnss.Ceiling = (salaryWithoutCeiling <= ceiling) ? salaryWithoutCeiling : ceiling;

            // When settings are missing or the contract is exempt, every rate is skipped, but the
            // Cnss and Amo lines below are still written with the zeroed amounts.
            if (model.SettingCnss != null && !AppHelper.IsCNSSExempt(model.ContratTypeId))
            {
                model.EmployeeBulletin.Cnss.ShortTermSalaryBenefit = model.EmployeeBulletin.Cnss.Ceiling * AppHelper.Percent(model.SettingCnss.ShortTermSalaryBenefit);
                model.EmployeeBulletin.Cnss.LongTermSalaryBenefit = model.EmployeeBulletin.Cnss.Ceiling * AppHelper.Percent(model.SettingCnss.LongTermSalaryBenefit);
                model.EmployeeBulletin.Cnss.JobLostSalaryTax = model.EmployeeBulletin.Cnss.Ceiling * AppHelper.Percent(model.SettingCnss.JobLostSalaryTax);
                // An employer-part exemption zeroes only the employer fields, and the salary part
                // is still deducted from net.
                if (!AppHelper.IsEmployerCnssPartExempt(model.ContratTypeId))
                {
                    model.EmployeeBulletin.Cnss.ShortTermEmployeeBenefit = model.EmployeeBulletin.Cnss.Ceiling * AppHelper.Percent(model.SettingCnss.ShortTermEmployeeBenefit);
                    model.EmployeeBulletin.Cnss.LongTermEmployeeBenefit = model.EmployeeBulletin.Cnss.Ceiling * AppHelper.Percent(model.SettingCnss.LongTermEmployeeBenefit);
                    model.EmployeeBulletin.Cnss.JobLostEmployerTax = model.EmployeeBulletin.Cnss.Ceiling * AppHelper.Percent(model.SettingCnss.JobLostEmployerTax);
                    model.EmployeeBulletin.Cnss.FamilyAllowances = model.EmployeeBulletin.Cnss.SalaryWithOutCeiling * AppHelper.Percent(model.SettingCnss.FamilyAllowances);
                    model.EmployeeBulletin.Cnss.ProfessionalTraining = model.EmployeeBulletin.Cnss.SalaryWithOutCeiling * AppHelper.Percent(model.SettingCnss.ProfessionalTraining);
                }

                // The same WageShare value raises the wage total, lowers net salary and adds to
                // SocialOrganization. At this point the AMO fields are still zero from the reset.
                model.TotalWageShare += CalculationHelper.WageShare(model.EmployeeBulletin.Cnss);
                model.TotalEmployerContribution += CalculationHelper.EmployerContribution(model.EmployeeBulletin.Cnss);

                model.a_netSalary -= CalculationHelper.WageShare(model.EmployeeBulletin.Cnss);
                model.EmployeeBulletin.SocialOrganization += CalculationHelper.WageShare(model.EmployeeBulletin.Cnss);

                // AMO is added to the totals and net separately from WageShare. When HasAmo is
                // false, AmoWage, AmoEmployer and AmoSolidarity stay zero.
                if (model.SettingCnss.HasAmo)
                {
                    model.EmployeeBulletin.Cnss.AmoWage = model.EmployeeBulletin.Cnss.SalaryWithOutCeiling * AppHelper.Percent(model.SettingCnss.AmoWage);
                    if (!AppHelper.IsEmployerAmoPartExempt(model.ContratTypeId))
                    {
                        model.EmployeeBulletin.Cnss.AmoEmployer = model.EmployeeBulletin.Cnss.SalaryWithOutCeiling * AppHelper.Percent(model.SettingCnss.AmoEmployer);
                        model.EmployeeBulletin.Cnss.AmoSolidarity = model.EmployeeBulletin.Cnss.SalaryWithOutCeiling * AppHelper.Percent(model.SettingCnss.AmoSolidarity);
                    }

                    model.TotalWageShare += model.EmployeeBulletin.Cnss.AmoWage;
                    model.TotalEmployerContribution += model.EmployeeBulletin.Cnss.AmoEmployer + model.EmployeeBulletin.Cnss.AmoSolidarity;

                    model.a_netSalary -= model.EmployeeBulletin.Cnss.AmoWage;
                    model.EmployeeBulletin.SocialOrganization += model.EmployeeBulletin.Cnss.AmoWage;
                }
            }

            // The first variable carrying Cnss is updated in place, so recomputing does not add a
            // second line.
            VariableViewModel variable = model.VariableList
            .FirstOrDefault(a => a.Cnss != null);

            if (variable != null)
            {
                variable.SalaryShare = CalculationHelper.WageShare(model.EmployeeBulletin.Cnss);
                variable.EmployerContribution = CalculationHelper.EmployerContribution(model.EmployeeBulletin.Cnss);
            }
            else
                model.VariableList.Add(new VariableViewModel(cnss: CalculationHelper.WageShare(model.EmployeeBulletin.Cnss),
                                                                        cnssEmployerContribution: CalculationHelper.EmployerContribution(model.EmployeeBulletin.Cnss)));

            // The Amo line is found or created the same way, even when all amounts are zero. The
            // four leading nulls fill positional parameters before the named ones.
            VariableViewModel variable2 = model.VariableList
                    .FirstOrDefault(a => a.Amo != null);

            if (variable2 != null)
            {
                variable2.SalaryShare = model.EmployeeBulletin.Cnss.AmoWage;
                variable2.EmployerContribution = model.EmployeeBulletin.Cnss.AmoEmployer + model.EmployeeBulletin.Cnss.AmoSolidarity;
            }
            else
                model.VariableList.Add(new VariableViewModel(null, null, null, null, amo: model.EmployeeBulletin.Cnss.AmoWage, amoEmployerContribution: model.EmployeeBulletin.Cnss.AmoEmployer + model.EmployeeBulletin.Cnss.AmoSolidarity));

            // It always completes synchronously with true.
            return Task.FromResult(true);
        }
    }
}
