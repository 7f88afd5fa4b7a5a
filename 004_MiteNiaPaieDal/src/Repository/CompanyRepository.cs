/*
 * Reads and writes companies through four stored procedures named in the constructor. Map picks
 * the company's own fields, including its foreign-key ids, into an anonymous object. GetAllAsync
 * runs the select procedure and attaches each row's municipality, city, bank and exercise to the
 * company. DeleteForBackUpAsync calls the delete procedure directly with a single id.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Dapper;
using MiteNia.Common.Pattern;
using MiteNia.Paie.Dal.Dao;
using MiteNia.Paie.Dal.Dao.Enum;
using MiteNia.Paie.Dal.Repository.Interfaces;

namespace MiteNia.Paie.Dal.Repository
{
    public class CompanyRepository : Repository<CompanyDao>, ICompanyRepository
    {
        #region Constructor

        public CompanyRepository(string connectionString)
            : base(connectionString)
        {
            CreateSoredProcedure = "ps_smp_company_i";
            UpdateSoredProcedure = "ps_smp_company_u";
            SelectSoredProcedure = "ps_smp_company_s";
            DeleteSoredProcedure = "ps_smp_company_d";
        }
        #endregion

        #region Override method


        /// <summary>
        /// Only the company's own columns appear here. The Municipality, Bank and Exercice objects
        /// filled by GetAllAsync are left out, so related rows are referenced only through key
        /// values such as MunicipalityId and BankId.
        /// </summary>
        public override object Map(CompanyDao item)
        {
            return new
            {
                item.Id,
                item.LegalForm,
                item.Name,
                item.LegalStatusId,
                item.AdresseLine1,
                item.AdresseLine2,
                item.MunicipalityId,
                item.Zip,
                item.Phone,
                item.Mobile,
                item.Fax,
                item.Email,
                item.WebSite,
                item.CNSS,
                item.TradeRegister,
                item.TaxIdentifier,
                item.ICE,
                item.Patent,
                item.CIN,
                item.Profession,
                item.BankId,
                item.AccountNumber,
                item.Agency,
                item.LogoUrl,
            };
        }

        #endregion

        #region Public method

        /// <summary>
        /// Obtenir la liste des sociétés
        /// </summary>

        public override async Task<List<CompanyDao>> GetAllAsync(Guid? id = null)
        {
            using (var db = Connection)
            {
                // Dapper splits each row into five objects in type-argument order, by default at
                // each column named Id. The procedure's result must therefore list company,
                // municipality, city, bank and exercise columns in that order, each segment
                // starting with its Id. The verbatim name @Id gives the parameter the name Id.
                return (await db.QueryAsync<CompanyDao, MunicipalityDao, CityDao, BankDao, CompanyExerciceDao, CompanyDao>(SelectSoredProcedure, (company, municipality, city, bank, exercice) =>
                {
                    // The city is attached only when a municipality was read, because it has
                    // nowhere else to go; the company can still end up with a null Municipality.
                    if (municipality != null)
                        municipality.City = city;
                    company.Municipality = municipality;
                    company.Bank = bank;
                    company.Exercice = exercice;
                    return company;
                },
                    new { @Id = id },
                    commandType: CommandType.StoredProcedure)).ToList();
            }
        }

        /// <summary>
        /// Runs the delete procedure for one company, passing the id under the parameter name id.
        /// </summary>
        public async Task<bool> DeleteForBackUpAsync(Guid id)
        {
            using (var db = Connection)
            {
                await db.ExecuteAsync(DeleteSoredProcedure,
                    new { id },
                    commandType: CommandType.StoredProcedure);
            }
            // Returns true whenever ExecuteAsync completes. A failing procedure surfaces as an
            // exception rather than as false, and the affected row count is not checked.
            return true;
        }
        #endregion

    }
}
