/*
 * Reads statistics for a single product, the best-selling products and per-product sales margins,
 * each from its own stored procedure named in the constructor. None of the base class's create,
 * update, select or delete procedure names are set here. Each method opens a connection, sends its
 * arguments as named procedure parameters and maps the returned rows by column name onto a DAO.
 */
using Dapper;
using MiteNia.Common.Pattern;
using MiteNia.Gestion.Dal.Dao;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;

namespace MiteNia.Gestion.Dal.Repository
{
    public class ProductStaticsRepository : Repository<ProductStaticsDao>
    {
        private readonly string ProductStaticsStoredProcedure;
        private readonly string TopProductsStoredProcedure;
        private readonly string ProductMarginStoredProcedure;

        public ProductStaticsRepository(string connectionString) : base(connectionString)
        {
            ProductStaticsStoredProcedure = "ps_smg_product_statics";
            TopProductsStoredProcedure = "ps_smg_top_product";
            ProductMarginStoredProcedure = "ps_smg_product_sales_margin";
        }

        /// <summary>
        /// Returns the first row of the statistics procedure for one product and exercise between
        /// from and to, or null if no row comes back. isActivated is passed through and defaults to
        /// true.
        /// </summary>
        public async Task<ProductStaticsDao> GetAsync(int productId, int exerciceId, DateTime from, DateTime to, bool isActivated = true)
        {
            using (IDbConnection db = Connection)
            {
                var result = (await db.QueryAsync<ProductStaticsDao>(ProductStaticsStoredProcedure, new
                {
                    productId,
                    exerciceId,
                    from,
                    to,
                    isActivated
                },
                commandType: CommandType.StoredProcedure)).FirstOrDefault();
                db.Close();
                return result;
            }
        }

        /// <summary>
        /// top defaults to 5 and commercialId to null, and both go to the procedure unchanged. All
        /// returned rows are kept.
        /// </summary>
        public async Task<List<TopProductDao>> GetTopProducts(int exerciceId, int top = 5, int? commercialId = null)
        {
            using (IDbConnection db = Connection)
            {
                var result = (await db.QueryAsync<TopProductDao>(TopProductsStoredProcedure, new
                {
                    exerciceId,
                    top,
                    commercialId
                },
                commandType: CommandType.StoredProcedure)).ToList();
                db.Close();
                return result;
            }
        }

        /// <summary>
        /// from, to and productId are nullable and reach the procedure as database nulls when
        /// absent. An empty list, not null, comes back when no row is returned.
        /// </summary>
        public async Task<List<ProductSalesMarginDao>> GetProductSalesMarginAsync(int exerciceId, DateTime? from, DateTime? to, int? productId)
        {
            using (IDbConnection db = Connection)
            {
                var result = (await db.QueryAsync<ProductSalesMarginDao>(ProductMarginStoredProcedure, new
                {
                    exerciceId,
                    from,
                    to,
                    productId
                },
                commandType: CommandType.StoredProcedure)).ToList();
                db.Close();
                return result;
            }
        }

    }
}
