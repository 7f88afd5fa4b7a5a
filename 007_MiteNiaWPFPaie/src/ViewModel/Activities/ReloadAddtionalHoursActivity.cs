/*
 * Rebuilds the overtime lines of model.VariableList from model.AdditionalHoursList and totals them
 * into model.AdditionalHoursAmount. For each overtime type it either updates the existing line's
 * hour count or adds a new line priced with an hourly rate derived from the fixed salary. The
 * method runs synchronously and returns an already completed task.
 */
using MiteNia.Common.workflow;
using MiteNia.Paie.Service.Data;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace MiteNia.WPF.Paie.ViewModel.Activities
{
    class ReloadAddtionalHoursActivity : MiteNia.Common.workflow.IActivity<MiteNia.WPF.Paie.ViewModel.EmployeeBulletinViewModel>
    {
        ///<inheritdoc/>
        public Task<bool> ExecuteAsync(EmployeeBulletinViewModel model)
        {
            // Example: 260000 over 26 days of 8 hours is 1250 per hour, rounded to two decimals.
            var HourlyAmount = Math.Round((model.FixSalary / (model.CalculationsBasis.DaysPerMonths * model.CalculationsBasis.HoursPerDay)), 2);
            foreach (var type in model.AdditionalHoursTypeList)
            {
                var item = model.VariableList?.FirstOrDefault(a => a.AdditionalHours != null && a.AdditionalHours.TypeId == type.Id);
                if (item != null)
                {
                    // For an overtime line the SalaryShare setter takes the hour count; the getter
                    // gives the amount.
                    item.SalaryShare = model.AdditionalHoursList.Where(a => a.TypeId == type.Id).Sum(a => a.Number);
                }
                else
                {
                    // A type with no line yet gets one whose hour count is the sum for that type,
                    // even when that sum is 0.
                    model.VariableList.Add(new VariableViewModel(new AdditionalHours()
                    {
                        Type = type,
                        TypeId = type.Id,
                        Number = model.AdditionalHoursList.Where(a => a.TypeId == type.Id).Sum(a => a.Number)
                    }, HourlyAmount));
                }
            }
            // Sums the amount getter of every overtime line, including lines whose type is not in
            // AdditionalHoursTypeList.
            model.AdditionalHoursAmount = Math.Round(model.VariableList.Where(v => v.AdditionalHours != null).Sum(v => v.SalaryShare), 2);
            Task<bool> t = Task.FromResult(true);
            return t;
        }
    }
}
