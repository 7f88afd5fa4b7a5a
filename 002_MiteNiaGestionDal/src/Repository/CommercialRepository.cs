/*
 * Serves commercial records through the four commercial stored procedures. It adds a select that
 * filters by an optional record id and an optional company id.
 */
using Dapper;
using MiteNia.Common.Pattern;
using MiteNia.Gestion.Dal.Dao;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;

namespace MiteNia.Gestion.Dal.Repository
{
    public class CommercialRepository : Repository<CommercialDao>
    {
        public CommercialRepository(string connectionString) : base(connectionString)
        {
            CreateSoredProcedure = "ps_smg_commercial_i";
            UpdateSoredProcedure = "ps_smg_commercial_u";
            SelectSoredProcedure = "ps_smg_commercial_s";
            DeleteSoredProcedure = "ps_smg_commercial_d";
        }

        public async Task<List<CommercialDao>> GetAllAsync(int? id, int? companyId)
        {
            using (IDbConnection db = Connection)
            {
                // Both filters reach the procedure even when they are null. The whole result is
                // copied into a list before the connection is closed.
                var result = await db.QueryAsync<CommercialDao>(SelectSoredProcedure, new { Id = id, CompanyId = companyId }, commandType: CommandType.StoredProcedure);
                db.Close();
                return result.ToList();
            }
        }
    }
}
