/*
 * Updates the SalaryShare of each indemnity/bonus variable whose definition is a percentage of
 * BaseSalary, and always returns true.
 */
using System.Linq;
using System.Threading.Tasks;
using MiteNia.Common.workflow;
using MiteNia.WPF.Paie.Helper;

namespace MiteNia.WPF.Paie.ViewModel.Activities
{
    internal class ComputeIndemnityBonusActivity : IActivity<EmployeeBulletinViewModel>
    {
        public Task<bool> ExecuteAsync(EmployeeBulletinViewModel model)
        {
            var variables = model.VariableList.Where(a => a.SettingIndemnityBonusEmployee != null);

            if (variables != null && variables.Any())
            {
                foreach (var item in variables)
                {
                    // The bonus definition is matched by IndemnityBonusId. Only definitions with
                    // PercentageBaseSalary above 0 change anything, so fixed-amount bonuses keep
                    // their current SalaryShare.
                    var indem = model.IndeminityBounusList.FirstOrDefault(a => a.Id == item.SettingIndemnityBonusEmployee.IndemnityBonusId);

                    if (indem.PercentageBaseSalary > 0)
                    {
                        var amount = model.BaseSalary * indem.PercentageBaseSalary.Percent();
                        // The share is assigned only when the computed amount differs from the
                        // stored one.
                        if (amount != item.SalaryShare)
                        {
                            item.SalaryShare = amount;
                        }
                    }
                }
            }
            return Task.FromResult(true);
        }
    }
}
