/*
 * Zeroes the employee's acquired and taken leave counters, then fetches the employee's leave
 * balances and manual payslips and filters both lists. A flag shared across calls keeps a second
 * call from running while one is in progress.
 */
using MiteNia.Common.Log;
using MiteNia.Common.Util;
using MiteNia.Common.WPF;
using MiteNia.Paie.Service.Data;
using MiteNia.Paie.Service.Data.Enum;
using MiteNia.WPF.Paie.Helper;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Xaml;

namespace MiteNia.WPF.Paie.ViewModel
{
    public partial class EmployeeBulletinViewModel
    {
        private async Task LoadExerciceHoliday()
        {
            // A call made while the flag is set returns at once; the flag is cleared only at the
            // method's end.
            if (exerciceCalculating) return;
            else exerciceCalculating = true;

            // The view model is created only when absent, so an existing one is kept and only has
            // its counters reset.
            EmployeeExerciceHolidays = EmployeeExerciceHolidays ?? new EmployeeExerciceHolidayViewModel();
            EmployeeExerciceHolidays.Acquired = 0;
            EmployeeExerciceHolidays.Taken = 0;

            // On ramene les dernier soldes
            var s = (await AppContext.Current.GetEmployeeBulletinHolidaysAsync(EmployeeId));
            // Balances with both Acquired and Taken at 0 are left out.
            s = s.Where(a => a.Acquired > 0 || a.Taken > 0).ToList();


            // Holidays viewmodels
            var vm_holidays = s?.ConvertAll(a => new EmployeeBulletinHolidayViewModel(a));

            // Logique des congés
            var manFrom = await AppContext.Current.GetEmployeeBulletinsAsync(employeeId: EmployeeId, isManual: true);
            // Only daily payslips paying exactly 31 days are dropped; all others stay.
            manFrom = manFrom?.Where(a => !(a.IsDaily && a.NumberOfDaysPaid == 31)).ToList();


            exerciceCalculating = false;
        }
    }
}
