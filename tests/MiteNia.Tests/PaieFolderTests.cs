/*
 * Covers the folder-level side of payroll against the shared database: users and login, company
 * rights, folders with their banks, fiscal years, periods and default holidays, the reference
 * lists, and settings profiles. Each test makes its own company through PaieFolder.CreateAsync,
 * and each login gets a random suffix, because the database is only rebuilt once per run. The
 * profile test first fills every part of the default profile. It then checks that a newly saved
 * profile holds the same values, so the order of its saves matters.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using MiteNia.Common.Cryptography;
using MiteNia.Paie.Service.Data;
using MiteNia.Paie.Service.Data.Enum;
using Xunit;
using static MiteNia.Tests.PaieFolder;

namespace MiteNia.Tests
{
    /// <summary>Users, company folders, fiscal years, holidays, reference lists, settings profiles.</summary>
    [Collection("Paie")]
    public class PaieFolderTests
    {
        private readonly PaieDatabase _db;

        public PaieFolderTests(PaieDatabase db)
        {
            _db = db;
        }

        [Fact]
        public async Task A_user_logs_in_and_gets_rights_on_a_new_company_folder_with_its_year_periods_and_holidays()
        {
            var s = _db.Service;
            // The random suffix keeps the login unique within the shared database.
            var login = "u" + Guid.NewGuid().ToString("N").Substring(0, 8);
            var user = new User { Name = "Amal", Login = login, Email = login + "@x.ma", Function = "RH" };
            // The salt is a SHA-256 of login plus email, and the stored password is the salted
            // hash of the plain text. CheckLogin is given the plain text.
            user.Salt = Hash.GenerateSHA256String(user.Login + user.Email);
            user.Password = Hash.GenerateSHA256String("123456", user.Salt);
            Ok(await s.SaveUserAsync(user));
            Assert.Equal(user.Id, Ok(await s.CheckLogin(login, "123456")).Single().Id);
            Assert.False((await s.CheckLogin(login, "654321")).IsOperationSuccess);

            // Saving a new hash replaces the old password, so the old one is refused afterwards.
            user.Password = Hash.GenerateSHA256String("secret", user.Salt);
            Ok(await s.SaveUserAsync(user));
            Assert.False((await s.CheckLogin(login, "123456")).IsOperationSuccess);
            Assert.Equal(login, Ok(await s.CheckLogin(login, "secret")).Single().Login);

            var company = await PaieFolder.CreateAsync(s, 2026);
            // The right is first saved with Full access.
            var saved = Ok(await s.SaveCompanyRightAsync(new CompanyRight { CompanyId = company.Id, UserId = user.Id, Access = AccessTypeEnum.Full })).Single();
            // Saved again as the rights screen saves it, the right changes in place.
            saved.Access = AccessTypeEnum.Read;
            Ok(await s.SaveCompanyRightAsync(saved));
            // There is still a single right for this user, now Read, so the second save updated
            // the existing row.
            var right = Ok(await s.GetCompanyRightsAsync(null, user.Id)).Single();
            Assert.Equal(company.Id, right.CompanyId);
            Assert.Equal(AccessTypeEnum.Read, right.Access);

            Assert.Contains(Ok(await s.GetCompanysAsync(null)), c => c.Id == company.Id && c.Name == company.Name);
            var bank = Ok(await s.GetCompanyBanksAsync(company.Id)).Single();
            Assert.Equal("0011", bank.AccountNumber);

            // The year created with the folder is the current one and starts on the first day of
            // the given year.
            var year = Ok(await s.GetCompanyExercicesAsync(company.Id, true)).Single();
            Assert.Equal(new DateTime(2026, 1, 1), year.StartDate);
            var periods = Ok(await s.GetCompanyExercicePeriodsAsync(year.Id));
            // The year has twelve monthly periods, and March is current as CreateAsync set it.
            Assert.Equal(12, periods.Count);
            Assert.Equal(MonthsEnum.March, periods.Single(p => p.IsCurrent).Months);
            // The year gets default holidays, one of them on its first day, and as many as
            // GetDefaultHolidaysListAsync gives for the company.
            var holidays = Ok(await s.GetSettingBasisHolidayssAsync(year.Id));
            Assert.Contains(holidays, h => h.StartDate == new DateTime(2026, 1, 1));
            Assert.Equal(holidays.Count, Ok(await s.GetDefaultHolidaysListAsync(company.Id)).Count);

            // a period saved as current is its year's only current one, a year the company's
            var april = periods.Single(p => p.Months == MonthsEnum.April);
            // Saving April as current must clear March, because the current-period query then
            // returns a single row.
            april.IsCurrent = true;
            Ok(await s.SaveCompanyExercicePeriodAsync(april));
            Assert.Equal(april.Id, Ok(await s.GetCompanyExercicePeriodsAsync(year.Id, true)).Single().Id);
            // A second year saved as current replaces the first as the company's one current year.
            var next = new CompanyExercice { CompanyId = company.Id, StartDate = new DateTime(2027, 1, 1), EndDate = new DateTime(2027, 12, 31), IsCurrent = true };
            Ok(await s.SaveCompanyExerciceAsync(next));
            Assert.Equal(next.Id, Ok(await s.GetCompanyExercicesAsync(company.Id, true)).Single().Id);
            // May is saved as current in a year that is no longer current. The rule holds within
            // each year, and the new year's own current period is January.
            var may = periods.Single(p => p.Months == MonthsEnum.May);
            may.IsCurrent = true;
            Ok(await s.SaveCompanyExercicePeriodAsync(may));
            Assert.Equal(may.Id, Ok(await s.GetCompanyExercicePeriodsAsync(year.Id, true)).Single().Id);
            Assert.Equal(MonthsEnum.January, Ok(await s.GetCompanyExercicePeriodsAsync(next.Id, true)).Single().Months);
            // Saving the first year as current again switches the company back to it.
            year.IsCurrent = true;
            Ok(await s.SaveCompanyExerciceAsync(year));
            Assert.Equal(year.Id, Ok(await s.GetCompanyExercicesAsync(company.Id, true)).Single().Id);

            // Deleting the company removes it from the company list.
            Ok(await s.DeleteCompanyAsync(company.Id));
            Assert.DoesNotContain(Ok(await s.GetCompanysAsync(null)), c => c.Id == company.Id);
        }
        [Fact]
        public async Task Reference_lists_are_saved_listed_and_deleted()
        {
            var s = _db.Service;
            var company = await PaieFolder.CreateAsync(s, 2027);
            // Banks, cities, categories, regimes, tags, payment methods and hour types are listed
            // without a company, so those checks use Contains. Departments, functions and
            // municipalities are scoped to this test's company or city, so Single works for them.
            var bank = Ok(await s.SaveBankAsync(new Bank { Alias = "CIH", Name = "CIH Bank" })).Single();
            var city = Ok(await s.SaveCityAsync(new City { Name = "Fès" })).Single();
            Ok(await s.SaveMunicipalityAsync(new Municipality { Name = "Agdal", Code = "FA", CityId = city.Id }));
            Ok(await s.SaveDepartementAsync(new Departement { Name = "Paie", CompanyId = company.Id }));
            Ok(await s.SaveFunctionAsync(new Function { Name = "Comptable", CompanyId = company.Id }));
            Ok(await s.SaveEmployeeCategoryAsync(new EmployeeCategory { Name = "Cadre", TaxValue = 20 }));
            Ok(await s.SaveEmployeeRegimeAsync(new EmployeeRegime { Name = "Mensuel" }));
            Ok(await s.SaveEmployeeTagAsync(new EmployeeTag { Name = "Siège" }));
            Ok(await s.SavePaymentMethodAsync(new PaymentMethod { Name = "Virement" }));
            Ok(await s.SaveAdditionalHoursTypeAsync(new AdditionalHoursType { Designation = "Nuit", Rate = 50 }));

            Assert.Contains(Ok(await s.GetBanksAsync()), b => b.Id == bank.Id && b.Alias == "CIH");
            Assert.Contains(Ok(await s.GetCitysAsync()), c => c.Name == "Fès");
            Assert.Equal("Agdal", Ok(await s.GetMunicipalitiesAsync(city.Id)).Single().Name);
            Assert.Equal("Paie", Ok(await s.GetDepartementsAsync(company.Id)).Single().Name);
            Assert.Equal("Comptable", Ok(await s.GetFunctionsAsync(company.Id)).Single().Name);
            Assert.Contains(Ok(await s.GetEmployeeCategorysAsync()), c => c.Name == "Cadre" && c.TaxValue == 20);
            Assert.Contains(Ok(await s.GetEmployeeRegimesAsync()), r => r.Name == "Mensuel");
            Assert.Contains(Ok(await s.GetEmployeeTagsAsync()), t => t.Name == "Siège");
            Assert.Contains(Ok(await s.GetPaymentMethodsAsync()), m => m.Name == "Virement");
            Assert.Contains(Ok(await s.GetAdditionalHoursTypesAsync()), t => t.Designation == "Nuit" && t.Rate == 50);

            // Saving the returned bank with a new name updates the row with the same Id, which the
            // next line reads back.
            bank.Name = "CIH";
            Ok(await s.SaveBankAsync(bank));
            Assert.Equal("CIH", Ok(await s.GetBanksAsync()).Single(b => b.Id == bank.Id).Name);
            Ok(await s.DeleteBankAsync(bank.Id));
            Assert.DoesNotContain(Ok(await s.GetBanksAsync()), b => b.Id == bank.Id);
        }

        [Fact]
        public async Task A_new_settings_profile_copies_every_part_of_the_default_one()
        {
            var s = _db.Service;
            var company = await PaieFolder.CreateAsync(s, 2028);
            var regime = Ok(await s.SaveEmployeeRegimeAsync(new EmployeeRegime { Name = "Horaire" })).Single();
            // The default profile exists as soon as the company does. Every part is saved under
            // its Id before the copy is created.
            var profile = Ok(await s.GetSettingProfilesAsync(company.Id)).Single(p => p.IsDefault);
            var p0 = profile.Id;
            Ok(await s.SaveSettingBasisAsync(new SettingBasis { ProfileId = p0, HoursPerDay = 8, DaysPerMonths = 26, NumberOfHolidayPeerMounths = 1.5 }));
            Ok(await s.SaveSettingCnssAsync(new SettingCnss { ProfileId = p0, AffiliateNumber = "123", ShortTermSalaryBenefit = 4.48, AnnualCeiling = 72000, HasAmo = true, AmoWage = 2.26 }));
            Ok(await s.SaveSettingIncomeTaxParamsAsync(new SettingIncomeTaxParams { ProfileId = p0, CeilingFreshDeduction = 2500, FamilyAllowanceDeduction = 30, IncomeTaxAccount = "4452" }));
            // Two tax bands: up to 2500 at 0, then 2500.01 to 4166.67 at 10 with 250 deducted.
            Ok(await s.SaveSettingIncomeTaxRateBandListAsync(new System.Collections.Generic.List<SettingIncomeTaxRateBand>
            {
                new SettingIncomeTaxRateBand { ProfileId = p0, Start = 0, End = 2500, Rate = 0, From = new DateTime(2028, 1, 1), To = new DateTime(2028, 12, 31) },
                new SettingIncomeTaxRateBand { ProfileId = p0, Start = 2500.01, End = 4166.67, Rate = 10, DeductAmount = 250, From = new DateTime(2028, 1, 1), To = new DateTime(2028, 12, 31) }
            }));
            Ok(await s.SaveSettingProRateBandAsync(new SettingProRateBand { ProfileId = p0, RegimeId = regime.Id, Max = 6500, Rate = 35 }));
            Ok(await s.SaveSettingIndemnityBonusAsync(new SettingIndemnityBonus { ProfileId = p0, Type = IndemnityBonusTypeEnum.BONUS, Designation = "Prime de rendement", IsIrTaxable = true, IsCnssTaxable = true }));
            Ok(await s.SaveSettingSocialOrganizationAsync(new SettingSocialOrganization { ProfileId = p0, Designation = "CIMR", WageShare = 6, EmployerContribution = 7.8, IsRetirement = true }));
            Ok(await s.SaveSettingOptionsAsync(new SettingOptions { ProfileId = p0, SeniorityAuto = true, BulletinModelId = 2 }));

            // Saving a new profile copies each part of the default, and the loop checks both Ids
            // for the same values.
            var copy = new SettingProfile { CompanyId = company.Id, Designation = "2028", Date = new DateTime(2028, 1, 1) };
            Ok(await s.SaveSettingProfileAsync(copy));
            Assert.Equal(2, Ok(await s.GetSettingProfilesAsync(company.Id)).Count);
            foreach (var id in new[] { p0, copy.Id })
            {
                Assert.Equal(26, Ok(await s.GetSettingBasissAsync(id)).Single().DaysPerMonths);
                var cnss = Ok(await s.GetSettingCnsssAsync(id)).Single();
                Assert.Equal(72000, cnss.AnnualCeiling);
                Assert.Equal(2.26, cnss.AmoWage);
                Assert.Equal("4452", Ok(await s.GetSettingIncomeTaxParamsAsync(id)).Single().IncomeTaxAccount);
                // The bands are ordered by Start so the comparison does not depend on the order
                // the service returns them in.
                Assert.Equal(new[] { 0d, 10 }, Ok(await s.GetSettingIncomeTaxRateBandsAsync(id)).OrderBy(b => b.Start).Select(b => b.Rate));
                Assert.Equal(6500, Ok(await s.GetSettingProRateBandsAsync(id)).Single().Max);
                Assert.Equal("Prime de rendement", Ok(await s.GetSettingIndemnityBonussAsync(id)).Single().Designation);
                Assert.Equal(7.8, Ok(await s.GetSettingSocialOrganizationsAsync(id)).Single().EmployerContribution);
                Assert.Equal(2, Ok(await s.GetSettingOptionssAsync(id)).Single().BulletinModelId);
            }
        }
        [Fact]
        public async Task Login_is_refused_to_an_unknown_name_and_to_a_blocked_account_even_with_its_password()
        {
            var s = _db.Service;
            var login = "b" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // IsBlocked is set when the user is saved, so even the correct password is refused,
            // with a message containing bloqué.
            var user = new User { Name = "Blocked", Login = login, Email = "b@x.ma", IsBlocked = true, Salt = Hash.GenerateSHA256String(login) };
            user.Password = Hash.GenerateSHA256String("123456", user.Salt);
            Ok(await s.SaveUserAsync(user));
            var blocked = await s.CheckLogin(login, "123456");
            Assert.False(blocked.IsOperationSuccess);
            Assert.Contains("bloqué", blocked.ErrorMessage);
            // An unknown login fails with a different message, one containing incorrect, so the
            // two cases can be told apart.
            var unknown = await s.CheckLogin("nobody-" + login, "123456");
            Assert.False(unknown.IsOperationSuccess);
            Assert.Contains("incorrect", unknown.ErrorMessage);
        }
    }
}
