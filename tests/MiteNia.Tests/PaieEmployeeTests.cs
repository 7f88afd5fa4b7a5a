/*
 * Exercises the employee side of the payroll service against the shared database. Each test works
 * in a fresh company folder from PaieFolder.CreateAsync, with its own year, so rows from other
 * tests don't interfere. Every call goes through Ok, which fails the test on an unsuccessful
 * ServiceMessage and otherwise returns its list, so each step's result feeds the next. The tests
 * cover numbering, search, navigation and deletion; the import's match-by-number rules; refusal of
 * stale saves; leave balances, work stoppages and the leave dialog; loans with refunds and home
 * loans with items; and per-year receipts, savings and stock options.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MiteNia.Paie.Service.Data;
using MiteNia.Paie.Service.Data.Enum;
using Xunit;
using static MiteNia.Tests.PaieFolder;

namespace MiteNia.Tests
{
    /// <summary>Employees, their import, leave, work stoppages, loans, home loans and yearly records.</summary>
    [Collection("Paie")]
    public class PaieEmployeeTests
    {
        private readonly PaieDatabase _db;

        public PaieEmployeeTests(PaieDatabase db)
        {
            _db = db;
        }

        [Fact]
        public async Task Employees_are_numbered_searched_tagged_navigated_changed_and_deleted()
        {
            var s = _db.Service;
            var company = await PaieFolder.CreateAsync(s, 2030);
            // Ok returns the saved list. Single takes the one tag, whose Id is then attached to
            // the first employee.
            var tag = Ok(await s.SaveEmployeeTagAsync(new EmployeeTag { Name = "Atelier" })).Single();
            var first = new Employee { CompanyId = company.Id, FirstName = "Salma", LastName = "Idrissi", BaseSalary = 6000, Tags = new[] { tag.Id } };
            var second = new Employee { CompanyId = company.Id, FirstName = "Omar", LastName = "Bennani", BaseSalary = 4000 };
            Ok(await s.SaveEmployeeAsync(first));
            Ok(await s.SaveEmployeeAsync(second));
            // Saving with a blank Number gives each employee the next EMP- number in save order,
            // starting at 0001 in a new company. The number is written back onto the object that
            // was passed in.
            Assert.Equal(new[] { "EMP-0001", "EMP-0002" }, new[] { first.Number, second.Number });

            // The search text covers the first name and part of the last name. With details: true,
            // the result carries BaseSalary and the tag Ids checked below.
            var found = Ok(await s.GetEmployeesAsync("Salma Idr", company.Id, details: true)).Single();
            Assert.Equal(first.Id, found.Id);
            Assert.Equal(6000, found.BaseSalary);
            Assert.Equal(new[] { tag.Id }, found.Tags);

            // Navigation around the second of two employees: Previous and First are the first
            // employee, Last is the employee itself, and Next is Guid.Empty because nothing
            // follows.
            var nav = Ok(await s.GetEmployeeNavigation(second.Id)).Single();
            Assert.Equal(first.Id, nav.Previous);
            Assert.Equal(first.Id, nav.First);
            Assert.Equal(second.Id, nav.Last);
            Assert.Equal(Guid.Empty, nav.Next);

            // Saving the searched copy updates the same row. Passing first.Id as the third
            // argument narrows the listing to that one employee.
            found.BaseSalary = 6500;
            Ok(await s.SaveEmployeeAsync(found));
            Assert.Equal(6500, Ok(await s.GetEmployeesAsync(null, company.Id, first.Id)).Single().BaseSalary);

            Ok(await s.DeleteEmployeeAsync(second.Id));
            // Once the second employee is deleted, the company lists only the first.
            Assert.Equal(new[] { first.Id }, Ok(await s.GetEmployeesAsync(null, company.Id)).Select(e => e.Id));
        }

        [Fact]
        public async Task An_import_creates_new_employees_updates_those_known_by_number_and_keeps_their_holiday_balance()
        {
            var s = _db.Service;
            var company = await PaieFolder.CreateAsync(s, 2031);
            // Passing true asks for the current fiscal year, and a new folder has exactly one.
            var year = Ok(await s.GetCompanyExercicesAsync(company.Id, true)).Single();
            var known = new Employee { CompanyId = company.Id, FirstName = "Nadia", LastName = "Alaoui", BaseSalary = 3000 };
            Ok(await s.SaveEmployeeAsync(known));
            // The list is saved against the year Id, which is where ImportHolidaysBalance ends up;
            // the last assertion checks this.
            Ok(await s.SaveEmployeeListAsync(new List<Employee>
            {
                new Employee { CompanyId = company.Id, Number = known.Number, FirstName = "Nadia", LastName = "Alaoui", BaseSalary = 3500 },
                new Employee { CompanyId = company.Id, FirstName = "Karim", LastName = "Tazi", BaseSalary = 5000, ImportHolidaysBalance = 4.5 },
                new Employee { CompanyId = company.Id, Number = "M-77", FirstName = "Leila", LastName = "Fassi", BaseSalary = 7000 },
                // a number held by nobody, though contained in M-77, is a new employee
                new Employee { CompanyId = company.Id, Number = "M-7", FirstName = "Youssef", LastName = "Amrani", BaseSalary = 4000 },
                // M-77 in other letters, as the database compares numbers, updates it
                new Employee { CompanyId = company.Id, Number = "m-77", FirstName = "Leila", LastName = "Fassi", BaseSalary = 7200 }
            }, year.Id));
            // Five rows give four employees. The first row matches known.Number and updates it;
            // the blank row gets EMP-0002; M-7 is new even though it is contained in M-77; and
            // m-77 updates the M-77 employee, whose stored Number becomes m-77.
            var all = Ok(await s.GetEmployeesAsync(null, company.Id));
            // Ordinal ordering puts upper-case letters before lower-case ones, which fixes the
            // expected order whatever the database collation.
            Assert.Equal(new[] { "EMP-0001", "EMP-0002", "M-7", "m-77" }, all.Select(e => e.Number).OrderBy(n => n, StringComparer.Ordinal));
            Assert.Equal(3500, all.Single(e => e.Id == known.Id).BaseSalary);
            // The later m-77 row wins, so that employee carries 7200.
            Assert.Equal(7200, all.Single(e => e.FirstName == "Leila").BaseSalary);

            // a number typed in other letters is taken: the next blank-numbered employee passes it
            Ok(await s.SaveEmployeeAsync(new Employee { CompanyId = company.Id, Number = "emp-0003", FirstName = "Sara", LastName = "Idrissi", BaseSalary = 3000 }));
            // emp-0003 is now taken, compared as the database compares numbers, so the next
            // blank-numbered employee skips it.
            var next = new Employee { CompanyId = company.Id, FirstName = "Omar", LastName = "Bennani", BaseSalary = 3000 };
            Ok(await s.SaveEmployeeAsync(next));
            // The counter passes 0003 and gives EMP-0004.
            Assert.Equal("EMP-0004", next.Number);
            var karim = all.Single(e => e.FirstName == "Karim");
            // The 4.5 imported days show up as that employee's LastYearHave for the year.
            Assert.Equal(4.5, Ok(await s.GetEmployeeExerciceHolidaysAsync(year.Id, karim.Id)).Single().LastYearHave);
        }

        [Fact]
        public async Task A_change_made_from_a_stale_copy_is_refused()
        {
            var s = _db.Service;
            var company = await PaieFolder.CreateAsync(s, 2032);
            var employee = new Employee { CompanyId = company.Id, FirstName = "Hind", LastName = "Rami" };
            Ok(await s.SaveEmployeeAsync(employee));
            // stale is read after the first save and so carries the version stored at that moment.
            var stale = Ok(await s.GetEmployeesAsync(null, company.Id, employee.Id)).Single();
            // Saving the original object again moves the stored version on, which leaves stale
            // behind.
            Ok(await s.SaveEmployeeAsync(employee));
            stale.LastName = "Other";
            // The refusal comes back as an unsuccessful message with the text Invalid_Etag_Value,
            // not as an exception.
            var refused = await s.SaveEmployeeAsync(stale);
            Assert.False(refused.IsOperationSuccess);
            Assert.Equal("Invalid_Etag_Value", refused.ErrorMessage);
        }
        [Fact]
        public async Task Leave_entitlement_days_taken_and_work_stoppages_of_an_employee()
        {
            var s = _db.Service;
            var company = await PaieFolder.CreateAsync(s, 2033);
            var year = Ok(await s.GetCompanyExercicesAsync(company.Id, true)).Single();
            var employee = new Employee { CompanyId = company.Id, FirstName = "Youssef", LastName = "Amrani", SituationId = EmployeeSituationEnum.WORKING };
            Ok(await s.SaveEmployeeAsync(employee));

            // The entitlement starts with 3 days carried over and 18 acquired; Taken is set
            // further down.
            var entitlement = new EmployeeExerciceHoliday { ExerciceId = year.Id, EmployeeId = employee.Id, LastYearHave = 3, Acquired = 18 };
            Ok(await s.SaveEmployeeExerciceHolidayAsync(entitlement));
            Ok(await s.SaveEmployeeHolidayAsync(new EmployeeHoliday { EmployeeId = employee.Id, ExerciceId = year.Id, StartDate = new DateTime(2033, 7, 1), EndDate = new DateTime(2033, 7, 10), RaisonId = HolidayRaisonEnum.Leave, TypeId = HolidayTypeEnum.WholeDay }));
            Ok(await s.SaveEmployeeHolidayAsync(new EmployeeHoliday { EmployeeId = employee.Id, ExerciceId = year.Id, StartDate = new DateTime(2033, 8, 3), EndDate = new DateTime(2033, 8, 3), RaisonId = HolidayRaisonEnum.Malady, TypeId = HolidayTypeEnum.Morning }));
            // Taken is set by hand and the entitlement saved again. Saving the two holidays above
            // is not relied on to change it.
            entitlement.Taken = 8;
            Ok(await s.SaveEmployeeExerciceHolidayAsync(entitlement));

            var balance = Ok(await s.GetEmployeeExerciceHolidaysAsync(year.Id, employee.Id)).Single();
            // 3 + 18 − 8 = 13, and the balance row comes back with its Employee loaded.
            Assert.Equal(13, balance.LastYearHave + balance.Acquired - balance.Taken);
            Assert.Equal(employee.Id, balance.Employee.Id);
            Assert.Equal(2, Ok(await s.GetEmployeeHolidaysAsync(year.Id, employee.Id)).Count);
            // The third argument filters by reason, so only the whole-day leave comes back.
            var leave = Ok(await s.GetEmployeeHolidaysAsync(year.Id, employee.Id, (int)HolidayRaisonEnum.Leave)).Single();
            Assert.Equal(new DateTime(2033, 7, 10), leave.EndDate);
            Ok(await s.DeleteEmployeeHolidayAsync(leave.Id));
            Assert.Single(Ok(await s.GetEmployeeHolidaysAsync(year.Id, employee.Id)));
            // the leave dialog opened on the sick leave, as the holidays list's Edit opens it, keeps its reason
            MiteNia.WPF.Paie.AppContext.Current.Company = company;
            MiteNia.WPF.Paie.AppContext.Current.User = new User { IsAdmin = true };
            MiteNia.WPF.Paie.AppContext.Items["SelectedHoliday"] = Ok(await s.GetEmployeeHolidaysAsync(year.Id, employee.Id)).Single();
            var dialog = new MiteNia.WPF.Paie.ViewModel.EmployeeHolidayViewModel();
            dialog.Initialize(null);
            // The dialog opened on the sick leave keeps Malady as its RaisonId.
            Assert.Equal((int)HolidayRaisonEnum.Malady, dialog.RaisonId);

            // The employee started as WORKING. Saving a stoppage with SituationId DISEASE moves
            // the employee to that situation, as the next line checks.
            var stop = new EmployeeWorkStoping { EmployeeId = employee.Id, StartDate = new DateTime(2033, 9, 1), ExpectedDate = new DateTime(2033, 9, 30), SituationId = (int)EmployeeSituationEnum.DISEASE };
            Ok(await s.SaveEmployeeWorkStopingAsync(stop));
            Assert.Equal(EmployeeSituationEnum.DISEASE, Ok(await s.GetEmployeesAsync(null, company.Id, employee.Id)).Single().SituationId);
            // Saving the same stoppage again with an EndDate updates it instead of adding a second
            // one. OldSituationId still holds WORKING, the situation before the stoppage.
            stop.EndDate = new DateTime(2033, 9, 20);
            Ok(await s.SaveEmployeeWorkStopingAsync(stop));
            var stored = Ok(await s.GetEmployeeWorkStopingsAsync(company.Id, employee.Id)).Single();
            Assert.Equal(new DateTime(2033, 9, 20), stored.EndDate);
            Assert.Equal(EmployeeSituationEnum.WORKING, stored.OldSituationId);
            // Filtering by situation alone, with no employee given, finds this company's one
            // DISEASE stoppage.
            Assert.Single(Ok(await s.GetEmployeeWorkStopingsAsync(company.Id, null, null, (int)EmployeeSituationEnum.DISEASE)));
            Ok(await s.DeleteEmployeeWorkStopingAsync(stop.Id));
            Assert.Empty(Ok(await s.GetEmployeeWorkStopingsAsync(company.Id, employee.Id)));
        }

        [Fact]
        public async Task Loans_and_advances_with_their_refunds_and_home_loans_with_their_items()
        {
            var s = _db.Service;
            var company = await PaieFolder.CreateAsync(s, 2034);
            var employee = new Employee { CompanyId = company.Id, FirstName = "Rachid", LastName = "Berrada" };
            Ok(await s.SaveEmployeeAsync(employee));
            // 3000 lent over 3 months at 1000 a month, with one 1000 refund nested in the loan.
            // Rest is given as 2000, not computed by the test.
            var loan = new Loan
            {
                EmployeeId = employee.Id, Date = new DateTime(2034, 2, 1), Amount = 3000, Rest = 2000, TypeId = LoanEnum.Loan, NumberOfMonths = 3, Monthly = 1000,
                LoanRefundList = new List<LoanRefund> { new LoanRefund { Amount = 1000, Date = new DateTime(2034, 2, 28), Observation = "Février" } }
            };
            // The advance is marked refunded, so the running-loans query below leaves it out.
            var advance = new Loan { EmployeeId = employee.Id, Date = new DateTime(2034, 3, 5), Amount = 500, TypeId = LoanEnum.Advance, IsRefunded = true };
            // Both loans and the nested refund are stored in one call.
            Ok(await s.SaveLoanListAsync(new List<Loan> { loan, advance }));

            Assert.Equal(2, Ok(await s.GetLoansAsync(null, employee.Id, null, null)).Count);
            // With true as the third argument, only the unrefunded loan comes back, still with
            // Rest 2000.
            var running = Ok(await s.GetLoansAsync(null, employee.Id, true, null)).Single();
            Assert.Equal(loan.Id, running.Id);
            Assert.Equal(2000, running.Rest);
            var refund = Ok(await s.GetLoanRefundsAsync(loan.Id)).Single();
            Assert.Equal(1000, refund.Amount);
            // A second 1000 refund brings the refunds for this loan to 2000 in total.
            Ok(await s.SaveLoanRefundAsync(new LoanRefund { LoanId = loan.Id, Amount = 1000, Date = new DateTime(2034, 3, 31) }));
            Assert.Equal(2000, Ok(await s.GetLoanRefundsAsync(loan.Id)).Sum(r => r.Amount));
            // Deleting the first refund leaves only the one just added.
            Ok(await s.DeleteLoanRefundAsync(refund.Id));
            Assert.Single(Ok(await s.GetLoanRefundsAsync(loan.Id)));
            Ok(await s.DeleteLoanAsync(advance.Id));
            Assert.Single(Ok(await s.GetLoansAsync(null, employee.Id, null, null)));

            // The home loan is 300000 at a rate of 4.5 with a monthly payment of 2500.
            var home = new EmployeeHomeLoan { EmployeeId = employee.Id, TypeId = HomeLoanEnum.Main, Date = new DateTime(2034, 1, 1), Amount = 300000, Monthly = 2500, Rate = 4.5 };
            Ok(await s.SaveEmployeeHomeLoanAsync(home));
            // The item figures are supplied by the test, and they follow the rate. For the first:
            // interest 300000 × 4.5% / 12 = 1125, principal 2500 − 1125 = 1375, balance 298625.
            // For the second: 298625 × 4.5% / 12 ≈ 1120, so principal 1380 and balance 297245.
            Ok(await s.SaveEmployeeHomeLoanItemAsync(new EmployeeHomeLoanItem { HomeLoanId = home.Id, Order = 1, Date = new DateTime(2034, 1, 31), Benefit = 1125, Principal = 1375, Balance = 298625 }));
            Ok(await s.SaveEmployeeHomeLoanItemAsync(new EmployeeHomeLoanItem { HomeLoanId = home.Id, Order = 2, Date = new DateTime(2034, 2, 28), Benefit = 1120, Principal = 1380, Balance = 297245 }));
            Assert.Equal(4.5, Ok(await s.GetEmployeeHomeLoansAsync(employee.Id)).Single().Rate);
            var items = Ok(await s.GetEmployeeHomeLoanItemsAsync(home.Id));
            Assert.Equal(new[] { 1, 2 }, items.Select(i => i.Order));
            // Querying by employee over a date range covering the second month finds only the
            // second item, which is dated at that month's end.
            Assert.Single(Ok(await s.GetEmployeeHomeLoanItemsAsync(null, employee.Id, new DateTime(2034, 2, 1), new DateTime(2034, 2, 28))));
        }

        [Fact]
        public async Task Yearly_receipts_savings_and_stock_options_are_kept_per_fiscal_year()
        {
            var s = _db.Service;
            var company = await PaieFolder.CreateAsync(s, 2035);
            var year = Ok(await s.GetCompanyExercicesAsync(company.Id, true)).Single();
            // The receipt totals add up to 1210 + 1300 = 2510, which is asserted below.
            Ok(await s.SaveExerciceReceiptListAsync(new List<ExerciceReceipt>
            {
                new ExerciceReceipt { ExerciceId = year.Id, MonthsId = MonthsEnum.January, Main = 1200, Penalty = 10, TotalMonths = 1210, Number = "Q-1" },
                new ExerciceReceipt { ExerciceId = year.Id, MonthsId = MonthsEnum.February, Main = 1300, TotalMonths = 1300, Number = "Q-2" }
            }));
            Ok(await s.SaveExerciceSavingAsync(new ExerciceSaving { ExerciceId = year.Id, FirstName = "Sara", LastName = "Chraibi", PlanNumber = "P-9", PaidContributionAmount = 6000 }));
            Ok(await s.SaveExerciceStockOptionAsync(new ExerciceStockOption { ExerciceId = year.Id, FirstName = "Ali", LastName = "Kettani", AcquiredSharesNumber = 100, BuyingPrice = 12.5 }));

            Assert.Equal(2510, Ok(await s.GetExerciceReceiptsAsync(year.Id)).Sum(r => r.TotalMonths));
            Assert.Equal("P-9", Ok(await s.GetExerciceSavingsAsync(year.Id)).Single().PlanNumber);
            var option = Ok(await s.GetExerciceStockOptionsAsync(year.Id)).Single();
            Assert.Equal(100, option.AcquiredSharesNumber);
            // Once deleted, the stock option no longer appears for the year.
            Ok(await s.DeleteExerciceStockOptionAsync(option.Id));
            Assert.Empty(Ok(await s.GetExerciceStockOptionsAsync(year.Id)));
        }
    }
}
