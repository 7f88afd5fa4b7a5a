/*
 * Sets the warehouse stored procedure names and overrides the inherited GetAllAsync to send its
 * integer argument to the select procedure as CompanyId.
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
    public class WarehouseRepository : Repository<WarehouseDao>
    {
        public WarehouseRepository(string connectionString) : base(connectionString)
        {
            CreateSoredProcedure = "ps_smg_warehouse_i";
            UpdateSoredProcedure = "ps_smg_warehouse_u";
            SelectSoredProcedure = "ps_smg_warehouse_s";
            DeleteSoredProcedure = "ps_smg_warehouse_d";
        }

        /// <summary>
        /// Default arguments come from the static type at the call site, so a call through a base
        /// reference uses the base's default rather than this null; the value is passed as
        /// CompanyId.
        /// </summary>
        public override async Task<List<WarehouseDao>> GetAllAsync(int? companyId = null)
        {
            using (IDbConnection db = Connection)
            {
                var result = (await db.QueryAsync<WarehouseDao>(SelectSoredProcedure, new
                {
                    CompanyId = companyId
                }, commandType: CommandType.StoredProcedure)).ToList();
                db.Close();
                return result;
            }
        }
    }
}
