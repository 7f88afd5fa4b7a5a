/*
 * Reads and writes products through stored procedures named in the constructor, building on the
 * shared Repository base for create, update, select and delete. GetAllAsync runs the select
 * procedure once and reads two result sets in a fixed order. The first set holds product rows
 * joined with their family and tax rows, and the second holds a total count for paging.
 * GetNavigation and GetSalesHistoryAsync each call their own procedure. Every query takes a
 * connection from the base Connection property and disposes it at the end of its using block.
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
    public class ProductRepository : Common.Pattern.Repository<ProductDao>
    {
        /// <summary>
        /// Procedure names beyond the four held by the base class; both are set once in the
        /// constructor and read by GetNavigation and GetSalesHistoryAsync.
        /// </summary>
        private readonly string NavigationSoredProcedure;
        private readonly string ProductHistoryStoredProcedure;

        public ProductRepository(string connectionString) : base(connectionString)
        {
            CreateSoredProcedure = "ps_smg_product_i";
            UpdateSoredProcedure = "ps_smg_product_u";
            SelectSoredProcedure = "ps_smg_product_s";
            DeleteSoredProcedure = "ps_smg_product_d";
            NavigationSoredProcedure = "ps_smg_product_navigation";
            ProductHistoryStoredProcedure = "ps_smg_product_history";
        }



        /// <summary>
        /// Projects a product into an anonymous object holding only its scalar columns for the base
        /// repository's write calls. The Family and TavTax objects that GetAllAsync attaches are
        /// not part of it, so they never go out with a save.
        /// </summary>
        public override object Map(ProductDao item) =>
           new
           {
               item.Id,
               item.InternalReference,
               item.FamilyId,
               item.TavTaxId,
               item.Designation,
               item.Type,
               item.BuyingPrice,
               item.WithoutTaxPrice,
               item.Price,
               item.LogisticsPrice,
               item.Margin,
               item.Stock,
               item.Min,
               item.Max,
               item.Image,
               item.Observation,
               item.Warranty,
               item.BarCode,
               item.Other,
               item.Date,
               item.LastUpdate,
               item.UserId,
               item.HasStockManagement,
               item.IsEnabled,
               item.IsPublished,
               item.IsMargin,
               item.IsWithoutTax,
               item.IsTTC,
               item.PackagingId,
               item.QuantityPerUnit,
               item.UnitId,
               item.CompanyId,
               item.Capacity,
               item.Volume,
               item.Power,
               item.Debit,
               item.Temperature,
               item.Speed,
               item.NetWeight,
               item.GrossWeight,
               item.Length,
               item.Width,
               item.Height,
               item.Cmup,
               item.InAccount,
               item.OutAccount,
               item.CategoryId,
               item.CustomerId,
               item.Etag
           };


        /// <summary>
        /// Every filter is optional and reaches the select procedure as a named parameter, with
        /// null values sent as database nulls. Page numbers start at 1: page 3 with size 200 sends
        /// skip 400 and take 200, and page 1 sends skip 0.
        /// </summary>
        public async Task<PaginatedResult<ProductDao>> GetAllAsync(
            int? id = null,
            string keyword = null,
            string barcode = null,
            int? categoryId = null,
            int? customerId = null,
            int? familyId = null,
            bool onlyCustomers = false,
            int? companyId = null,
            int? stockState = null,
            int page = 1, int size = 200)
        {
            var paginatedResult = new PaginatedResult<ProductDao>();
            using (IDbConnection db = Connection)
            {
                var data = await db.QueryMultipleAsync(SelectSoredProcedure,
                    new
                    {
                        id,
                        companyId,
                        customerId,
                        familyId,
                        categoryId,
                        onlyCustomers,
                        keyword,
                        barcode,
                        stockState,
                        skip = (page - 1) * size,
                        take = size
                    },
                    commandType: CommandType.StoredProcedure);

                // Each row holds product, family and tax columns side by side, and the "id" split
                // key marks where each next object's columns begin. The lambda hangs the family
                // and the tax on the product. This first result set must be read in full before
                // the count below.
                paginatedResult.List = data.Read<ProductDao, ProductFamilyDao, TavTaxDao, ProductDao>(
                    (Product, Family, TavTax) =>
                    {
                        Product.Family = Family;
                        Product.TavTax = TavTax;

                        return Product;
                    }, "id").ToList();

                // The second result set must hold exactly one integer, the total number of
                // matches, or ReadSingle throws. Page and Size only echo the request.
                paginatedResult.Pagination = new PaginationDao
                {
                    Total = data.ReadSingle<int>(),
                    Page = page,
                    Size = size
                };

                db.Close();

                return paginatedResult;
            }
        }

        public async Task<NavigationDao> GetNavigation(int? productId = null)
        {
            using (IDbConnection db = Connection)
            {
                // Only the first row is kept, and null comes back when the procedure returns none.
                // productId may itself be null.
                var result = (await db.QueryAsync<NavigationDao>(NavigationSoredProcedure, new
                {
                    productId
                },
                commandType: CommandType.StoredProcedure)).FirstOrDefault();
                db.Close();
                return result;
            }
        }

        public async Task<List<ProductHistoryDao>> GetSalesHistoryAsync(int productId, int limit = 10)
        {
            using (IDbConnection db = Connection)
            {
                // limit defaults to 10 and is passed to the procedure along with the product id.
                // ToList builds the list before the connection closes.
                var result = (await db.QueryAsync<ProductHistoryDao>(ProductHistoryStoredProcedure, new
                {
                    productId,
                    limit
                },
                commandType: CommandType.StoredProcedure)).ToList();
                db.Close();
                return result;
            }
        }
    }
}
