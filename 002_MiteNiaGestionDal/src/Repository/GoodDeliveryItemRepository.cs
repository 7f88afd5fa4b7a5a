/*
 * Reads the item lines of good deliveries through a select stored procedure, with optional item id
 * and delivery id filters. The constructor names the insert, update, select and delete procedures
 * held by the base class, and GetAllAsync runs the select one.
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
    public class GoodDeliveryItemRepository : Repository<GoodDeliveryItemDao>
    {
        public GoodDeliveryItemRepository(string connectionString)
            : base(connectionString)
        {
            CreateSoredProcedure = "ps_smg_good_delivery_item_i";
            UpdateSoredProcedure = "ps_smg_good_delivery_item_u";
            SelectSoredProcedure = "ps_smg_good_delivery_item_s";
            DeleteSoredProcedure = "ps_smg_good_delivery_item_d";
        }

        public async Task<List<GoodDeliveryItemDao>> GetAllAsync(int? id = null, int? deliveryId = null)
        {
            using (IDbConnection db = Connection)
            {
                var data = new
                {
                    id,
                    delivery_id = deliveryId,
                };

                // Each null filter is bound as a database null; results map by column name and are
                // copied to a list, empty when nothing matches.
                var result = (await db.QueryAsync<GoodDeliveryItemDao>(SelectSoredProcedure, data, null, null, CommandType.StoredProcedure)).ToList();

                db.Close();

                return result;
            }
        }
    }
}
