/*
 * Binds company preferences to their four stored procedures and adds a lookup by company id that
 * only code in the same assembly can call.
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
    public class CompanyPreferencesRepository : Repository<CompanyPreferencesDao>
    {
        public CompanyPreferencesRepository(string connectionString) : base(connectionString)
        {
            CreateSoredProcedure = "ps_smg_company_preferences_i";
            UpdateSoredProcedure = "ps_smg_company_preferences_u";
            SelectSoredProcedure = "ps_smg_company_preferences_s";
            DeleteSoredProcedure = "ps_smg_company_preferences_d";
        }

        /// <summary>
        /// Though it is named for one company, it returns every row the select procedure yields for
        /// that id, as a list that may be empty. companyId is non-nullable, so a value is always
        /// sent.
        /// </summary>
        internal async Task<List<CompanyPreferencesDao>> GetByCompanyId(int companyId)
        {
            using (IDbConnection db = Connection)
            {
                var result = await db.QueryAsync<CompanyPreferencesDao>(SelectSoredProcedure, new { CompanyId = companyId }, commandType: CommandType.StoredProcedure);
                db.Close();
                return result.ToList();
            }
        }
    }
}
