using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using MiteNia.Paie.Service;
using MiteNia.Paie.Service.Data;
using MiteNia.Paie.Service.Data.Enum;
using MiteNia.WPF.Paie.Helper;
using MiteNia.WPF.Paie.Teledeclaration.DAMANCOM;
using MiteNia.WPF.Paie.Teledeclaration.ETAT9421;
using MiteNia.WPF.Paie.ViewModel;
using Xunit;
using Xunit.Abstractions;
using static MiteNia.Tests.PaieFolder;
using PaieContext = MiteNia.WPF.Paie.AppContext;

namespace MiteNia.Tests
{
    /// <summary>
    /// The payroll program's own computation (the payslip view model's activity chain) and declaration files,
    /// run on settings, employees and periods saved through the service.
    /// </summary>
    [Collection("Paie")]
    public class PaieComputationTests
    {
        private readonly PaieDatabase _db;
        private readonly ITestOutputHelper _out;

        public PaieComputationTests(PaieDatabase db, ITestOutputHelper o)
        {
            _db = db; _out = o;
        }

        /// <summary>
        /// A folder of the given year with a settings profile filled as the settings screen fills it (26 days of 8 hours,
        /// CNSS and AMO at the legal rates, 30000 of yearly professional-expense ceiling, 500 a year per dependant,
        /// the yearly income-tax bands) and the program's context opened on it, as the folder list opens it.
        /// </summary>
        private async Task<(Company Company, CompanyExercice Year, CompanyExercicePeriod March, SettingProfile Profile, EmployeeRegime Regime)> OpenFolderAsync(int year)
        {
            var s = _db.Service;
            var company = await PaieFolder.CreateAsync(s, year);
            var exercice = Ok(await s.GetCompanyExercicesAsync(company.Id, true)).Single();
            var march = Ok(await s.GetCompanyExercicePeriodsAsync(exercice.Id, true)).Single();
            var profile = Ok(await s.GetSettingProfilesAsync(company.Id)).Single();
            var p = profile.Id;
            var regime = Ok(await s.SaveEmployeeRegimeAsync(new EmployeeRegime { Name = "Salarié " + year })).Single();
            Ok(await s.SaveSettingBasisAsync(new SettingBasis { ProfileId = p, HoursPerDay = 8, DaysPerMonths = 26, NumberOfHolidayPeerMounths = 1.5 }));
            Ok(await s.SaveSettingCnssAsync(new SettingCnss
            {
                ProfileId = p, AffiliateNumber = "7654321", AnnualCeiling = 72000, ShortTermSalaryBenefit = 4.48, ShortTermEmployeeBenefit = 8.98,
                JobLostSalaryTax = 0.19, JobLostEmployerTax = 0.38, FamilyAllowances = 6.4, ProfessionalTraining = 1.6,
                HasAmo = true, AmoWage = 2.26, AmoEmployer = 2.26, AmoSolidarity = 1.85
            }));
            Ok(await s.SaveSettingIncomeTaxParamsAsync(new SettingIncomeTaxParams { ProfileId = p, CeilingFreshDeduction = 30000, FamilyAllowanceDeduction = 500 }));
            var from = new DateTime(year, 1, 1);
            var to = new DateTime(year, 12, 31);
            Ok(await s.SaveSettingIncomeTaxRateBandListAsync(new List<SettingIncomeTaxRateBand>
            {
                new SettingIncomeTaxRateBand { ProfileId = p, Start = 0, End = 40000, Rate = 0, From = from, To = to },
                new SettingIncomeTaxRateBand { ProfileId = p, Start = 40000.01, End = 60000, Rate = 10, DeductAmount = 4000, From = from, To = to },
                new SettingIncomeTaxRateBand { ProfileId = p, Start = 60000.01, End = 80000, Rate = 20, DeductAmount = 10000, From = from, To = to },
                new SettingIncomeTaxRateBand { ProfileId = p, Start = 80000.01, End = 100000, Rate = 30, DeductAmount = 18000, From = from, To = to },
                new SettingIncomeTaxRateBand { ProfileId = p, Start = 100000.01, End = 180000, Rate = 34, DeductAmount = 22000, From = from, To = to },
                new SettingIncomeTaxRateBand { ProfileId = p, Start = 180000.01, End = 100000000, Rate = 37, DeductAmount = 27400, From = from, To = to }
            }));
            Ok(await s.SaveSettingProRateBandAsync(new SettingProRateBand { ProfileId = p, RegimeId = regime.Id, Max = 78000, Rate = 35 }));
            Ok(await s.SaveSettingProRateBandAsync(new SettingProRateBand { ProfileId = p, RegimeId = regime.Id, Max = 100000000, Rate = 25 }));
            Ok(await s.SaveSettingOptionsAsync(new SettingOptions { ProfileId = p, SeniorityAuto = true, HoursSupAuto = true, RegularizationTypeId = RegularizationTypeEnum.Annual }));

            // As FolderListViewModel.Open sets the context; the settings profile has an internal setter only.
            var ctx = PaieContext.Current;
            ctx.Company = company;
            ctx.Exercice = exercice;
            ctx.Period = march;
            ctx.User = new User { IsAdmin = true };
            typeof(PaieContext).GetProperty("SettingProfile", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(ctx, profile);
            return (company, exercice, march, profile, regime);
        }

        private async Task<EmployeeBulletin> MarchSlipAsync(CompanyExercice year, CompanyExercicePeriod march, Employee employee)
        {
            var s = _db.Service;
            Ok(await s.CreateEmployeeBulletinListAsync(new BulletinCreation
            {
                ExerciceId = year.Id, CompanyId = year.CompanyId, PeriodId = march.Id, PaymentType = PaymentTypeEnum.MONTHLY, Order = 1,
                StartDate = new DateTime(year.StartDate.Value.Year, 3, 1), EndDate = new DateTime(year.StartDate.Value.Year, 3, 31),
                BulletinModeCreation = BulletinModeCreationEnum.Manual, BulletinBaseCreation = BulletinBaseCreationEnum.Last,
                EmployeeIdsList = new List<Guid> { employee.Id }
            }));
            return Ok(await s.GetEmployeeBulletinsAsync(periodId: march.Id)).Single(b => b.EmployeeId == employee.Id);
        }

        /// <summary>The payslip screen's computation, as the payslip list runs it: the slip handed over, Calculate (load, chain, save).</summary>
        private static async Task<EmployeeBulletinViewModel> CalculateAsync(EmployeeBulletin slip)
        {
            PaieContext.Items["SelectedEmployeeBulletin"] = slip;
            var vm = new EmployeeBulletinViewModel();
            await vm.Calculate();
            return vm;
        }

        /// <summary>The employee saved, a March slip of 26 days at the base salary, computed as the payslip list computes it.</summary>
        private async Task<EmployeeBulletin> ComputedMarchSlipAsync(CompanyExercice year, CompanyExercicePeriod march, Employee employee)
        {
            var s = _db.Service;
            Ok(await s.SaveEmployeeAsync(employee));
            var slip = await MarchSlipAsync(year, march, employee);
            slip.NumberOfDays = 26;
            slip.FixSalary = employee.BaseSalary;
            Ok(await s.SaveEmployeeBulletinAsync(slip));
            await CalculateAsync(Ok(await s.GetEmployeeBulletinsAsync(slip.Id)).Single());
            return slip;
        }

        [Fact]
        public async Task A_months_payslip_is_computed_from_the_settings_and_saved()
        {
            var s = _db.Service;
            var f = await OpenFolderAsync(2044);
            var transport = Ok(await s.SaveSettingIndemnityBonusAsync(new SettingIndemnityBonus { ProfileId = f.Profile.Id, Type = IndemnityBonusTypeEnum.INDEMNITY, Designation = "Transport" })).Single();
            var prime = Ok(await s.SaveSettingIndemnityBonusAsync(new SettingIndemnityBonus { ProfileId = f.Profile.Id, Type = IndemnityBonusTypeEnum.BONUS, Designation = "Prime", IsIrTaxable = true, IsCnssTaxable = true })).Single();
            var overtime = Ok(await s.SaveAdditionalHoursTypeAsync(new AdditionalHoursType { Designation = "HS 25% 2044", Rate = 25 })).Single();
            var employee = new Employee
            {
                CompanyId = f.Company.Id, SettingProfileId = f.Profile.Id, RegimeId = f.Regime.Id, FirstName = "Nadia", LastName = "Bennani", CNSS = "100200300",
                BaseSalary = 7800, PaymentTypeId = PaymentTypeEnum.MONTHLY, ContratTypeId = EmployeeContratTypeEnum.PERMANENT,
                EntryDate = new DateTime(2040, 1, 1), DeductionsNumber = 2
            };
            Ok(await s.SaveEmployeeAsync(employee));
            var slip = await MarchSlipAsync(f.Year, f.March, employee);
            // The worked days and the fixed salary as the payslip carries them once entered (a slip made from the last one).
            slip.NumberOfDays = 26;
            slip.FixSalary = 7800;
            slip.AdditionalHoursList = new List<AdditionalHours> { new AdditionalHours { TypeId = overtime.Id, Date = new DateTime(2044, 3, 10), Number = 8 } };
            slip.IndemnityBonusList = new List<SettingIndemnityBonusEmployee>
            {
                new SettingIndemnityBonusEmployee { IndemnityBonusId = transport.Id, Value = 300, IsActivated = true },
                new SettingIndemnityBonusEmployee { IndemnityBonusId = prime.Id, Value = 500, IsActivated = true }
            };
            Ok(await s.SaveEmployeeBulletinAsync(slip));

            var vm = await CalculateAsync(Ok(await s.GetEmployeeBulletinsAsync(slip.Id)).Single());

            // base 7800 x 26 / 26 days = 7800; hourly 7800 / (26 x 8) = 37.50, 8 h at +25% = 375;
            // seniority 4 years 3 months (2040-01-01 to 2044-03-31) = 5% of (7800 + 375) = 408.75
            Assert.Equal(7800, vm.BaseSalary);
            Assert.Equal(375, vm.AdditionalHoursAmount);
            Assert.Equal(408.75, vm.SeniorityAmount);
            // taxable gross 7800 + 375 + 408.75 + the taxable bonus 500 = 9083.75
            Assert.Equal(9083.75, vm.TaxableGrossSalary, 2);
            // CNSS on the ceiling 72000 / 12 = 6000: employee 4.48% = 268.80 + 0.19% = 11.40; employer 8.98% = 538.80 + 0.38% = 22.80;
            // uncapped 9083.75: family allowances 6.4% = 581.36, training 1.6% = 145.34; AMO 2.26% = 205.29 each side, solidarity 1.85% = 168.05
            Assert.Equal(268.8, vm.Cnss.ShortTermSalaryBenefit, 2);
            Assert.Equal(11.4, vm.Cnss.JobLostSalaryTax, 2);
            Assert.Equal(538.8, vm.Cnss.ShortTermEmployeeBenefit, 2);
            Assert.Equal(581.36, vm.Cnss.FamilyAllowances, 2);
            Assert.Equal(145.34, vm.Cnss.ProfessionalTraining, 2);
            Assert.Equal(205.29, vm.Cnss.AmoWage, 2);
            Assert.Equal(168.05, vm.Cnss.AmoSolidarity, 2);
            // employee 268.80 + 11.40 + 205.29 = 485.49; employer 538.80 + 22.80 + 581.36 + 145.34 + 205.29 + 168.05 = 1661.64
            Assert.Equal(485.49, vm.TotalWageShare, 2);
            Assert.Equal(1661.64, vm.TotalEmployerContribution, 2);
            // professional expenses: 9083.75 > 78000 / 12, so 25% = 2270.94 (under the 30000 / 12 = 2500 ceiling)
            Assert.Equal(2270.94, vm.ProfessionalAbatementFee);
            // taxable net 8583.75 - 485.49 - 2270.94 + 500 = 6327.32; x 12 = 75927.81 falls in the 20% band (deduction 10000 a year):
            // 6327.32 x 20% - 10000 / 12 - 2 dependants x 500 / 12 = 1265.46 - 833.33 - 83.33 = 348.80
            Assert.Equal(6327.32, vm.TaxableNetSalary, 2);
            Assert.Equal(348.8, vm.IncomeTax);
            // net 8583.75 - 485.49 - 348.80 = 7749.46, + transport 300 + bonus 500 = 8549.46, rounded up to 8550 (0.54)
            Assert.Equal(8550, vm.NetSalary);
            Assert.Equal(0.54, vm.Round, 2);
            // gross 7800 + 375 + 408.75 + transport 300 + bonus 500 = 9383.75 (seniority counted once, though it also stands among the bonuses)
            Assert.Equal(9383.75, vm.GrossSalary, 2);

            var saved = Ok(await s.GetEmployeeBulletinsAsync(slip.Id)).Single();
            Assert.Equal(8550, saved.NetSalary);
            Assert.Equal(348.8, saved.IncomeTax);
            Assert.Equal(205.29, Ok(await s.GetBulletinCnsssAsync(f.March.Id)).Single(c => c.BulletinId == slip.Id).AmoWage, 2);
        }

        [Fact]
        public async Task A_monthly_payslip_counts_the_month_s_days_less_the_unpaid_absences()
        {
            var s = _db.Service;
            var f = await OpenFolderAsync(2049);
            var employee = new Employee
            {
                CompanyId = f.Company.Id, SettingProfileId = f.Profile.Id, RegimeId = f.Regime.Id, FirstName = "Youssef", LastName = "Amrani", CNSS = "100200304",
                BaseSalary = 4200, PaymentTypeId = PaymentTypeEnum.MONTHLY, ContratTypeId = EmployeeContratTypeEnum.PERMANENT, EntryDate = new DateTime(2049, 1, 1)
            };
            Ok(await s.SaveEmployeeAsync(employee));
            var slip = await MarchSlipAsync(f.Year, f.March, employee);
            slip.UnknownAbsence = 2;
            Ok(await s.SaveEmployeeBulletinAsync(slip));

            var vm = await CalculateAsync(Ok(await s.GetEmployeeBulletinsAsync(slip.Id)).Single());

            // 26 - 2 = 24 days: 4200 x 24 / 26 = 3876.92; CNSS and AMO 6.93% = 268.67, no income tax (0% band);
            // net 3876.92 - 268.67 = 3608.25, rounded up to 3609
            Assert.Equal(24, vm.NumberOfDays);
            Assert.Equal(3876.92, vm.BaseSalary);
            Assert.Equal(3609, vm.NetSalary);

            // validating counts the year's leave from the validated slips; validating again counts it anew, not on top
            await vm.Validate();
            var acquired = Ok(await s.GetEmployeeExerciceHolidaysAsync(null, employee.Id)).Single().Acquired;
            await vm.Validate();
            Assert.True(acquired > 0);
            Assert.Equal(acquired, Ok(await s.GetEmployeeExerciceHolidaysAsync(null, employee.Id)).Single().Acquired);

            // with no payment type (the import's blank "Paiement" cell) the employee is not daily: the month's 26 days
            var unset = new Employee
            {
                CompanyId = f.Company.Id, SettingProfileId = f.Profile.Id, RegimeId = f.Regime.Id, FirstName = "Hamza", LastName = "Amrani", CNSS = "100200305",
                BaseSalary = 4200, ContratTypeId = EmployeeContratTypeEnum.PERMANENT, EntryDate = new DateTime(2049, 1, 1)
            };
            Ok(await s.SaveEmployeeAsync(unset));
            var unsetSlip = await MarchSlipAsync(f.Year, f.March, unset);
            Assert.Equal(26, (await CalculateAsync(Ok(await s.GetEmployeeBulletinsAsync(unsetSlip.Id)).Single())).NumberOfDays);

            // with the option to take the employee's holidays in, a leave from February to April is taken over the whole of March
            var options = Ok(await s.GetSettingOptionssAsync(f.Profile.Id)).Single();
            options.InitHolidays = true;
            Ok(await s.SaveSettingOptionsAsync(options));
            var away = new Employee
            {
                CompanyId = f.Company.Id, SettingProfileId = f.Profile.Id, RegimeId = f.Regime.Id, FirstName = "Salma", LastName = "Amrani", CNSS = "100200306",
                BaseSalary = 4200, PaymentTypeId = PaymentTypeEnum.MONTHLY, ContratTypeId = EmployeeContratTypeEnum.PERMANENT, EntryDate = new DateTime(2049, 1, 1)
            };
            Ok(await s.SaveEmployeeAsync(away));
            Ok(await s.SaveEmployeeHolidayAsync(new EmployeeHoliday { EmployeeId = away.Id, ExerciceId = f.Year.Id, StartDate = new DateTime(2049, 2, 20), EndDate = new DateTime(2049, 4, 10), RaisonId = HolidayRaisonEnum.Leave, TypeId = HolidayTypeEnum.WholeDay }));
            var awayVm = await CalculateAsync(Ok(await s.GetEmployeeBulletinsAsync((await MarchSlipAsync(f.Year, f.March, away)).Id)).Single());
            for (var i = 0; i < 50 && !awayVm.HolidayList.Any(); i++) await Task.Delay(100);
            var leave = Assert.Single(awayVm.HolidayList);
            Assert.Equal((new DateTime(2049, 3, 1), new DateTime(2049, 3, 31)), (leave.Start, leave.End));
        }

        [Fact]
        public async Task A_social_organization_removed_on_its_settings_screen_is_deleted_by_the_save()
        {
            var s = _db.Service;
            var f = await OpenFolderAsync(2051);
            var cimr = Ok(await s.SaveSettingSocialOrganizationAsync(new SettingSocialOrganization { ProfileId = f.Profile.Id, Designation = "CIMR 2051" })).Single();
            var vm = new SettingSocialOrganizationListViewModel();
            await GestionDatabase.LoadScreenAsync(vm, nameof(vm.SettingSocialOrganizationsList), () => vm.SettingSocialOrganizationsList.Any(o => o.Id == cimr.Id));

            vm.SelectedSocialOrganization = vm.SettingSocialOrganizationsList.Single(o => o.Id == cimr.Id);
            vm.RemoveCommand.Execute(null);
            Assert.True(vm.HasChanged);
            await vm.Save();

            Assert.DoesNotContain(Ok(await s.GetSettingSocialOrganizationsAsync(f.Profile.Id)), o => o.Id == cimr.Id);
        }

        [Fact]
        public async Task The_base_salary_is_worked_back_from_a_target_net()
        {
            var f = await OpenFolderAsync(2045);
            var employee = new Employee
            {
                CompanyId = f.Company.Id, SettingProfileId = f.Profile.Id, RegimeId = f.Regime.Id, FirstName = "Omar", LastName = "Alaoui", CNSS = "100200301",
                BaseSalary = 3000, PaymentTypeId = PaymentTypeEnum.MONTHLY, ContratTypeId = EmployeeContratTypeEnum.PERMANENT, EntryDate = DateTime.Today
            };
            Ok(await _db.Service.SaveEmployeeAsync(employee));
            // As the payslip's CalculateBack opens the dialog: the employee handed over, the dialog's view model initialised.
            PaieContext.Items["SelectedEmployeeForSimulation"] = employee;
            var vm = new CaculateBackViewModel();
            vm.Initialize();
            var done = new TaskCompletionSource<bool>();
            vm.PropertyChanged += (o, e) => { if (e.PropertyName == nameof(vm.BaseSalary)) done.TrySetResult(true); };

            // The simulation starts with the open period (March), so the professional expenses come from the rate bands.
            // Base 5587.19, under the 6000 CNSS ceiling: 4.48% + 0.19% + AMO 2.26% = 6.93% = 387.19; under 78000 / 12
            // the expenses are 35% = 1955.52 (under the 2500 cap); taxable net 5587.19 - 387.19 - 1955.52 = 3244.48,
            // x 12 = 38933.76 in the 0% band; net 5587.19 - 387.19 = 5200, so a target net of 5200 is a base of 5587.19.
            vm.NetSalary = 5200;
            vm.CalculateCommand.Execute(null);
            Assert.Same(done.Task, await Task.WhenAny(done.Task, Task.Delay(TimeSpan.FromMinutes(2))));
            Assert.InRange(vm.BaseSalary, 5587.18, 5587.20);
        }

        [Fact]
        public async Task An_end_of_contract_balance_is_computed_with_the_last_payslip()
        {
            var s = _db.Service;
            var f = await OpenFolderAsync(2046);
            var employee = new Employee
            {
                CompanyId = f.Company.Id, SettingProfileId = f.Profile.Id, RegimeId = f.Regime.Id, FirstName = "Karim", LastName = "Tazi", CNSS = "100200302",
                BaseSalary = 6500, PaymentTypeId = PaymentTypeEnum.MONTHLY, ContratTypeId = EmployeeContratTypeEnum.PERMANENT, EntryDate = new DateTime(2045, 3, 1)
            };
            Ok(await s.SaveEmployeeAsync(employee));
            var slip = await MarchSlipAsync(f.Year, f.March, employee);
            slip.NumberOfDays = 26;
            slip.FixSalary = 6500;
            Ok(await s.SaveEmployeeBulletinAsync(slip));
            // A dismissal without agreement, with damages, one month and 13 days of notice, saved as the balance dialog saves it.
            Ok(await s.SaveAccountBalanceAsync(new AccountBalance
            {
                BulletinId = slip.Id, EndDate = new DateTime(2046, 3, 31), IsFired = true, IsHard = true, NoticeMounths = 1, NoticeDays = 13
            }));

            var vm = await CalculateAsync(Ok(await s.GetEmployeeBulletinsAsync(slip.Id)).Single());

            // 2045-03-01 to 2046-03-31 = 395 days / 365, rounded up to 2 years (no seniority bonus under 2 years):
            // 2 x 96 h = 192 h / 8 = 24 days, 6500 x 24 / 26 = 6000; damages 1.5 months x 2 years x 6500 = 19500;
            // notice (1 + 13 / 26) x 6500 = 9750
            Assert.Equal(6000, vm.AccountBalance.IndemnityAmount);
            Assert.Equal(19500, vm.AccountBalance.DamageAmount);
            Assert.Equal(9750, vm.AccountBalance.NoticeAmount);
            // notice is taxed with the month, indemnity and damages are not: taxable gross 6500 + 9750 = 16250;
            // employee CNSS on the 6000 ceiling 268.80 + 11.40, AMO 2.26% of 16250 = 367.25, total 647.45;
            // expenses 25% capped at 2500; taxable net 16250 - 647.45 - 2500 = 13102.55, x 12 in the 34% band: 4454.87 - 22000 / 12 = 2621.53;
            // net 16250 - 647.45 - 2621.53 + 6000 + 19500 = 38481.02, rounded up to 38482; gross 16250 + 6000 + 19500 = 41750
            Assert.Equal(16250, vm.TaxableGrossSalary, 2);
            Assert.Equal(2621.53, vm.IncomeTax, 2);
            Assert.Equal(38482, vm.NetSalary);
            Assert.Equal(41750, vm.GrossSalary, 2);
            var saved = Ok(await s.GetAccountBalancesAsync(slip.Id)).Single();
            Assert.Equal(6000, saved.IndemnityAmount);
            Assert.Equal(19500, saved.DamageAmount);
        }

        [Fact]
        public async Task The_month_s_DAMANCOM_file_is_built_from_the_pre_established_file_and_the_validated_slips()
        {
            var s = _db.Service;
            var f = await OpenFolderAsync(2047);
            PaieContext.Current.Company.CNSS = "7654321";
            // One insured already declared (in the pre-established file, registered), one new entrant (no situation yet).
            var declared = new Employee
            {
                CompanyId = f.Company.Id, SettingProfileId = f.Profile.Id, RegimeId = f.Regime.Id, FirstName = "Salma", LastName = "Idrissi", CNSS = "100200310",
                CIN = "AB123456", ChildrenNumber = 2, SituationId = EmployeeSituationEnum.INCOMING, BaseSalary = 5000.15, PaymentTypeId = PaymentTypeEnum.MONTHLY,
                ContratTypeId = EmployeeContratTypeEnum.PERMANENT, EntryDate = new DateTime(2046, 1, 1)
            };
            var entrant = new Employee
            {
                CompanyId = f.Company.Id, SettingProfileId = f.Profile.Id, RegimeId = f.Regime.Id, FirstName = "Youssef", LastName = "Amrani", CNSS = "100200311",
                CIN = "CD654321", BaseSalary = 9000, PaymentTypeId = PaymentTypeEnum.MONTHLY, ContratTypeId = EmployeeContratTypeEnum.PERMANENT, EntryDate = new DateTime(2047, 3, 1)
            };
            foreach (var employee in new[] { declared, entrant })
            {
                var slip = await ComputedMarchSlipAsync(f.Year, f.March, employee);
                Assert.True((await s.ValidateEmployeeBulletinAsync(slip.Id, true)).IsOperationSuccess);
            }
            // The pre-established file as the CNSS hands it over, in the widths DamancomHelper reads.
            var a01 = "A01" + "7654321" + "204703" + "FOLDER 2047".PadRight(40) + "SERVICES".PadRight(40) + "1 RUE DE FES".PadRight(120) + "RABAT".PadRight(20)
                      + "10000 " + "01" + "20470401" + "20470410";
            var file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "PE_7654321_204703.txt");
            System.IO.File.WriteAllLines(file, new[]
            {
                "A00" + "20470301123456" + "A0" + new string(' ', 241),
                a01,
                "A02" + "7654321" + "204703" + "100200310" + "IDRISSI SALMA".PadRight(60) + "02" + "032000" + "001000" + "031000",
                // A03 totals: 1 insured, 2 children, AF to pay 320.00, to deduct 10.00, net 310.00, registration numbers' sum
                "A03" + "7654321" + "204703" + "000001" + "000002" + "000000032000" + "000000001000" + "000000031000" + "000000100200310"
            });

            // As DamancomViewModel chains it: the pre-established file read, the period's CNSS lines, then B00..B06.
            var pree = DamancomHelper.GetPreestablished(file);
            Assert.Equal(320, pree.A03.N_T_AF_A_Payer / 100);
            Assert.Equal(10, pree.A03.N_T_AF_A_Deduire / 100);
            Assert.Equal(310, pree.A03.N_T_AF_Net_A_Payer / 100);
            Assert.Equal(100200310, pree.A03.N_T_Num_Imma);
            var lines = (await PaieContext.Current.GetBulletinCnsssAsync(f.March.Id)).Select(c => new BulletinCnssViewModel(c)).ToList();
            var period = pree.A01.L_Periode;
            var bds = new Bds { B00 = new B_Type_1 { N_Identif_Transfert = pree.A00.N_Identif_Transfert }, B01 = DamancomHelper.GetB01(pree) };
            bds.B02 = DamancomHelper.GetB02(lines, period);
            bds.B03 = DamancomHelper.GetB03(bds.B02, period);
            bds.B04 = DamancomHelper.GetB04(lines, period);
            bds.B05 = DamancomHelper.GetB05(bds.B04, period);
            bds.B06 = DamancomHelper.GetB06(bds.B03, bds.B05, period);
            var bdsLines = bds.GetBdsLines();

            Assert.Equal(7, bdsLines.Count);
            Assert.All(bdsLines, l => Assert.Equal(260, l.Length));
            Assert.Equal("B0020470301123456B0", bdsLines[0].TrimEnd());
            Assert.Equal("B01" + a01.Substring(3), bdsLines[1]);
            // declared: family allowances 6.4% of 5000.15 = 320.01; 26 days, 5000.15 real and capped (ceiling 6000), no exit situation;
            // control 100200310 + 26 + 500015 + 500015 = 101200366
            Assert.Equal("B027654321204703100200310" + "Idrissi Salma".PadRight(60) + "02" + "032001" + "000000" + "000000" + "000000" + "26"
                         + "0000000500015" + "000500015" + "  " + "0000000000101200366", bdsLines[2].TrimEnd());
            Assert.Equal("B037654321204703" + "000001" + "000002" + "000000032001" + "000000000000" + "000000000000" + "000000100200310" + "000000000000"
                         + "000026" + "000000000500015" + "0000000500015" + "0000000000101200366", bdsLines[3].TrimEnd());
            // entrant: 9000.00 real, 6000.00 capped; control 100200311 + 26 + 900000 + 600000 = 101700337
            Assert.Equal("B047654321204703100200311" + "Amrani Youssef".PadRight(60) + "CD654321" + "26" + "0000000900000" + "000600000"
                         + "0000000000101700337", bdsLines[4].TrimEnd());
            Assert.Equal("B057654321204703" + "000001" + "000000100200311" + "000026" + "000000000900000" + "0000000600000" + "0000000000101700337", bdsLines[5].TrimEnd());
            // totals: 2 insured, 100200310 + 100200311 = 200400621, 52 days, 14000.15 real, 11000.15 capped, 101200366 + 101700337 = 202900703
            Assert.Equal("B067654321204703" + "000002" + "000000200400621" + "000052" + "000000001400015" + "0000001100015" + "0000000000202900703", bdsLines[6].TrimEnd());
        }

