/*
 * Reads and writes companies through the company stored procedures. Map flattens a company to its
 * scalar columns. The overridden GetAllAsync rebuilds each company from one joined result set,
 * together with its current exercise and its legal status. The two objects attached on read are
 * not part of what Map returns.
 */
using Dapper;
using MiteNia.Common.Pattern;
using MiteNia.Gestion.Dal.Dao;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;

namespace MiteNia.Gestion.Dal.Repository
{
    public class CompanyRepository : Repository<CompanyDao>
    {
        public CompanyRepository(string connectionString) : base(connectionString)
        {
            CreateSoredProcedure = "ps_smg_company_i";
            UpdateSoredProcedure = "ps_smg_company_u";
            SelectSoredProcedure = "ps_smg_company_s";
            DeleteSoredProcedure = "ps_smg_company_d";
        }

        /// <summary>
        /// Lists 25 scalar fields one by one. CurrentExcerice and LegalStatus, which GetAllAsync
        /// fills in, are left out, and a new company column is only carried if it is added here.
        /// </summary>
        public override object Map(CompanyDao item)
        {
            return new
            {
                Id = item.Id,
                ICE = item.ICE,
                LegalStatusId = item.LegalStatusId,
                Logo = item.Logo,
                Name = item.Name,
                Phone = item.Phone,
                Symbole = item.Symbole,
                TaxIdentifier = item.TaxIdentifier,
                TradeRegister = item.TradeRegister,
                WebSite = item.WebSite,
                Zip = item.Zip,
                Account = item.Account,
                AdresseLine1 = item.AdresseLine1,
                AdresseLine2 = item.AdresseLine2,
                Agency = item.Agency,
                BankId = item.BankId,
                Capital = item.Capital,
                CNSS = item.CNSS,
                Currency = item.Currency,
                Domicile = item.Domicile,
                Email = item.Email,
                Fax = item.Fax,
                Mobile = item.Mobile,
                PatentNumber = item.PatentNumber,
                City = item.City
            };
        }

        public async override Task<List<CompanyDao>> GetAllAsync(int? id = null)
        {
            using (IDbConnection db = Connection)
            {
                // Dapper cuts each row at every column named Id: the first block becomes the
                // company, the second the exercise and the third the legal status. The procedure
                // must return its columns in that order, with each block starting at its own Id.
                var result = await db.QueryAsync<CompanyDao, CompanyExerciceDao, LegalStatusDao, CompanyDao>(SelectSoredProcedure,
                    (customer, exercice, legalStatus) =>
                    {
                        // The lambda's customer parameter is the company. Each row yields one
                        // company with its exercise and legal status attached to it.
                        customer.CurrentExcerice = exercice;
                        customer.LegalStatus = legalStatus;
                        return customer;
                    }, new { Id = id }, splitOn: "Id", commandType: CommandType.StoredProcedure);
                db.Close();
                return result.ToList();
            }
        }
    }
}
