/*
 * Loads everything the employee bulletin screen shows, in one async pass between StartLoading and
 * EndLoading. It reads the calculation basis and holiday settings, then takes the employee or
 * bulletin handed over through AppContext.Items. It then fills navigation, account balance,
 * exercise periods and variables, plus loans, additional hours and holidays when
 * AppHelper.IsIntern accepts the employee. Variables are then sorted, taken holidays computed and
 * the summary loaded. Any exception is logged, shown as an alert and ends the loading state.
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
    public partial class EmployeeBulletinViewModel : ViewModelBase
    {
        private async Task LoadDataAsync()
        {
            try
            {
                StartLoading();

                #region Load basis
                // Load Calculation basis
                CalculationsBasis =  CalculationsBasis ?? (await AppContext.Current.GetSettingBasissAsync()).FirstOrDefault();

                SettingBasisHolidays = (await AppContext.Current.GetSettingBasisHolidayssAsync()); // load the setting basis for the parameters                
                #endregion Load Basis
                _userRight = AppContext.Current.GetUserRight();

                // Load Employee Bulletin
                if (AppContext.Items.Existe("SelectedEmployeeForBulletin"))
                {
                    Employee = AppContext.Items.Get<Employee>("SelectedEmployeeForBulletin");
                    // The hand-off key is removed once read, so a later load does not pick up the
                    // same employee again.
                    AppContext.Items.Remove("SelectedEmployeeForBulletin");

                    // Dernière bulletin saisi
                    var bulletin = await AppContext.Current.GetEmployeeBulletinsAsync(employeeId: Employee.Id);
                    // Takes the bulletin with the latest StartDate; for example, between bulletins
                    // starting in January and March, the March one is kept, and with none an empty
                    // bulletin is created.
                    EmployeeBulletin = bulletin.OrderByDescending(a => a.StartDate).FirstOrDefault() ?? new EmployeeBulletin();
                    AppContext.Items.Remove("SelectedEmployeeForBulletin");
                }
                else if (AppContext.Items.Existe("SelectedEmployeeBulletin"))
                {
                    EmployeeBulletin = AppContext.Items.Get<EmployeeBulletin>("SelectedEmployeeBulletin") ?? new EmployeeBulletin();
                    AppContext.Items.Remove("SelectedEmployeeBulletin");
                    // Writes the backing field directly and needs CalculationsBasis from above to
                    // be non-null; otherwise the exception falls into the catch block.
                    _employeebulletin.NumberOfHoursPerDay = CalculationsBasis.HoursPerDay;
                }

                RaisePropertyChanged("IsDaily", true);

                // Can modified
                CanEdit = !EmployeeBulletin.IsValidated;
                Navigation = await AppContext.Current.GetEmployeeBulletinNavigation(EmployeeBulletin.Id);

                // Load employee for that bulletin
                if (Employee == null || Employee.Id == Guid.Empty)
                {
                    // Resolves the employee from the bulletin's EmployeeId when no employee was
                    // handed over or its Id is empty.
                    var employees = await AppContext.Current.GetEmployeesAsync(null, null, EmployeeBulletin.EmployeeId);
                    Employee = employees.FirstOrDefault();
                }

                // Load employee account balance
                var accountBalances = await AppContext.Current.GetAccountBalancesAsync(Id);
                var accountBalance = accountBalances.FirstOrDefault();
                // With no balance returned, AccountBalance keeps its previous value.
                if (accountBalance != null)
                    AccountBalance = new AccountBalanceViewModel(accountBalance) { Employee = new EmployeeViewModel(Employee) };

                // Load Companey exrecie periode
                if (!PeriodsList.Any())
                {
                    // Periods are fetched only while the list is still empty, so repeated loads
                    // reuse it.
                    var periods = await AppContext.Current.GetCompanyExercicePeriodsAsync();
                    PeriodsList = periods?.ConvertAll(a => new CompanyExercicePeriodViewModel(a));

                    // The default period is the one whose Months value equals today's month
                    // number, e.g. 5 in May; with no match PeriodId stays Guid.Empty.
                    if (PeriodId == Guid.Empty)
                        PeriodId = periods?.FirstOrDefault(a => (int)a.Months == DateTime.Today.Month)?.Id ?? Guid.Empty;
                }

                // Load Variabmes
                await LoadVariablesAsync();

                // Additional for intern
                if (AppHelper.IsIntern(Employee))
                {
                    LoanList = new ObservableCollection<LoanRefundViewModel>();
                    LoanTypesList = AppHelper.GetLoansTypes();
                    AdditionalHoursTypeList = await AppContext.Current.GetAdditionalHoursTypesAsync();
                    HolidayTypesList = AppHelper.GetHolidayTypes();
                    RaisonsList = AppHelper.HolidaysRaisonsList();
                    await LoadAdditionalsHours();
                    await ReloadAddtionalHours();

                    // When IsAsyncHandler is set, holidays load without being awaited so the rest
                    // of the screen fills first; otherwise loading waits for them.
                    if (IsAsyncHandler) LoadHolidays(); else await LoadHolidays();
                }
                LoadLoans();
                lock (VariableList)
                {
                    // Replaces the list with a sorted copy, highest SalaryShare first; the lock is
                    // taken on the list object being replaced.
                    VariableList = VariableList.OrderByDescending(a => a.SalaryShare).ToList();
                }

                // Run it in async to display ExerciceHoliday info first
                CalculateCurrentTakenHolidays(false);

                // The summary is loaded last, after variables, loans and holidays, and only then
                // does loading end.
                await LoadBulletinSummary();
                EndLoading();
            }
            catch (Exception ex)
            {
                // Any failure is logged and shown to the user, and the loading state is ended.
                Logger.TraceLog(Constant.Project, ex);
                Utility.AlerteError(ex.Message, false);
                EndLoading();
            }
        }
    }
}
