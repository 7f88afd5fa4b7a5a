/*
 * Reads and writes stock movement rows through stored procedures. The constructor sets the four
 * procedure names kept by the Repository base. Map turns a movement into an anonymous object with
 * snake_case field names. GetAllAsync runs the select procedure with optional filters and a page
 * window. It reads back a page of movements, each joined to its product, followed by a total row
 * count.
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
    public class StockMovementRepository : Repository<StockMovementDao>
    {
        public StockMovementRepository(string connectionString) : base(connectionString)
        {
            CreateSoredProcedure = "ps_smg_stock_movement_i";
            UpdateSoredProcedure = "ps_smg_stock_movement_u";
            SelectSoredProcedure = "ps_smg_stock_movement_s";
            DeleteSoredProcedure = "ps_smg_stock_movement_d";
        }
        /// <summary>
        /// Copies each DAO property to a snake_case field, passing a null optional id such as
        /// InvoiceId through as null; the supplier_id field carries the value of TargetId.
        /// </summary>
        public override object Map(StockMovementDao item)
        {
            return new
            {
                id = item.Id,
                cmup = item.Cmup,
                date = item.Date,
                delivery_id = item.DeliveryId,
                invoice_id = item.InvoiceId,
                receipt_id = item.ReceiptId,
                have_id = item.HaveId,
                number = item.Number,
                old_cmup = item.OldCmup,
                quantity = item.Quantity,
                old_quantity = item.OldQuantity,
                product_id = item.ProductId,
                reference = item.Reference,
                source_id = item.SourceId,
                supplier_id = item.TargetId,
                without_tax_unit_price = item.WithoutTaxUnitPrice,
                type_id = item.TypeId,
                exercice_id = item.ExerciceId
            };
        }

        /// <summary>
        /// Each filter left null is sent as a null parameter. Page is 1-based: with size 200, page
        /// 1 asks for offset 0 and page 3 for offset 400. The procedure must return two result sets
        /// in this order: the rows, then the total.
        /// </summary>
        public async Task<PaginatedResult<StockMovementDao>> GetAllAsync(int? id = null, int? exerciceId = null, int? productId = null, int? invoiceId = null, int? deliveryId = null, int? receiptId = null, int? haveId = null, int? typeId = null, int? warehouseId = null, DateTime? from = null, DateTime? to = null, int page = 1, int size = 200)
        {
            var result = new PaginatedResult<StockMovementDao>();
            using (var db = Connection)
            {
                var data = await db.QueryMultipleAsync(SelectSoredProcedure, new
                {
                    id,
                    exercice_id = exerciceId,
                    product_id = productId,
                    invoice_id = invoiceId,
                    delivery_id = deliveryId,
                    receipt_id = receiptId,
                    have_id = haveId,
                    type_id = typeId,
                    warehouse_id = warehouseId,
                    start_date = from,
                    end_date = to,
                    offset = (page - 1) * size,
                    size
                }, commandType: CommandType.StoredProcedure);
                // splitOn "id" makes Dapper begin the ProductDao at a column named id that follows
                // the movement columns. The procedure must therefore list the movement columns
                // first and the product columns after. The lambda attaches each product to its
                // movement before the row is added to the list.
                result.List = (data.Read<StockMovementDao, ProductDao, StockMovementDao>((order, product) =>
                {
                    order.Product = product;
                    return order;
                }, splitOn: "id")).ToList();
                // The second result set must hold exactly one integer, the count over all pages,
                // or ReadSingle throws. Page and Size echo the request and are not read from the
                // database.
                result.Pagination = new PaginationDao
                {
                    Total = data.ReadSingle<int>(),
                    Page = page,
                    Size = size
                };
                db.Close();
                return result;
            }
        }
    }
}
