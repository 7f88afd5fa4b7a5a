/*
 * Runs payroll scenarios against the shared Paie database fixture. Each scenario uses its own
 * folder year, so the tests of the collection never read each other's data. MarchPayslipsAsync is
 * the common start: it builds a folder, saves two monthly employees and creates their March
 * payslips from each one's last payslip. The tests then attach parts to payslips and save,
 * validate, edit or delete them. They read the results back through the service's listing,
 * statement, statistics, backup and import calls and assert on sums traced from the figures they
 * saved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MiteNia.Paie.Service;
using MiteNia.Paie.Service.Data;
using MiteNia.Paie.Service.Data.Enum;
using Xunit;
using static MiteNia.Tests.PaieFolder;

namespace MiteNia.Tests
{
    /// <summary>A period's payslips, their parts, validation, statements, and a folder's backup.</summary>
    [Collection("Paie")]
    public class PaieBulletinTests
    {
        private readonly PaieDatabase _db;

        /// <summary>
        /// xUnit hands the same fixture to every class in the Paie collection, so rows from other
        /// tests stay in the same database; each test therefore passes a different year.
        /// </summary>
        public PaieBulletinTests(PaieDatabase db)
        {
            _db = db;
        }

        /// <summary>A folder of the given year with two monthly employees and March's payslips made for them.</summary>
        private async Task<(Company Company, CompanyExercice Year, CompanyExercicePeriod March, Employee[] Staff, List<EmployeeBulletin> Slips)> MarchPayslipsAsync(int year)
        {
            var s = _db.Service;
            var company = await PaieFolder.CreateAsync(s, year);
            // The folder's current year and the single period returned for it are read back;
            // Single fails the test if either query yields more than one.
            var exercice = Ok(await s.GetCompanyExercicesAsync(company.Id, true)).Single();
            var march = Ok(await s.GetCompanyExercicePeriodsAsync(exercice.Id, true)).Single();
            var staff = new[]
            {
                new Employee { CompanyId = company.Id, FirstName = "Sanae", LastName = "Ouazzani", BaseSalary = 8000, PaymentTypeId = PaymentTypeEnum.MONTHLY, CNSS = "111" },
                new Employee { CompanyId = company.Id, FirstName = "Hamza", LastName = "Lahlou", BaseSalary = 5000, PaymentTypeId = PaymentTypeEnum.MONTHLY, CNSS = "222" }
            };
            // Saving fills each employee's Id on the object itself, and the creation request below
            // reads those Ids.
            foreach (var e in staff) Ok(await s.SaveEmployeeAsync(e));
            // Before creation both new employees are offered as lacking a March payslip of order
            // 1.
            Assert.Equal(2, Ok(await s.GetEmployeesWithOutBulletinAsync(march.Id, PaymentTypeEnum.MONTHLY, 1, company.Id)).Count);
            // Manual creation for the listed employees only, based on each one's last payslip, as
            // the first monthly run of March.
            Ok(await s.CreateEmployeeBulletinListAsync(new BulletinCreation
            {
                ExerciceId = exercice.Id, CompanyId = company.Id, PeriodId = march.Id, PaymentType = PaymentTypeEnum.MONTHLY, Order = 1,
                StartDate = new DateTime(year, 3, 1), EndDate = new DateTime(year, 3, 31),
                BulletinModeCreation = BulletinModeCreationEnum.Manual, BulletinBaseCreation = BulletinBaseCreationEnum.Last,
                EmployeeIdsList = staff.Select(e => e.Id).ToList()
            }));
            // With a fresh folder, the period holds just the two payslips created above.
            var slips = Ok(await s.GetEmployeeBulletinsAsync(periodId: march.Id));
            return (company, exercice, march, staff, slips);
        }

        [Fact]
        public async Task A_periods_payslips_are_created_navigated_saved_whole_and_validated()
        {
            var s = _db.Service;
            var f = await MarchPayslipsAsync(2040);
            Assert.Equal(2, f.Slips.Count);
            // Once both employees have payslips, nobody is left to offer for March.
            Assert.Empty(Ok(await s.GetEmployeesWithOutBulletinAsync(f.March.Id, PaymentTypeEnum.MONTHLY, 1, f.Company.Id)));
            var slip = f.Slips.Single(b => b.EmployeeId == f.Staff[0].Id);
            var other = f.Slips.Single(b => b.EmployeeId == f.Staff[1].Id);
            // Tagging only the first employee makes the tag filter below return his payslip alone.
            var tag = Ok(await s.SaveEmployeeTagAsync(new EmployeeTag { Name = "Tag 2040" })).Single();
            f.Staff[0].Tags = new[] { tag.Id };
            Ok(await s.SaveEmployeeAsync(f.Staff[0]));
            Assert.Equal(new[] { slip.Id }, Ok(await s.GetEmployeeBulletinsAsync(periodId: f.March.Id, tagId: tag.Id)).Select(b => b.Id));
            var nav = Ok(await s.GetEmployeeBulletinNavigation(slip.Id)).Single();
            // Navigation from one payslip reaches the other one as previous or next; which side it
            // lands on is not asserted.
            Assert.Contains(other.Id, new[] { nav.Previous, nav.Next });

            // Settings the payslip parts point to: a bonus and a social organization in the
            // folder's profile, plus an overtime type.
            var profile = Ok(await s.GetSettingProfilesAsync(f.Company.Id)).Single();
            var bonus = Ok(await s.SaveSettingIndemnityBonusAsync(new SettingIndemnityBonus { ProfileId = profile.Id, Type = IndemnityBonusTypeEnum.BONUS, Designation = "Prime" })).Single();
            var cimr = Ok(await s.SaveSettingSocialOrganizationAsync(new SettingSocialOrganization { ProfileId = profile.Id, Designation = "CIMR", WageShare = 6 })).Single();
            var night = Ok(await s.SaveAdditionalHoursTypeAsync(new AdditionalHoursType { Designation = "Nuit 2040", Rate = 50 })).Single();
            // The figures are set by hand, not computed, and the read-back below expects exactly
            // these values.
            slip.GrossSalary = 9000; slip.NetSalary = 7000; slip.IncomeTax = 900; slip.NumberOfDays = 26; slip.Bonus = 500;
            slip.AdditionalHoursList = new List<AdditionalHours> { new AdditionalHours { TypeId = night.Id, Date = new DateTime(2040, 3, 12), Number = 4 } };
            slip.HolidaysList = new List<EmployeeBulletinHoliday> { new EmployeeBulletinHoliday { Start = new DateTime(2040, 3, 20), End = new DateTime(2040, 3, 21), TypeId = HolidayTypeEnum.WholeDay, RaisonId = HolidayRaisonEnum.Leave } };
            slip.IndemnityBonusList = new List<SettingIndemnityBonusEmployee> { new SettingIndemnityBonusEmployee { IndemnityBonusId = bonus.Id, Value = 500, IsActivated = true } };
            slip.SocialOrganizationsList = new List<SettingSocialOrganizationEmployee> { new SettingSocialOrganizationEmployee { SocialOrganizationId = cimr.Id, SalaryShare = 540, EmployerContribution = 702, IsActivated = true } };
            slip.Cnss = new BulletinCnss { Ceiling = 6000, SalaryWithOutCeiling = 9000, ShortTermSalaryBenefit = 268.8, AmoWage = 203.4, NumberOfDays = 26 };
            // One save carries the payslip with all its lists and its CNSS part; each part is then
            // read through its own query below.
            Ok(await s.SaveEmployeeBulletinAsync(slip));
            Ok(await s.SaveAccountBalanceAsync(new AccountBalance { BulletinId = slip.Id, EndDate = new DateTime(2040, 3, 31), IsAmicably = true, HolidaysAmount = 1200, Salary = 9000 }));
            Ok(await s.SaveBulletinPaymentAsync(new BulletinPayment { BulletinId = slip.Id, BankId = f.Company.CompanyBanks[0].BankId, PaymentMethodId = Ok(await s.SavePaymentMethodAsync(new PaymentMethod { Name = "Virement 2040" })).Single().Id, Amount = 7000, Date = new DateTime(2040, 3, 31) }));

            // details: true loads the lists together with their settings, which is how the bonus's
            // designation comes back.
            var back = Ok(await s.GetEmployeeBulletinsAsync(slip.Id, details: true)).Single();
            Assert.Equal(7000, back.NetSalary);
            Assert.Equal(500, back.IndemnityBonusList.Single().Value);
            Assert.Equal("Prime", back.IndemnityBonusList.Single().SettingIndemnityBonus.Designation);
            Assert.Equal(702, back.SocialOrganizationsList.Single().EmployerContribution);
            Assert.Equal(4, Ok(await s.GetAdditionalHourssAsync(slip.Id, null, null)).Single().Number);
            Assert.Equal(new DateTime(2040, 3, 21), Ok(await s.GetEmployeeBulletinHolidaysAsync(bulletinId: slip.Id)).Single().End);
            Assert.Equal(203.4, Ok(await s.GetBulletinCnsssAsync(f.March.Id)).Single(c => c.BulletinId == slip.Id).AmoWage);
            Assert.Equal(1200, Ok(await s.GetAccountBalancesAsync(slip.Id)).Single().HolidaysAmount);
            // Rows with an empty Id are skipped, so only the stored payment of this payslip
            // matches.
            Assert.Equal(7000, Ok(await s.GetBulletinPaymentsAsync(f.March.Id, null, null, null)).Single(p => p.BulletinId == slip.Id && p.Id != Guid.Empty).Amount);

            // A freshly read copy given a new random Etag no longer matches the stored one, so the
            // save is refused with this message instead of overwriting.
            var stale = await s.SaveEmployeeBulletinAsync(Ok(await s.GetEmployeeBulletinsAsync(slip.Id)).Single().Let(b => b.Etag = Guid.NewGuid()));
            Assert.Equal("Invalid_Etag_Value", stale.ErrorMessage);

            // Validating and then unvalidating the same payslip moves it into and back out of the
            // validated filter.
            Assert.True((await s.ValidateEmployeeBulletinAsync(slip.Id, true)).IsOperationSuccess);
            Assert.Equal(new[] { slip.Id }, Ok(await s.GetEmployeeBulletinsAsync(periodId: f.March.Id, validation: true)).Select(b => b.Id));
            Assert.True((await s.ValidateEmployeeBulletinAsync(slip.Id, false)).IsOperationSuccess);
            Assert.Empty(Ok(await s.GetEmployeeBulletinsAsync(periodId: f.March.Id, validation: true)));
            // Marking both payslips as edited sets IsEdited on every payslip of the period.
            Assert.True((await s.EditBulletinsAsync(new[] { slip.Id, other.Id })).IsOperationSuccess);
            Assert.All(Ok(await s.GetEmployeeBulletinsAsync(periodId: f.March.Id)), b => Assert.True(b.IsEdited));

            // Deleting the second payslip makes its employee eligible for March again.
            Ok(await s.DeleteEmployeeBulletinAsync(other.Id));
            // an employee with no payment type is paid by the month, so the monthly list offers him too
            var unset = new Employee { CompanyId = f.Company.Id, FirstName = "Rachid", LastName = "Berrada", BaseSalary = 4000 };
            Ok(await s.SaveEmployeeAsync(unset));
            // The expected order is the second employee first, then the employee saved just above.
            Assert.Equal(new[] { f.Staff[1].Id, unset.Id }, Ok(await s.GetEmployeesWithOutBulletinAsync(f.March.Id, PaymentTypeEnum.MONTHLY, 1, f.Company.Id)).Select(e => e.Id));
        }
        [Fact]
        public async Task Statements_of_a_period_and_a_year_add_up_the_saved_payslips()
        {
            var s = _db.Service;
            // Year 2041 keeps this folder apart from the other tests' data.
            var f = await MarchPayslipsAsync(2041);
            var profile = Ok(await s.GetSettingProfilesAsync(f.Company.Id)).Single();
            // The indemnity's accounting account is what its journal row is found by below.
            var bonus = Ok(await s.SaveSettingIndemnityBonusAsync(new SettingIndemnityBonus { ProfileId = profile.Id, Type = IndemnityBonusTypeEnum.INDEMNITY, Designation = "Transport", AccountingAccount = "6171" })).Single();
            var cimr = Ok(await s.SaveSettingSocialOrganizationAsync(new SettingSocialOrganization { ProfileId = profile.Id, Designation = "CIMR", SalaryAccount = "4441" })).Single();
            // One row per employee in Staff order, holding gross, net, tax, AMO wage, social
            // share, transport indemnity and days.
            var figures = new (double Gross, double Net, double Tax, double Amo, double Cimr, double Transport, double Days)[] { (9000, 7000, 900, 203.4, 540, 300, 26), (5000, 4100, 250, 113, 300, 200, 20) };
            for (var i = 0; i < 2; i++)
            {
                var slip = f.Slips.Single(b => b.EmployeeId == f.Staff[i].Id);
                var x = figures[i];
                // Taxable gross equals gross here, and Indemnity repeats the transport value of
                // the list entry.
                slip.GrossSalary = x.Gross; slip.TaxableGrossSalary = x.Gross; slip.NetSalary = x.Net; slip.IncomeTax = x.Tax; slip.NumberOfDays = x.Days; slip.Indemnity = x.Transport;
                slip.IndemnityBonusList = new List<SettingIndemnityBonusEmployee> { new SettingIndemnityBonusEmployee { IndemnityBonusId = bonus.Id, Value = x.Transport, IsActivated = true } };
                // Salary share and employer contribution get the same figure, 540 and 300, which
                // is why the social statistic below reaches 1680.
                slip.SocialOrganizationsList = new List<SettingSocialOrganizationEmployee> { new SettingSocialOrganizationEmployee { SocialOrganizationId = cimr.Id, SalaryShare = x.Cimr, EmployerContribution = x.Cimr, IsActivated = true } };
                slip.Cnss = new BulletinCnss { Ceiling = 6000, SalaryWithOutCeiling = x.Gross, AmoWage = x.Amo, NumberOfDays = x.Days };
                Ok(await s.SaveEmployeeBulletinAsync(slip));
                // Each payslip is validated right after its save; the statistics below count only
                // validated payslips.
                Assert.True((await s.ValidateEmployeeBulletinAsync(slip.Id, true)).IsOperationSuccess);
            }
            var first = f.Slips.Single(b => b.EmployeeId == f.Staff[0].Id);
            // Holiday and notice amounts are set on the first payslip only and show up unchanged
            // in the account journal.
            Ok(await s.SaveAccountBalanceAsync(new AccountBalance { BulletinId = first.Id, EndDate = new DateTime(2041, 3, 31), HolidaysAmount = 1200, NoticeAmount = 800 }));

            // AMO gives 203.4 + 113 = 316.4. The total is the same for March and for the whole
            // year, since only March has payslips. The 3 is the compared decimal precision.
            Assert.Equal(316.4, Ok(await s.GetBulletinCnsssAsync(f.March.Id)).Sum(c => c.AmoWage), 3);
            Assert.Equal(316.4, Ok(await s.GetBulletinCnsssAsync(null, f.Year.Id)).Sum(c => c.AmoWage), 3);
            // Income tax gives 900 + 250 = 1150, and the first employee's row carries his social
            // share of 540.
            var tax = Ok(await s.GetIncomeTaxStateAsync(null, null, f.Year.Id, null, true));
            Assert.Equal(900, tax.Single(t => t.EmployeeId == f.Staff[0].Id).IncomeTax);
            Assert.Equal(540, tax.Single(t => t.EmployeeId == f.Staff[0].Id).SocialOrganizationsList.Single().SalaryShare);
            Assert.Equal(1150, tax.Sum(t => t.IncomeTax));
            // Social shares give 540 + 300 = 840, whether read by a date range over the year or
            // from March's social journal.
            Assert.Equal(840, Ok(await s.GetOrganisationsStatesAsync(f.Company.Id, new DateTime(2041, 1, 1), new DateTime(2041, 12, 31))).Sum(o => o.SalaryShare));
            Assert.Equal(840, Ok(await s.GetJournalSocialsAsync(f.Year.Id, f.March.Id)).Single(j => j.Designation == "CIMR").SalaryShare);
            // Transport gives 300 + 200 = 500 on the journal row of its account.
            Assert.Equal(500, Ok(await s.GetJournalIndemnitiesAsync(f.Year.Id, f.March.Id)).Single(j => j.AccountingAccount == "6171").Value);
            // Nets give 7000 + 4100 = 11100 over the year.
            Assert.Equal(11100, Ok(await s.GetAnnualEmployeeBulletinAsync(null, exerciceId: f.Year.Id)).Sum(b => b.NetSalary));
            var journal = Ok(await s.GetJournalAccountAsync(f.Year.Id, f.March.Id)).Single();
            Assert.Equal(1200, journal.HolidaysAmount);
            Assert.Equal(800, journal.NoticeAmount);

            var payment = new BulletinPayment { BulletinId = first.Id, BankId = f.Company.CompanyBanks[0].BankId, PaymentMethodId = Ok(await s.SavePaymentMethodAsync(new PaymentMethod { Name = "Chèque 2041" })).Single().Id, Account = "0099", Amount = 6900, Date = new DateTime(2041, 3, 31) };
            // The same object is saved twice; the second save replaces the 6900 with 7000 instead
            // of adding a row.
            Ok(await s.SaveBulletinPaymentAsync(payment));
            payment.Amount = 7000;
            Ok(await s.SaveBulletinPaymentAsync(payment));
            var payments = Ok(await s.GetBulletinPaymentsAsync(f.March.Id, null, (int)PaymentTypeEnum.MONTHLY, 1));
            // 11100 is the saved 7000 plus 4100 for the second payslip, which has no stored
            // payment, so the listing also yields a row for an unpaid payslip with its net. A
            // second row for the payment would have given 18000.
            Assert.Equal(11100, payments.Sum(p => p.Amount));
            Assert.Equal("0099", payments.Single(p => p.Id == payment.Id).Account);

            // Only March has any gross salary: 9000 + 5000 = 14000, with tax 900 + 250 = 1150.
            var march = Ok(await s.GetStaticsAsync(f.Year.Id)).Where(m => m.GrossSalary > 0).Single();
            Assert.Equal(14000, march.GrossSalary);
            Assert.Equal(1150, march.IncomeTax);
            // Unvalidating the second payslip drops it from the statistics and leaves only the
            // first payslip's 9000.
            Assert.True((await s.ValidateEmployeeBulletinAsync(f.Slips.Single(b => b.EmployeeId == f.Staff[1].Id).Id, false)).IsOperationSuccess);
            Assert.Equal(9000, Ok(await s.GetStaticsAsync(f.Year.Id)).Sum(m => m.GrossSalary));
            var stats = Ok(await s.GetAllStaticsAsync(f.March.Id, f.Year.Id));
            // The AMO line sums to 316.4, and the social organization's line to 1680, which is the
            // 840 of salary shares plus the 840 of employer contributions.
            Assert.Equal(316.4, stats.Single(i => i.Type == "Social" && i.Designation == "AMO").Value, 3);
            Assert.Equal(1680, stats.Single(i => i.Type == "Social" && i.Designation == "CIMR").Value);
        }
        [Fact]
        public async Task A_bank_used_by_an_employee_and_an_employee_with_a_payslip_are_refused_on_delete_and_stay()
        {
            var s = _db.Service;
            var f = await MarchPayslipsAsync(2050);
            var bank = Ok(await s.SaveBankAsync(new Bank { Alias = "E2050", Name = "Employee bank 2050" })).Single();
            // Giving the bank to the second employee makes its deletion fail, and the bank stays
            // listed.
            f.Staff[1].BankId = bank.Id;
            Ok(await s.SaveEmployeeAsync(f.Staff[1]));
            Assert.False((await s.DeleteBankAsync(bank.Id)).IsOperationSuccess);
            Assert.Contains(Ok(await s.GetBanksAsync()), b => b.Id == bank.Id);
            // The first employee has a March payslip, so deleting him fails and both employees
            // remain.
            Assert.False((await s.DeleteEmployeeAsync(f.Staff[0].Id)).IsOperationSuccess);
            Assert.Equal(2, Ok(await s.GetEmployeesAsync(null, f.Company.Id)).Count);
        }
        [Fact]
        public async Task The_income_tax_statement_answers_as_the_first_call_of_a_new_service()
        {
            // A new service instance, not the fixture's, is asked for an unknown year and answers
            // with success and an empty list.
            Assert.Empty(Ok(await new MiteNiaPaieService().GetIncomeTaxStateAsync(null, null, Guid.NewGuid(), null)));
        }
        [Fact]
        public async Task A_folder_exported_to_a_backup_comes_back_whole_after_its_deletion()
        {
            var s = _db.Service;
            var f = await MarchPayslipsAsync(2042);
            var profile = Ok(await s.GetSettingProfilesAsync(f.Company.Id)).Single();
            // A CNSS setting on the profile, checked after the restore through the restored
            // profile.
            Ok(await s.SaveSettingCnssAsync(new SettingCnss { ProfileId = profile.Id, AffiliateNumber = "4242", AnnualCeiling = 72000 }));
            var slip = f.Slips.Single(b => b.EmployeeId == f.Staff[0].Id);
            slip.NetSalary = 7000;
            // Only the AMO wage is set on the CNSS part.
            slip.Cnss = new BulletinCnss { AmoWage = 203.4 };
            Ok(await s.SaveEmployeeBulletinAsync(slip));
            Ok(await s.SaveLoanListAsync(new List<Loan> { new Loan { EmployeeId = f.Staff[1].Id, Date = new DateTime(2042, 1, 5), Amount = 900, TypeId = LoanEnum.Advance } }));
            var tag = Ok(await s.SaveEmployeeTagAsync(new EmployeeTag { Name = "Tag 2042" })).Single();
            f.Staff[0].Tags = new[] { tag.Id };
            Ok(await s.SaveEmployeeAsync(f.Staff[0]));
            // The year's savings go in beside its periods, within the restore's one transaction.
            Ok(await s.SaveExerciceSavingAsync(new ExerciceSaving { ExerciceId = f.Year.Id, FirstName = "Sara", LastName = "Chraibi", PlanNumber = "P-42", PaidContributionAmount = 6000 }));

            // The backup is taken before the deletion, and the delete removes the company's
            // employees, as the empty listing shows.
            var backup = await s.GenerateBackupAsync(f.Company.Id);
            Ok(await s.DeleteCompanyAsync(f.Company.Id));
            Assert.Empty(Ok(await s.GetEmployeesAsync(null, f.Company.Id)));
            // The restore brings records back under their old Ids, since every check below still
            // uses the Ids captured before the deletion.
            await s.RestoreFromBackupAsync(backup);

            Assert.Equal(f.Company.Name, Ok(await s.GetCompanysAsync(f.Company.Id)).Single().Name);
            // Employees are compared by their numbers in sorted order.
            Assert.Equal(f.Staff.Select(e => e.Number).OrderBy(n => n), Ok(await s.GetEmployeesAsync(null, f.Company.Id)).Select(e => e.Number).OrderBy(n => n));
            var restoredProfile = Ok(await s.GetSettingProfilesAsync(f.Company.Id)).Single();
            Assert.Equal("4242", Ok(await s.GetSettingCnsssAsync(restoredProfile.Id)).Single().AffiliateNumber);
            var year = Ok(await s.GetCompanyExercicesAsync(f.Company.Id, true)).Single();
            // The restored year has all twelve of its periods, not only the one that holds
            // payslips.
            Assert.Equal(12, Ok(await s.GetCompanyExercicePeriodsAsync(year.Id)).Count);
            Assert.Equal("P-42", Ok(await s.GetExerciceSavingsAsync(year.Id)).Single().PlanNumber);
            var slips = Ok(await s.GetEmployeeBulletinsAsync(exerciceId: year.Id));
            Assert.Equal(2, slips.Count);
            Assert.Equal(7000, slips.Single(b => b.Id == slip.Id).NetSalary);
            Assert.Equal(203.4, Ok(await s.GetBulletinCnsssAsync(f.March.Id)).Single(c => c.BulletinId == slip.Id).AmoWage);
            Assert.Equal(900, Ok(await s.GetLoansAsync(null, f.Staff[1].Id, null, null)).Single().Amount);
            // The employee's tag link survives the round trip as well.
            Assert.Equal(new[] { tag.Id }, Ok(await s.GetEmployeesAsync(null, f.Company.Id, details: true)).Single(e => e.Id == f.Staff[0].Id).Tags);
        }
        [Fact]
        public async Task New_payslips_keep_the_fixed_indemnities_of_the_last_one_and_an_import_skips_unknown_numbers()
        {
            var s = _db.Service;
            var f = await MarchPayslipsAsync(2043);
            var profile = Ok(await s.GetSettingProfilesAsync(f.Company.Id)).Single();
            // One fixed indemnity, and one bonus defined as 10 percent of base salary.
            var fixedOne = Ok(await s.SaveSettingIndemnityBonusAsync(new SettingIndemnityBonus { ProfileId = profile.Id, Type = IndemnityBonusTypeEnum.INDEMNITY, Designation = "Panier" })).Single();
            var share = Ok(await s.SaveSettingIndemnityBonusAsync(new SettingIndemnityBonus { ProfileId = profile.Id, Type = IndemnityBonusTypeEnum.BONUS, Designation = "Rendement", PercentageBaseSalary = 10 })).Single();
            var slip = f.Slips.Single(b => b.EmployeeId == f.Staff[0].Id);
            slip.IndemnityBonusList = new List<SettingIndemnityBonusEmployee>
            {
                new SettingIndemnityBonusEmployee { IndemnityBonusId = fixedOne.Id, Value = 250, IsActivated = true },
                new SettingIndemnityBonusEmployee { IndemnityBonusId = share.Id, Value = 800, IsActivated = true }
            };
            Ok(await s.SaveEmployeeBulletinAsync(slip));

            var periods = Ok(await s.GetCompanyExercicePeriodsAsync(f.Year.Id));
            var april = periods.Single(p => p.Months == MonthsEnum.April);
            // April is created from each employee's last payslip, here only the first employee's.
            Ok(await s.CreateEmployeeBulletinListAsync(new BulletinCreation
            {
                ExerciceId = f.Year.Id, CompanyId = f.Company.Id, PeriodId = april.Id, PaymentType = PaymentTypeEnum.MONTHLY, Order = 1,
                StartDate = new DateTime(2043, 4, 1), EndDate = new DateTime(2043, 4, 30),
                BulletinModeCreation = BulletinModeCreationEnum.Manual, BulletinBaseCreation = BulletinBaseCreationEnum.Last,
                EmployeeIdsList = new List<Guid> { f.Staff[0].Id }
            }));
            var aprilSlip = Ok(await s.GetEmployeeBulletinsAsync(periodId: april.Id, details: true)).Single();
            // Only the fixed indemnity comes across, with its 250; the percentage bonus is not
            // carried over.
            var kept = aprilSlip.IndemnityBonusList.Single();
            Assert.Equal((fixedOne.Id, 250d), (kept.IndemnityBonusId, kept.Value));

            var may = periods.Single(p => p.Months == MonthsEnum.May);
            // The result is not kept, because the type only has to exist: the import's 25 percent
            // hours are expected to land on it.
            Ok(await s.SaveAdditionalHoursTypeAsync(new AdditionalHoursType { Designation = "Jour 2043", Rate = 25 })).Single();
            // Excel mode takes per-employee rows keyed by employee number instead of an Id list.
            Ok(await s.CreateEmployeeBulletinListAsync(new BulletinCreation
            {
                ExerciceId = f.Year.Id, CompanyId = f.Company.Id, PeriodId = may.Id, PaymentType = PaymentTypeEnum.MONTHLY, Order = 1,
                StartDate = new DateTime(2043, 5, 1), EndDate = new DateTime(2043, 5, 31), BulletinModeCreation = BulletinModeCreationEnum.Excel,
                CreationEmployees = new List<BulletinCreationEmployee>
                {
                    new BulletinCreationEmployee { EmployeeNumber = f.Staff[1].Number.ToLowerInvariant(), NumberOfDays = 22, AdditionalHours25 = 6, Indemnites = new Dictionary<Guid, double> { [fixedOne.Id] = 300, [share.Id] = 0 } },
                    new BulletinCreationEmployee { EmployeeNumber = "NOBODY", NumberOfDays = 26 }
                }
            }));
            var maySlip = Ok(await s.GetEmployeeBulletinsAsync(periodId: may.Id, details: true)).Single();
            Assert.Equal((f.Staff[1].Id, 22d), (maySlip.EmployeeId, maySlip.NumberOfDays));
            Assert.Equal(300, maySlip.IndemnityBonusList.Single().Value);
            var hours = Ok(await s.GetAdditionalHourssAsync(maySlip.Id, null, null)).Single();
            // The six hours are stored against the overtime type whose rate is 25.
            Assert.Equal((25d, 6d), (Ok(await s.GetAdditionalHoursTypesAsync()).Single(t => t.Id == hours.TypeId).Rate, hours.Number));
        }
    }

    internal static class TestExtensions
    {
        /// <summary>
        /// Applies the change to the item and returns that same item, so an object can be altered
        /// inside an expression, as in the stale-Etag save.
        /// </summary>
        public static T Let<T>(this T item, Action<T> change)
        {
            change(item);
            return item;
        }
    }
}
