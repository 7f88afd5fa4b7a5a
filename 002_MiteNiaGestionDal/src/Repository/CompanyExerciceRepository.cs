/*
 * Ties company exercise rows to the four company exercise procedures. It adds a company-scoped
 * lookup with an optional flag for the current exercise.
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
    public class CompanyExerciceRepository : Repository<CompanyExerciceDao>
    {
        public CompanyExerciceRepository(string connectionString) : base(connectionString)
        {
            CreateSoredProcedure = "ps_smg_company_exercice_i";
            UpdateSoredProcedure = "ps_smg_company_exercice_u";
            SelectSoredProcedure = "ps_smg_company_exercice_s";
            DeleteSoredProcedure = "ps_smg_company_exercice_d";
        }

        public async Task<List<CompanyExerciceDao>> GetAllByCompanyAsync(int? companyId, bool? current)
        {
            using (IDbConnection db = Connection)
            {
                // Current is a nullable bool, so callers can pass true, false or null, and the
                // procedure gets each value as given. CompanyId may also be null.
                var result = await db.QueryAsync<CompanyExerciceDao>(SelectSoredProcedure, new { CompanyId = companyId, Current = current }, commandType: CommandType.StoredProcedure);
                db.Close();
                return result.ToList();
            }
        }
    }
}
