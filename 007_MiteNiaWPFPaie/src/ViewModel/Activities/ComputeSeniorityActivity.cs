/*
 * Adds automatic seniority pay to the slip's taxable gross and keeps a seniority variable in step
 * with it. The amount is applied only when settings enable automatic seniority, the entry date is
 * known and AppHelper.IsIntern returns true. It is a rate from IRHelper, based on entry date and
 * slip end date, applied to taxable gross plus the seniority bonus base. Otherwise any existing
 * seniority variable is removed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MiteNia.Common.workflow;
using MiteNia.WPF.Paie.Helper;

namespace MiteNia.WPF.Paie.ViewModel.Activities
{
    class ComputeSeniorityActivity : IActivity<EmployeeBulletinViewModel>
    {
        public Task<bool> ExecuteAsync(EmployeeBulletinViewModel model)
        {
            var seniorityVariable = model.VariableList.FirstOrDefault(a => a.Seniority.HasValue);

            if (model.SettingsOptions != null && model.SettingsOptions.SeniorityAuto && model.Employee.EntryDate.HasValue && AppHelper.IsIntern(model.Employee))
            {
                // A missing seniority bonus base counts as 0.
                var amount = model.a_taxableGrossSalary + (model.a_seniority_bounusIdemnityIncludedAmount.GetValueOrDefault());
                model.SeniorityAmount = (amount * IRHelper.GetEmployeeSeniorityRate(model.Employee.EntryDate.Value, model.EndDate)).Percent();
                model.SeniorityAmount = Math.Round(model.SeniorityAmount, 2);
                // Any step that reads a_taxableGrossSalary after this one sees the seniority
                // included.
                model.a_taxableGrossSalary += model.SeniorityAmount;

                // The first seniority variable is updated; if there is none, a new one is added.
                if (seniorityVariable != null)
                {
                    seniorityVariable.SalaryShare = model.SeniorityAmount;
                }
                else
                {
                    model.VariableList.Add(new VariableViewModel(seniority: model.SeniorityAmount));
                }
            }
            else
            {
                if (seniorityVariable != null)
                {
                    model.VariableList.Remove(seniorityVariable);
                }
            }
            return Task.FromResult(true);
        }
    }
}
