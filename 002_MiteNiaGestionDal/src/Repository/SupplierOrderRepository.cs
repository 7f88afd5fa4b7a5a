/*
 * Reads and writes supplier orders through stored procedures named in the constructor. It also
 * names a fifth procedure that reports order state. Map flattens an order into snake_case fields.
 * GetAllAsync runs the paged select and attaches each order's supplier, then reads a pagination
 * row. GetOrderState returns an unpaged state report filtered by supplier, product, date range and
 * exercice.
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
    public class SupplierOrderRepository : Repository<SupplierOrderDao>
    {
        /// <summary>
        /// Holds the name of the order state procedure used by GetOrderState. It is a public
        /// setter, so a caller can point GetOrderState at another procedure after construction.
        /// </summary>
        public string OrderSateSoredProcedure { get; set; }

        public SupplierOrderRepository(string connectionString) : base(connectionString)
        {
            CreateSoredProcedure = "ps_smg_supplier_order_i";
            UpdateSoredProcedure = "ps_smg_supplier_order_u";
            SelectSoredProcedure = "ps_smg_supplier_order_s";
            DeleteSoredProcedure = "ps_smg_supplier_order_d";

            OrderSateSoredProcedure = "ps_smg_supplier_order_state_s";
        }

        /// <summary>
        /// Sends the order header as snake_case fields, including totals, shipping mode and etag;
        /// nothing here recomputes amounts or compares the etag.
        /// </summary>
        public override object Map(SupplierOrderDao item)
        {
            return new
            {
                id = item.Id,
                date = item.Date,
                receipt_date = item.ReceiptDate,
                is_validated = item.IsValidated,
                observation = item.Observation,
                condition_id = item.ConditionId,
                number = item.Number,
                reference = item.Reference,
                status = item.Status,
                supplier_id = item.SupplierId,
                tav_amount = item.TavAmount,
                ttc = item.TTC,
                without_tax_amount = item.WithoutTaxAmount,
                discount = item.Discount,
                exercice_id = item.ExerciceId,
                advance_payment = item.AdvancePayment,
                shipping_mode_id = item.ShippingModeId,
                is_trransferred = item.IsTransferred,
                etag = item.Etag
            };
        }


        /// <summary>
        /// Unlike the other filters, id has no default, so every caller must pass it explicitly,
        /// even as null. Page is 1-based: page 3 with size 100 gives offset 200.
        /// </summary>
        public async Task<PaginatedResult<SupplierOrderDao>> GetAllAsync(int? id,string keyword = null,
            DateTime? startDate = null, DateTime? endDate = null, int? supplierId = null,int? statusId=null,  int? exerciceId=null, int page = 1, int size = 200)
        {
            var result = new PaginatedResult<SupplierOrderDao>();
            using (var db = Connection)
            {
                var data = await db.QueryMultipleAsync(SelectSoredProcedure, new
                {
                    id,
                    keyword,
                    start_date = startDate,
                    end_date = endDate,
                    supplier_id = supplierId,
                    status_id = statusId,
                    exercice_id = exerciceId,
                    offset = (page - 1) * size,
                    size
                }, commandType: CommandType.StoredProcedure);
                // Splitting on id requires order columns first and supplier columns after, so that
                // each SupplierDao lands on its order.
                result.List = (data.Read<SupplierOrderDao, SupplierDao, SupplierOrderDao>((order, supplier) =>
                {
                    order.Supplier = supplier;
                    return order;
                }, splitOn: "id")).ToList();
                // The pagination row must be exactly one row, or ReadSingle throws. Page and Size
                // are then set from the call.
                result.Pagination = data.ReadSingle<PaginationDao>();
                result.Pagination.Page = page;
                result.Pagination.Size = size;
                db.Close();
                return result;
            }
        }

        /// <summary>
        /// Reads one result set straight into OrderStateDao with no joins and no paging. All five
        /// filters are optional and are sent as null when not given. The method is virtual, so a
        /// subclass can replace how the state report is fetched.
        /// </summary>
        public virtual async Task<List<OrderStateDao>> GetOrderState(int? supplierId = null,int? productId =null, DateTime? start = null, DateTime? end = null, int? exerciceId=null)
        {
            using (var db = Connection)
            {
                var result = (await db.QueryAsync<OrderStateDao>(OrderSateSoredProcedure, new
                {
                    supplier_id = supplierId ,
                    product_id = productId,
                    start_date = start ,
                    end_date = end ,
                    exercice_id = exerciceId
                }, commandType: CommandType.StoredProcedure)).ToList();
                db.Close();
                return result;
            }
        }
    }
}
