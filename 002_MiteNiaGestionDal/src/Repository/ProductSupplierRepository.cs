/*
 * Manages the links between products and suppliers through the four procedures set in the
 * constructor. It lists the links with each row's supplier attached, and Map limits what is
 * written to the five link columns.
 */
using Dapper;
using MiteNia.Gestion.Dal.Dao;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;

namespace MiteNia.Gestion.Dal.Repository
{
    public class ProductSupplierRepository : Common.Pattern.Repository<ProductSupplierDao>
    {
        public ProductSupplierRepository(string connectionString) : base(connectionString)
        {
            CreateSoredProcedure = "ps_smg_product_supplier_i";
            UpdateSoredProcedure = "ps_smg_product_supplier_u";
            SelectSoredProcedure = "ps_smg_product_supplier_s";
            DeleteSoredProcedure = "ps_smg_product_supplier_d";
        }



        /// <summary>
        /// The Supplier object that GetAllAsync attaches is left out, so only the ids, the buying
        /// price and the supplier reference go out.
        /// </summary>
        public override object Map(ProductSupplierDao item) =>
           new
           {
               item.Id,
               item.ProductId,
               item.SupplierId,
               item.BuyingPrice,
               item.SupplierReference
           };


        public async Task<List<ProductSupplierDao>> GetAllAsync(
            int? id = null,
            int? productId = null)
        {
            using (IDbConnection db = Connection)
            {
                // Each row carries the link columns and then the supplier columns. splitOn "Id"
                // starts the supplier at the second Id column, so the select procedure must put
                // the supplier's Id first among its columns. Both id and productId may be null.
                var result = (await db.QueryAsync<ProductSupplierDao, SupplierDao, ProductSupplierDao>(SelectSoredProcedure,
                        (productSupplier, supplier) =>
                         {
                             productSupplier.Supplier = supplier;
                             return productSupplier;
                         },
                        new
                        {
                            id,
                            productId
                        },
                        commandType: CommandType.StoredProcedure,
                        splitOn: "Id")).ToList();
                db.Close();
                return result;
            }

        }
    }
}
