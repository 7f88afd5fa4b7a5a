/*
 * Computes the employee share and the employer contribution for each social-organisation variable
 * on the slip. Both are added to TotalWageShare and TotalEmployerContribution, which this step
 * increments with += and never resets. Interim and subcontractor contracts skip the step entirely.
 * The contribution base is the taxable gross plus the SalaryShare of every IR-taxable bonus
 * variable.
 */
using System.Linq;
using System.Threading.Tasks;
using MiteNia.Common.workflow;
using MiteNia.WPF.Paie.Helper;
using MiteNia.Paie.Service.Data.Enum;

namespace MiteNia.WPF.Paie.ViewModel.Activities
{
    internal class ComputeSocialOrganizationsActivity : IActivity<EmployeeBulletinViewModel>
    {
        public Task<bool> ExecuteAsync(EmployeeBulletinViewModel model)
        {
            if (model.Employee.ContratTypeId == EmployeeContratTypeEnum.Interim ||
                model.Employee.ContratTypeId == EmployeeContratTypeEnum.Subcontractor)
            {
                return Task.FromResult(true);
            }

            model.a_txableDeductableSocialOrganization = 0;

            var organizations = model.VariableList.Where(a => a.SettingSocialOrganizationEmployee != null);

            if (organizations != null)
            { 
                // The bonus part uses each variable's stored SalaryShare, such as values set by
                // ComputeIndemnityBonusActivity.
                var base2 = model.VariableList.Where(a => a.SettingIndemnityBonusEmployee?.SettingIndemnityBonus?.IsIrTaxable == true).Sum(a => a.SalaryShare);
                var Base = model.a_taxableGrossSalary + base2;

                foreach (var item in organizations)
                {
                    // Settings are refreshed from SocialOrganizationsList by id. The current
                    // settings are kept when no match is found.
                    item.SettingSocialOrganizationEmployee.SettingSocialOrganization =
                        model.SocialOrganizationsList.FirstOrDefault(a => a.Id == item.SettingSocialOrganizationEmployee.SocialOrganizationId)
                        ?? item.SettingSocialOrganizationEmployee.SettingSocialOrganization;
                    // A deactivated organisation is set to zero on both sides and contributes
                    // nothing to the totals.
                    if (!item.IsActivated)
                    { 
                        item.SalaryShare = item.EmployerContribution =  0;
                        continue;
                    }

                    var p = item.SettingSocialOrganizationEmployee.SettingSocialOrganization;
                    // A fixed amount takes precedence over a percentage of Base, and this is
                    // decided separately for the wage share and the employer contribution.
                    if (p.WageShare > 0 || p.WageShareAmount > 0 || p.EmployerContribution > 0 ||
                        p.EmployerContributionAmount > 0)
                    {
                        item.SalaryShare = p.WageShareAmount > 0 ? p.WageShareAmount : Base * p.WageShare.Percent();
                        item.EmployerContribution = p.EmployerContributionAmount > 0
                            ? p.EmployerContributionAmount
                            : Base * p.EmployerContribution.Percent();

                        model.TotalWageShare += item.SalaryShare;
                        model.TotalEmployerContribution += item.EmployerContribution;
                    }
                    else
                    {
                        // With no configured rate or amount, manually entered values are kept, and
                        // only positive ones are added to the totals.
                        if (item.SalaryShare > 0)
                        {
                            model.TotalWageShare += item.SalaryShare;
                        }

                        if (item.EmployerContribution > 0)
                        {
                            model.TotalEmployerContribution += item.EmployerContribution;
                        }
                    }
                }
            }
            return Task.FromResult(true);
        }
    }
}
