/*
 * Accesses product prices through four stored procedures named in the constructor. GetAllAsync
 * queries prices by an optional price id and an optional product id and returns them as a list.
 */
using Dapper;
using MiteNia.Common.Pattern;
using MiteNia.Gestion.Dal.Dao;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;

namespace MiteNia.Gestion.Dal.Repository
{
    public class ProductPriceRepository:Repository<ProductPriceDao>
    {
        public ProductPriceRepository(string connectionString) : base(connectionString)
        {
            this.CreateSoredProcedure = "ps_smg_product_price_i";
            this.UpdateSoredProcedure = "ps_smg_product_price_u";
            this.SelectSoredProcedure = "ps_smg_product_price_s";
            this.DeleteSoredProcedure = "ps_smg_product_price_d";
        }

        public async Task<List<ProductPriceDao>> GetAllAsync(int? id, int? productId)
        {
            using (IDbConnection db = Connection)
            {
                // Both filters are sent together and either may be null, which reaches the
                // procedure as a database NULL. Close runs only after ToList has the rows.
                var data = (await db
                   .QueryAsync<ProductPriceDao>(SelectSoredProcedure,new { id,productId},commandType:CommandType.StoredProcedure))
                   .ToList();
                db.Close();
                return data;
            }
        }
    }


}
