/*
 * Reads and writes supplier order lines through stored procedures named in the constructor.
 * GetAllAsync returns the lines for a given id or order id as an unpaged list read from one result
 * set.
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
    public class SupplierOrderItemRepository : Repository<SupplierOrderItemDao>
    {
        public SupplierOrderItemRepository(string connectionString) : base(connectionString)
        {
            CreateSoredProcedure = "ps_smg_supplier_order_item_i";
            UpdateSoredProcedure = "ps_smg_supplier_order_item_u";
            SelectSoredProcedure = "ps_smg_supplier_order_item_s";
            DeleteSoredProcedure = "ps_smg_supplier_order_item_d";
        }

        /// <summary>
        /// Both filters are optional and are sent as null when not given. Each row maps straight to
        /// SupplierOrderItemDao with no joined objects.
        /// </summary>
        public async Task<List<SupplierOrderItemDao>> GetAllAsync(int? id = null ,int? orderId = null)
        {
            using (var db = Connection)
            {
                var result =(await db.QueryAsync<SupplierOrderItemDao>(SelectSoredProcedure, 
                    new { id ,order_id = orderId }, commandType: CommandType.StoredProcedure)).ToList();
                db.Close();
                return result;
            }
        }

    }
}
