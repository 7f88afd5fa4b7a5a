/*
 * Handles product-warehouse rows through four stored procedures set in the constructor. Create,
 * update and delete come from the base class, and this class adds a filtered listing.
 */
using Dapper;
using MiteNia.Gestion.Dal.Dao;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;

namespace MiteNia.Gestion.Dal.Repository
{
    public class ProductWarehouseRepository : Common.Pattern.Repository<ProductWarehouseDao>
    {
        public ProductWarehouseRepository(string connectionString) : base(connectionString)
        {
            CreateSoredProcedure = "ps_smg_product_warehouse_i";
            UpdateSoredProcedure = "ps_smg_product_warehouse_u";
            SelectSoredProcedure = "ps_smg_product_warehouse_s";
            DeleteSoredProcedure = "ps_smg_product_warehouse_d";
        }



        /// <summary>
        /// Filter by row id, product id, warehouse id, or none. Rows map to ProductWarehouseDao with no nested
        /// objects.
        /// </summary>
        public async Task<List<ProductWarehouseDao>> GetAllAsync(
            int? id = null,
            int? productId = null,
            int? warehouseId = null)
        {
            using (IDbConnection db = Connection)
            {
                // The three filters reach the select procedure as named parameters, with null
                // values sent as database nulls. An empty list comes back when nothing matches.
                var result = (await db.QueryAsync<ProductWarehouseDao>(SelectSoredProcedure,
                        new
                        {
                            id,
                            productId,
                            warehouseId
                        },
                        commandType: CommandType.StoredProcedure)).ToList();
                // Close runs before the using block disposes the connection. ToList has already
                // built the list, so it stays usable after the connection is gone.
                db.Close();
                return result;
            }


        }
    }
}
