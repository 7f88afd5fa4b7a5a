/*
 * Reads the item lines of customer orders through a select stored procedure, filtered by optional
 * item id and order id. The constructor names the four insert, update, select and delete
 * procedures on the base class, and GetAllAsync reuses the select one.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;

using Dapper;

using MiteNia.Common.Pattern;
using MiteNia.Gestion.Dal.Dao;

namespace MiteNia.Gestion.Dal.Repository
{
    public class CustomerOrderItemRepository : Repository<CustomerOrderItemDao>
    {
        public CustomerOrderItemRepository(string connectionString)
            : base(connectionString)
        {
            CreateSoredProcedure = "ps_smg_customer_order_item_i";
            UpdateSoredProcedure = "ps_smg_customer_order_item_u";
            SelectSoredProcedure = "ps_smg_customer_order_item_s";
            DeleteSoredProcedure = "ps_smg_customer_order_item_d";
        }

        public async Task<List<CustomerOrderItemDao>> GetAllAsync(int? id = null, int? orderId = null)
        {
            using (IDbConnection db = Connection)
            {
                var data = new
                {
                    id,
                    order_id = orderId,
                };

                // Null filters are bound as database nulls, rows map to properties by column name,
                // and an empty result gives an empty list.
                var result = (await db.QueryAsync<CustomerOrderItemDao>(SelectSoredProcedure, data, null, null, CommandType.StoredProcedure)).ToList();

                db.Close();

                return result;
            }
        }
    }
}
