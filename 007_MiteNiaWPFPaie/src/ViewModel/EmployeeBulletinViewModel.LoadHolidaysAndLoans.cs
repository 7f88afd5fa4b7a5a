/*
 * Loads a payroll bulletin's holiday entries and loan repayments into bindable collections,
 * recalculating taken holidays and telling the view to refresh derived totals. LoadHolidays wraps
 * each stored holiday in a view model and hooks change events so edits update the figures. It then
 * fetches settings and the employee's yearly holiday record. LoadLoans follows one of two paths:
 * before validation it proposes automatic repayments from unrefunded loans, and after validation
 * it rebuilds the list from the refunds stored for this bulletin. Both methods log any exception
 * and do not rethrow it.
 */
namespace MiteNia.WPF.Paie.ViewModel
{

    #region using directives

    using Common.WPF;
    using MiteNia.Paie.Service.Data;
    using AppContext = MiteNia.WPF.Paie.AppContext;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows;

    #endregion using directives

    public partial class EmployeeBulletinViewModel : ViewModelBase
    {
        public async Task LoadHolidays()
        {
            try
            {
                List<EmployeeBulletinHoliday> employeeHolidays = await AppContext.Current.GetEmployeeBulletinHolidaysAsync(null, Id);
                // A null result gives an empty collection, so HolidayList is not null after this
                // point.
                HolidayList = employeeHolidays != null
                    ? new ObservableCollection<EmployeeBulletinHolidayViewModel>(employeeHolidays.ConvertAll(a => new EmployeeBulletinHolidayViewModel(a)))
                    : new ObservableCollection<EmployeeBulletinHolidayViewModel>();
                // Adding or removing a holiday recalculates taken holidays and marks the bulletin
                // as changed.
                HolidayList.CollectionChanged += delegate
                {
                    CalculateCurrentTakenHolidays();
                    HasChanged = true;
                };
                // Each loaded holiday gets the bulletin's start and end dates as display bounds,
                // and a change to any of its properties recalculates taken holidays.
                HolidayList?.ToList().ForEach(a =>
                {
                    a.DisplayDateStart = StartDate;
                    a.DisplayDateEnd = EndDate;
                    a.PropertyChanged += delegate { CalculateCurrentTakenHolidays(); };
                });
                RaisePropertyChanged(nameof(TakenCurrentMonths));

                // Options and basis are fetched only when not already set, and the first record
                // returned is used.
                SettingsOptions = SettingsOptions ?? (await AppContext.Current.GetSettingOptionssAsync())?.FirstOrDefault();
                CalculationsBasis = CalculationsBasis ?? (await AppContext.Current.GetSettingBasissAsync())?.FirstOrDefault();

                var holidaysSettings = await AppContext.Current.GetSettingBasisHolidayssAsync();
                SettingBasisHolidays = holidaysSettings;

                // Initial holidays are generated only when the options ask for it and the bulletin
                // is not yet validated.
                if (SettingsOptions != null && SettingsOptions.InitHolidays && !IsValidated) InitHolidays();

                var employeeHolidaysExercices = await AppContext.Current.GetEmployeeExerciceHolidaysAsync(EmployeeId);
                EmployeeExerciceHoliday employeeHolidaysExercice = employeeHolidaysExercices?.FirstOrDefault();
                // With no stored exercise record, an empty one is wrapped so
                // EmployeeExerciceHolidays is never null.
                EmployeeExerciceHolidays = new EmployeeExerciceHolidayViewModel(employeeHolidaysExercice ?? new EmployeeExerciceHoliday());
                RaisePropertyChanged(nameof(EmployeeExerciceHolidays));
                RaisePropertyChanged(nameof(HolidaysBalance));

                CalculateCurrentTakenHolidays();
            }
            catch (Exception ex)
            {
                Common.Log.Logger.TraceLog(Constant.Project, ex);
            }
        }

        public async void LoadLoans()
        {
            try
            {
                // Cleared first so that repeated calls do not duplicate rows.
                LoanRefundList.Clear();

                // For an unvalidated bulletin, refunds are proposed and Advance is rebuilt from
                // zero.
                if (!IsValidated)
                {
                    Advance = 0;
                    List<Loan> loans = await AppContext.Current.GetLoansAsync(employeeId: EmployeeId, notRefunded: true);

                    if (loans != null && loans.Count > 0)
                    {
                        foreach (Loan loan in loans)
                        {
                            // A loan is deducted only if it is automatic, not excluded this month,
                            // and started on or before the bulletin's end date.
                            if (loan.IsAutomatic && !loan.ExcludeThisMonths && loan.StartDate <= EndDate)
                            {
                                // The amount is the monthly instalment capped by the remaining
                                // balance. For example, a monthly amount of 200 with 150 remaining
                                // gives 150. A null Monthly fails the comparison, so Rest is used.
                                LoanRefundList.Add(new LoanRefundViewModel { Loan = loan, Amount = loan.Monthly <= loan.Rest ? loan.Monthly.Value : loan.Rest, Date = EndDate });

                                Advance += loan.Monthly <= loan.Rest ? loan.Monthly.Value : loan.Rest;

                                RaisePropertyChanged(nameof(LoanAmount));
                                RaisePropertyChanged(nameof(DeductedAmount));
                                RaisePropertyChanged(nameof(RestAmount));
                            }
                        }
                    }
                }
                else
                {
                    // For a validated bulletin, stored refunds are replayed and each loan is
                    // looked up by its id. If the lookup returns nothing, Loan stays null.
                    List<LoanRefund> loanRefunds = await AppContext.Current.GetLoanRefundsAsync(null, Id);

                    if (loanRefunds != null && loanRefunds.Any())
                    {
                        foreach (var loanRefund in loanRefunds)
                        {
                            List<Loan> loans = await AppContext.Current.GetLoansAsync(id: loanRefund.LoanId);
                            Loan loan = loans?.FirstOrDefault();

                            LoanRefundList.Add(new LoanRefundViewModel { Loan = loan, Amount = loanRefund.Amount, Date = loanRefund.Date });

                            RaisePropertyChanged(nameof(LoanAmount));
                            RaisePropertyChanged(nameof(DeductedAmount));
                            RaisePropertyChanged(nameof(RestAmount));
                        }
                    }   
                }
            }
            catch (Exception ex)
            {
                Common.Log.Logger.TraceLog(Constant.Project, ex);
            }
        }
    }
}
