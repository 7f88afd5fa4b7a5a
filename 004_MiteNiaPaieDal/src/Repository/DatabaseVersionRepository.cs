/*
 * Reads database version records through stored procedures. GetCurrentVersion asks the select
 * procedure for the current entry and returns one record.
 */
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Dapper;
using MiteNia.Common.Pattern;
using MiteNia.Paie.Dal.Dao;
using MiteNia.Paie.Dal.Repository.Interfaces;

namespace MiteNia.Paie.Dal.Repository
{
    public class DatabaseVersionRepository : Repository<DatabaseVersionDao>, IDatabaseVersionRepository
    {
        public DatabaseVersionRepository(string connectionString)
            : base(connectionString)
        {
            CreateSoredProcedure = "ps_smp_database_version_i";
            UpdateSoredProcedure = "ps_smp_database_version_u";
            SelectSoredProcedure = "ps_smp_database_version_s";
            DeleteSoredProcedure = "ps_smp_database_version_d";
        }

        #region Public Method


        public async Task<DatabaseVersionDao> GetCurrentVersion()
        {
            using (var db = Connection)
            {
                // The parameter current = true is fixed. FirstOrDefault returns null when no row
                // comes back, and takes only the first row when several do.
                return (await db.QueryAsync<DatabaseVersionDao>(SelectSoredProcedure,
                    new { current = true },
                    commandType: CommandType.StoredProcedure)).FirstOrDefault();
            }
        }
        #endregion

    }
}
