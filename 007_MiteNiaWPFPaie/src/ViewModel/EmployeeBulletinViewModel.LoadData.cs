/*
 * Reloads a pay bulletin's data and reverses records tied to it. It validates the bulletin, loads
 * its holiday lines, then recomputes and saves the employee's exercise holiday record using the
 * basis settings. Each loan refund on the bulletin is then added back to its loan, and the first
 * work stoppage linked to the bulletin is deleted.
 */
using System;
using MiteNia.Common.WPF;
using MiteNia.Paie.Service.Data;
using Xceed.Wpf.Toolkit;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows;

namespace MiteNia.WPF.Paie.ViewModel
{

    public partial class EmployeeBulletinViewModel : ViewModelBase
    {
        public async Task LoadData()
        {
            await AppContext.Current.ValidateEmployeeBulletinAsync(Id, false);
            // A null service result becomes an empty list, so HolidayList is never null.
            this.HolidayList = new ObservableCollection<EmployeeBulletinHolidayViewModel>((await AppContext.Current.GetEmployeeBulletinHolidaysAsync(bulletinId: Id))?.ConvertAll(a => new EmployeeBulletinHolidayViewModel(a)) ?? new List<EmployeeBulletinHolidayViewModel>());
            // An employee without a record gets a new one keyed by EmployeeId, which is saved
            // below.
            var employeeExerciceHoliday = (await AppContext.Current.GetEmployeeExerciceHolidaysAsync(employeeId: EmployeeId))?.FirstOrDefault() ?? new EmployeeExerciceHoliday() { EmployeeId = EmployeeId };
            this.EmployeeExerciceHolidays = new EmployeeExerciceHolidayViewModel(employeeExerciceHoliday);
            if (employeeExerciceHoliday != null)
            {
                // These settings are fetched only while unset, and both calculations below rely on
                // them.
                this.CalculationsBasis = this.CalculationsBasis ?? (await AppContext.Current.GetSettingBasissAsync())?.FirstOrDefault();
                this.SettingBasisHolidays = this.SettingBasisHolidays ?? (await AppContext.Current.GetSettingBasisHolidayssAsync())?.ToList();
                this.CalculateCurrentTakenHolidays(false);
                await this.CalculateExerciceHolidays();
                await AppContext.Current.SaveEmployeeExerciceHolidayAsync(employeeExerciceHoliday);
            }
                

            var loanRefunds = await AppContext.Current.GetLoanRefundsAsync(bulletinId: Id);
            if (loanRefunds != null && loanRefunds.Any())
            {
                foreach (var loanRefund in loanRefunds)
                {
                    // Mise a jour du reste dû
                    var loan = (await AppContext.Current.GetLoansAsync(id: loanRefund.LoanId))?.FirstOrDefault();
                    // Adding the refund back raises the balance: Rest 300 with a 100 refund
                    // becomes 400, so IsRefunded is false; only a Rest of exactly 0 counts as
                    // refunded.
                    loan.Rest += loanRefund.Amount;
                    loan.IsRefunded = (loan.Rest == 0);
                    await AppContext.Current.DeleteLoanRefundAsync(loanRefund.Id);
                    await AppContext.Current.SaveLoanAsync(loan);
                }
            }

            // Only the first work stoppage found for this bulletin is deleted.
            var employeeWorkStoping = (await AppContext.Current.GetEmployeeWorkStopingsAsync(bulletinId: Id))?.FirstOrDefault();
            if (employeeWorkStoping != null)
                await AppContext.Current.DeleteEmployeeWorkStopingAsync(employeeWorkStoping.Id);
        }
    }
}
