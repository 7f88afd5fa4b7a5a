/*
 * Loads a payslip's employee, CNSS data, loan refunds, holidays and summary, and validates the
 * payslip. Validation saves it and, when the payslip and the employee's last work stop meet the
 * conditions, creates a work stop.
 */
using MiteNia.Common.Threads;
using MiteNia.Paie.Service.Call;
using MiteNia.Paie.Service.EndPoint;
using MiteNia.Paie.Service.Filter;
using MiteNia.Paie.Service.Data;
using MiteNia.Paie.Service.Data.Enum;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace MiteNia.WPF.Paie.ViewModel
{
    /// <summary>
    /// The older copies of LoadDataAsync, LoadLoans and Validate that stood in
    /// EmployeeBulletinViewModel.ConstructorsAndCalculation.cs. The kept copies are in .LoadDataAsync, .LoadHolidaysAndLoans and
    /// .Validate; these call a service API that exists nowhere (GetEmployeeAsync,
    /// GetBulletinCnssAsync with a PeriodFilter, GetEmployeeLoanRefundsAsync, SaveEmployeeBulletinResult,
    /// GetLastEmployeeWorkStopingAsync, GetSettingsAsync).
    /// </summary>
    public partial class EmployeeBulletinViewModel
    {
        private async Task LoadDataAsync()
        {
            AppContext c = AppContext.Current;
            // Period is the filter's upper bound (LessThanOrEqualTo), with IsAllDescendant off.
            PeriodFilter PBQ1 = new PeriodFilter
            {
                LessThanOrEqualTo = true,
                IsAllDescendant = false,
                Value = Period
            };
            // The employee is fetched only when not already set, and Cnss likewise on the next
            // line, so a repeated load reuses both.
            if (Employee == null)
                Employee = await c.GetEmployeeAsync(EmployeeId);

            Cnss = Cnss ?? await c.GetBulletinCnssAsync(EmployeeId, null, null, PBQ1);
            // LoadLoans is async void and not awaited, so loans may still be loading when this
            // method completes.
            LoadLoans();
            // Holidays and the summary load concurrently; the method completes once both have.
            await Task.WhenAll(
               InitHolidays(),
               LoadBulletinSummary()
            );

        }

        private async void LoadLoans()
        {
            AppContext c = AppContext.Current;
            IsWaiting = true;
            var r = await c.GetEmployeeLoanRefundsAsync(null, isExecute: true, employeeId: EmployeeId, bulletinId: Id);
            // A null result becomes an empty collection, so LoanList is not null after a completed
            // call.
            LoanList = new ObservableCollection<LoanRefundViewModel>(r?.ConvertAll(d => new LoanRefundViewModel(d)) ?? new List<LoanRefundViewModel>());

            base.RaisePropertyChanged("LoanList");
            IsWaiting = false;
        }

        public async Task Validate()
        {
            AppContext c = AppContext.Current;
            // The flag is set before the save, so the saved payslip carries it.
            EmployeeBulletin.IsValidated = true;
            SaveEmployeeBulletinResult result = await c.SaveEmployeeBulletinAsync(EmployeeBulletin);
            if (result.Result == ResultEnum.CALL_SUCCEED)
            {

                EmployeeWorkStoping dgm = await c.GetLastEmployeeWorkStopingAsync(employeeId: EmployeeId);

                // Requires a positive net salary and either no last work stop, a situation-2 stop
                // starting after EndDate, or a situation-1 stop declared between StartDate and
                // EndDate. Example: net salary 1200 with no stop on record passes.
                if (
                   EmployeeBulletin.NetSalary > 0 && (dgm == null || (
                   (dgm.SituationId == 2 && dgm.StartDate.Value > EndDate) ||
                   (dgm.SituationId == 1 && dgm.DeclarationDate.Value >= StartDate && dgm.DeclarationDate.Value <= EndDate))))
                {
                    var s = await AppContext.Current.GetSettingsAsync();
                    if (s != null)
                    {
                        var EmployeeExit = s.Exits?.Where(o => o.Code == "StopIntermittenetWorkContract")?.FirstOrDefault();
                        // A stop is created only when the settings hold an exit with this code and
                        // the contract is not permanent; it uses the payslip's DateEnd.
                        if (EmployeeExit != null && Employee.ContratTypeId != EmployeeContratTypeEnum.Permanent)
                        {
                            await CreateWorkStop(EmployeeBulletin.DateEnd.Value);
                        }
                    }
                }
            }

        }
    }
}
