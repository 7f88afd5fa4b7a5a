/*
 * Reads and writes supplier advance payments through stored procedures named in the constructor.
 * Map flattens an advance into snake_case fields. GetAllAsync runs the paged select and reads one
 * multi-mapped row set joining each advance to its order, receipt, invoice, supplier and payment
 * mode. It then reads one pagination row. The supplier is hung on whichever parent document the
 * advance points to, not on the advance itself.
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
    public class SupplierAdvanceRepository : Repository<SupplierAdvanceDao>
    {
        public SupplierAdvanceRepository(string connectionString) : base(connectionString)
        {
            CreateSoredProcedure = "ps_smg_supplier_advance_i";
            UpdateSoredProcedure = "ps_smg_supplier_advance_u";
            SelectSoredProcedure = "ps_smg_supplier_advance_s";
            DeleteSoredProcedure = "ps_smg_supplier_advance_d";
        }
        /// <summary>
        /// Builds the parameter object with snake_case names; payment_id is included, so an advance
        /// can be tied to a payment as well as to an order, receipt or invoice.
        /// </summary>
        public override object Map(SupplierAdvanceDao item)
        {
            return new
            {
                id = item.Id,
                number = item.Number,
                date = item.Date,
                order_id = item.OrderId,
                receipt_id = item.ReceiptId,
                invoice_id = item.InvoiceId,
                payment_mode_id = item.PaymentModeId,
                supplier_id = item.SupplierId,
                is_validated = item.IsValidated,
                value = item.Value,
                reference = item.Reference,
                exercice_id = item.ExerciceId,
                payment_id=item.PaymentId
            };
        }

        /// <summary>
        /// Any filter may be null. The page window is offset (page - 1) * size, so page 2 with size
        /// 200 starts at row 200. The list must be read before the pagination row because the
        /// result sets come back in that order.
        /// </summary>
        public async Task<PaginatedResult<SupplierAdvanceDao>> GetAllAsync(int? id = null, string keyword = null, DateTime? startDate = null,
            DateTime? endDate = null, int? supplierId = null, int? exerciceId = null, int? invoiceId = null, int? receiptId = null,int? paymentId=null , int page = 1, int size = 200)
        {
            var result = new PaginatedResult<SupplierAdvanceDao>();
            using (var db = Connection)
            {
                var data = await db.QueryMultipleAsync(SelectSoredProcedure, new
                {
                    id,
                    keyword,
                    start_date = startDate,
                    end_date = endDate,
                    supplier_id = supplierId,
                    exercice_id = exerciceId,
                    invoice_id = invoiceId,
                    receipt_id = receiptId,
                    payment_id = paymentId,
                    offset = (page - 1) * size,
                    size
                }, commandType: CommandType.StoredProcedure);
                // With splitOn "id", each of the six objects starts at its own id column. The
                // procedure must list columns in the order advance, order, receipt, invoice,
                // supplier, payment mode.
                result.List = (data.Read<SupplierAdvanceDao, SupplierOrderDao, GoodReceiptDao, SupplierInvoiceDao, SupplierDao, PaymentModeDao, SupplierAdvanceDao>((advance, order, reciept, invoice, supplier, paymentMode) =>
                {
                    advance.Order = order;
                    advance.Receipt = reciept;
                    advance.Invoice = invoice;
                    // The single supplier column set goes to one parent, checked order first, then
                    // receipt, then invoice. An advance with both OrderId and InvoiceId set gets
                    // the supplier on its order only. One with none of the three ids keeps the
                    // supplier nowhere.
                    if (advance.OrderId != null)
                    {
                        advance.Order.Supplier = supplier;
                    }
                    else if (advance.ReceiptId != null)
                    {
                        advance.Receipt.Supplier = supplier;
                    }
                    else if (advance.InvoiceId != null)
                    {
                        advance.Invoice.Supplier = supplier;
                    }
                    advance.PaymentMode = paymentMode;
                    return advance;
                }, splitOn: "id")).ToList();
                // The second result set is read as a whole PaginationDao row. Page and Size are
                // then overwritten with the requested values, so they always match the call.
                result.Pagination = data.ReadSingle<PaginationDao>();
                result.Pagination.Page = page;
                result.Pagination.Size = size;
                db.Close();
                return result;
            }
        }

    }
}
