/*
 * Sets the stored procedure names for trade commission items and replaces the inherited
 * GetAllAsync so that its integer argument reaches the select procedure as CommissionId.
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
    public class TradeCommissionItemRepository : Repository<TradeCommissionItemDao>
    {
        public TradeCommissionItemRepository(string connectionString) : base(connectionString)
        {
            CreateSoredProcedure = "ps_smg_trade_commission_item_i";
            UpdateSoredProcedure = "ps_smg_trade_commission_item_u";
            SelectSoredProcedure = "ps_smg_trade_commission_item_s";
            DeleteSoredProcedure = "ps_smg_trade_commission_item_d";
        }
        /// <summary>
        /// Overrides the base signature, so a caller holding a base reference also lands here; the
        /// value is sent as CommissionId, null included, and the rows come back as a list.
        /// </summary>
        public override async Task<List<TradeCommissionItemDao>> GetAllAsync(int? commissionId)
        {
            using (IDbConnection db = Connection)
            {
                var result = (await db.QueryAsync<TradeCommissionItemDao>(SelectSoredProcedure,
                    new
                    {
                        CommissionId = commissionId,
                    },
                    commandType: CommandType.StoredProcedure)).ToList();
                db.Close();
                return result;
            }
        }
    }
}