        [Fact]
        public async Task The_yearly_9421_income_tax_declaration_is_written_for_two_employees()
        {
            var f = await OpenFolderAsync(2048);
            var company = PaieContext.Current.Company;
            company.TaxIdentifier = "1234567";
            company.CNSS = "7654321";
            company.AdresseLine1 = "1 rue de Fes";
            company.Municipality = new Municipality { Code = "141", Name = "Rabat" };
            foreach (var (first, last, cnss, salary) in new[] { ("Hind", "Berrada", "100200320", 5000.0), ("Adil", "Chraibi", "100200321", 9000.0) })
            {
                await ComputedMarchSlipAsync(f.Year, f.March, new Employee
                {
                    CompanyId = f.Company.Id, SettingProfileId = f.Profile.Id, RegimeId = f.Regime.Id, FirstName = first, LastName = last, CNSS = cnss,
                    CIN = "K" + cnss.Substring(3), AdresseLine1 = "2 avenue Hassan II", FamilySituationId = FamilySituationEnum.SINGLE, BaseSalary = salary,
                    PaymentTypeId = PaymentTypeEnum.MONTHLY, ContratTypeId = EmployeeContratTypeEnum.PERMANENT, EntryDate = new DateTime(2047, 1, 1)
                });
            }

            // As the dialog's Save runs it: the declaration generated, no control error, then serialized (the file dialog and the opening stay in the window).
            var vm = new IRTeledeclarationViewModel();
            vm.Initialize(null);
            await (Task)typeof(IRTeledeclarationViewModel).GetMethod("GenerateSalaryHandler", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(vm, null);
            Assert.Empty(vm.ControlErrors);
            var traitement = (TraitementEtSalaire)typeof(IRTeledeclarationViewModel).GetField("traitement", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(vm);
            var xml = new System.IO.StringWriter();
            new System.Xml.Serialization.XmlSerializer(typeof(TraitementEtSalaire)).Serialize(xml, traitement);
            var doc = System.Xml.Linq.XDocument.Parse(xml.ToString()).Root;
            string V(System.Xml.Linq.XElement e, string name) => e.Element(name).Value;
            var people = doc.Element("listPersonnelPermanent").Elements("PersonnelPermanent").ToList();
            Assert.Equal(new[] { "100200320", "100200321" }, people.Select(p => V(p, "numCNSS")));
            // 5000: expenses 35% (5000 <= 78000 x 26 days / 312) = 1750; CNSS 4.48% + 0.19% + AMO 2.26% = 346.50;
            // net taxable 5000 - 346.50 - 1750 = 2903.50, x 12 = 34842 in the exempt band: no tax
            Assert.Equal(new[] { "5000", "1750", "346.5", "2903.5", "0", "26", "TPP.35.2009" },
                new[] { "mtRevenuBrutImposable", "mtFraisProfess", "mtTotalDeduction", "mtRevenuNetImposable", "irPreleve", "periode" }.Select(n => V(people[0], n))
                    .Append(people[0].Element("refTaux").Element("code").Value));
            // 9000: expenses 25% = 2250; CNSS on the 6000 ceiling 280.20 + AMO 203.40 = 483.60; net taxable 9000 - 483.60 - 2250 = 6266.40,
            // x 12 = 75196.80 in the 20% band: 1253.28 - 10000 / 12 = 419.95
            Assert.Equal(new[] { "9000", "2250", "483.6", "6266.4", "419.95", "26", "TPP.25.2009" },
                new[] { "mtRevenuBrutImposable", "mtFraisProfess", "mtTotalDeduction", "mtRevenuNetImposable", "irPreleve", "periode" }.Select(n => V(people[1], n))
                    .Append(people[1].Element("refTaux").Element("code").Value));
            // totals: 14000 gross, 2903.50 + 6266.40 = 9169.90 net taxable, 346.50 + 483.60 = 830.10 deductions, 419.95 tax, 2 employees
            Assert.Equal(new[] { "1234567", "2048", "141", "2", "2", "14000", "9169.9", "830.1", "419.95", "14000", "14000" },
                new[] { "identifiantFiscal", "annee" }.Select(n => V(doc, n)).Append(doc.Element("commune").Element("code").Value)
                    .Concat(new[] { "effectifTotal", "nbrPersoPermanent", "totalMtRevenuBrutImposablePP", "totalMtRevenuNetImposablePP",
                        "totalMtTotalDeductionPP", "totalMtIrPrelevePP", "montantPermanent", "totalSommePayeRTS" }.Select(n => V(doc, n))));
        }
    }
}
