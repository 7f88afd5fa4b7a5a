/*
 * When automatic overtime is enabled, totals the overtime hours and the rounded salary shares of
 * the overtime lines, then adds the amount to a_taxableGrossSalary. Because that value is added to
 * rather than replaced, a later step reading the taxable gross sees the overtime only if this step
 * runs first.
 */
using MiteNia.Common.workflow;
using MiteNia.WPF.Paie.ViewModel.Activities;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace MiteNia.WPF.Paie.ViewModel.Activities
{
    internal class ComputeAdditionalHoursActivity : IActivity<EmployeeBulletinViewModel>
    {
        public Task<bool> ExecuteAsync(EmployeeBulletinViewModel model)
        {
            if (model.SettingsOptions != null && model.SettingsOptions.HoursSupAuto)
            {
                model.AdditionalHoursNumber = model.AdditionalHoursList.Sum(a => a.Number);
                model.AdditionalHoursAmount = Math.Round(model.VariableList.Where(v => v.AdditionalHours != null).Sum(v => v.SalaryShare), 2);
                model.a_taxableGrossSalary += model.AdditionalHoursAmount;
            }
            return Task.FromResult(true);
        }
    }
}
