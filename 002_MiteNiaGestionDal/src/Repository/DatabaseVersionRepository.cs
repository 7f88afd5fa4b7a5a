/*
 * Fetches the database version row marked as current by calling the select stored procedure with a
 * current_version flag. It returns the first row, or null when the procedure yields none.
 */
using System;
using System.Threading.Tasks;
using System.Data;
using System.Linq;

using Dapper;

using MiteNia.Common.Pattern;
using MiteNia.Gestion.Dal.Dao;

namespace MiteNia.Gestion.Dal.Repository
{
    public class DatabaseVersionRepository : Repository<DatabaseVersionDao>
    {
        public DatabaseVersionRepository(string connectionString)
            : base(connectionString)
        {
            CreateSoredProcedure = "ps_smg_database_version_i";
            UpdateSoredProcedure = "ps_smg_database_version_u";
            SelectSoredProcedure = "ps_smg_database_version_s";
            DeleteSoredProcedure = "ps_smg_database_version_d";
        }

        public async Task<DatabaseVersionDao> GetCurrentVersion()
        {
            using (IDbConnection db = Connection)
            {
                var data = new
                {
                    current_version = true,
                };

                // FirstOrDefault takes only the first row when several come back and gives null
                // when none do, so callers must handle a null version.
                var result = (await db.QueryAsync<DatabaseVersionDao>(SelectSoredProcedure, data, null, null, CommandType.StoredProcedure)).FirstOrDefault();

                db.Close();

                return result;
            }
        }
    }
}
