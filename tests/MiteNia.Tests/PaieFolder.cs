/*
 * Builds a separate company folder for one test through the service's own SaveCompanyAsync, with a
 * bank account and a current fiscal year starting in March. Ok turns a ServiceMessage into its
 * list, or fails the test with the message's error text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MiteNia.Common.Communication;
using MiteNia.Paie.Service;
using MiteNia.Paie.Service.Data;
using MiteNia.Paie.Service.Data.Enum;
using Xunit;

namespace MiteNia.Tests
{
    /// <summary>A company folder of its own for one test, made as the program makes it, with its current fiscal year.</summary>
    public static class PaieFolder
    {
        public static async Task<Company> CreateAsync(MiteNiaPaieService service, int year = 2026, Guid? bankId = null)
        {
            // A new bank is saved on each call unless an Id is passed. Its alias and name carry
            // the year.
            var bank = bankId ?? Ok(await service.SaveBankAsync(new Bank { Alias = "B" + year, Name = "Bank " + year })).Single().Id;
            // The random eight-character suffix keeps folder names from clashing in the shared
            // database. March as current period is asserted in PaieFolderTests.
            var company = new Company
            {
                Name = "Folder " + Guid.NewGuid().ToString("N").Substring(0, 8),
                Exercice = new CompanyExercice { StartDate = new DateTime(year, 1, 1), EndDate = new DateTime(year, 12, 31), CurrentPeriod = MonthsEnum.March },
                CompanyBanks = new List<CompanyBank>()
            };
            company.CompanyBanks.Add(new CompanyBank { BankId = bank, AccountNumber = "0011", Agency = "Centre" });
            Ok(await service.SaveCompanyAsync(company));
            return company;
        }

        public static List<T> Ok<T>(ServiceMessage<T> message)
        {
            // A failure shows ErrorMessage as the assertion text.
            Assert.True(message.IsOperationSuccess, message.ErrorMessage);
            return message.List;
        }
    }
}
