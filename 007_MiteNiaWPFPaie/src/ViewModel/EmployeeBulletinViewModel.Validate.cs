/*
 * Validates an employee payslip. It takes this month's automatic loan repayments, marks the
 * bulletin validated through the service, recomputes and saves the employee's yearly holiday
 * balance, and records a work stop when the bulletin carries an account balance. Errors at any
 * step are logged and not rethrown, so the returned task completes normally even when a step
 * fails, and steps already saved stay saved.
 */
using Microsoft.Win32;
using MiteNia.Common.Log;
using MiteNia.Common.Util;
using MiteNia.Common.WPF;
using MiteNia.Paie.Service;
using MiteNia.Paie.Service.Data;
using MiteNia.Paie.Service.Data.Enum;
using MiteNia.WPF.Paie.Helper;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace MiteNia.WPF.Paie.ViewModel
{
    public partial class EmployeeBulletinViewModel : ViewModelBase
    {
        public async Task Validate()
        {
            try
            {
                // Calculation settings are loaded only when not already held, so repeated
                // validations reuse them.
                if (CalculationsBasis == null)
                    CalculationsBasis = (await AppContext.Current.GetSettingBasissAsync()).FirstOrDefault();

                if (SettingBasisHolidays == null)
                    SettingBasisHolidays = await AppContext.Current.GetSettingBasisHolidayssAsync();

                //Loan Refund
                List<Loan> bulletinLoans = await AppContext.Current.GetLoansAsync(null, employeeId: EmployeeId, notRefunded: true);
                if (bulletinLoans != null && bulletinLoans.Any())
                {
                    foreach (Loan loan in bulletinLoans)
                    {
                        // A loan is repaid here only if it is automatic, not excluded this month,
                        // started on or before the bulletin's end date and still has a balance.
                        if (loan.IsAutomatic && !loan.ExcludeThisMonths && loan.StartDate <= EndDate && loan.Rest > 0)
                        {
                            // The repayment is the monthly amount capped by what remains. With
                            // Rest 300 and Monthly 500 it is 300, which leaves Rest 0 and marks
                            // the loan refunded. With Rest 1200 it is 500, which leaves 700.
                            double amount = loan.Rest >= loan.Monthly.Value ? loan.Monthly.Value : loan.Rest;
                            LoanRefundViewModel loanRefund = new LoanRefundViewModel()
                            {
                                LoanId = loan.Id,
                                Amount = amount,
                                Date = EndDate,
                                Observation = "Bulletin de paie de mois " + AppHelper.GetMonthsName((MonthsEnum)StartDate.Month),
                                BulletinId = Id,
                            };

                            loan.Rest -= loanRefund.Amount;
                            loan.IsRefunded = loan.Rest == 0;

                            // The repayment, linked to this bulletin, is saved before the loan's
                            // reduced balance.
                            await AppContext.Current.SaveLoanRefundAsync(loanRefund.LoanRefund);
                            await AppContext.Current.SaveLoanAsync(loan);
                        }
                    }
                }
                await AppContext.Current.ValidateEmployeeBulletinAsync(Id, true);

                EmployeeExerciceHoliday emplyeeExerciceHoliday = (await AppContext.Current.GetEmployeeExerciceHolidaysAsync(employeeId: EmployeeId)).FirstOrDefault();
                if (emplyeeExerciceHoliday == null)
                {
                    emplyeeExerciceHoliday = new EmployeeExerciceHoliday();
                    emplyeeExerciceHoliday.EmployeeId = EmployeeId;
                }
                // An employee without a holiday record gets a new one, so the calculation and the
                // save below always have a record to work on.
                EmployeeExerciceHolidays = new EmployeeExerciceHolidayViewModel(emplyeeExerciceHoliday);

                List<EmployeeBulletinHoliday> holidays = await AppContext.Current.GetEmployeeBulletinHolidaysAsync(bulletinId: Id);
                HolidayList = new ObservableCollection<EmployeeBulletinHolidayViewModel>(holidays?.ConvertAll(a => new EmployeeBulletinHolidayViewModel(a)) ?? new List<EmployeeBulletinHolidayViewModel>());

                CalculateCurrentTakenHolidays(false);
                await CalculateExerciceHolidays();
                await AppContext.Current.SaveEmployeeExerciceHolidayAsync(EmployeeExerciceHolidays.EmployeeExerciceHoliday);

                //Reset endof works
                List<AccountBalance> accountBalances = await AppContext.Current.GetAccountBalancesAsync(bulletinId: Id);
                // Only the first account balance is used, and its end date becomes the work stop
                // date.
                if (accountBalances != null && accountBalances.Any())
                    await CreateWorkStop(accountBalances.FirstOrDefault().EndDate);
            }
            catch (Exception ex) { Logger.TraceLog(Constant.Project, ex); }
        }
    }
}
