/*
 * Reads stock movement lines through Dapper. The constructor gives the base the four procedure
 * names. GetAllAsync runs the select procedure with two optional filters and returns the rows as a
 * list. Each call opens and disposes its own connection.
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
    /// <summary>
    /// Repository for stock movement lines, backed by the ps_smg_stock_movement_item procedures.
    /// </summary>
    public class StockMovementItemRepository : Repository<StockMovementItemDao>
    {
        public StockMovementItemRepository(string connectionString) : base(connectionString)
        {
            CreateSoredProcedure = "ps_smg_stock_movement_item_i";
            UpdateSoredProcedure = "ps_smg_stock_movement_item_u";
            SelectSoredProcedure = "ps_smg_stock_movement_item_s";
            DeleteSoredProcedure = "ps_smg_stock_movement_item_d";
        }

        /// <summary>
        /// Filter by line id, movement id, or neither.
        /// </summary>
        public async Task<List<StockMovementItemDao>> GetAllAsync(int? id, int? movementId)
        {
            // The connection is disposed by the using block, whether the query succeeds or throws.
            using (IDbConnection db = Connection)
            {
                // Both ids are always sent as named parameters, even when null. The procedure
                // decides how a null id, or a pair of set ids, narrows the result. ToList builds
                // the list before the connection is disposed.
                var result = (await db.QueryAsync<StockMovementItemDao>(SelectSoredProcedure, new
                {
                    Id = id,
                    MovementId = movementId
                }, commandType: CommandType.StoredProcedure)).ToList();
                db.Close();
                return result;
            }
        }
    }
}
