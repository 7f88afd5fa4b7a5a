/*
 * Reads and writes supplier invoices through stored procedures named in the constructor. Map
 * flattens an invoice, with its links to an order and a receipt, into snake_case fields.
 * GetAllAsync runs the paged select with optional filters, attaches to each invoice the supplier
 * read in the same row, and then reads a pagination row.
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
    public class SupplierInvoiceRepository : Repository<SupplierInvoiceDao>
    {
        public SupplierInvoiceRepository(string connectionString) : base(connectionString)
        {
            CreateSoredProcedure = "ps_smg_supplier_invoice_i";
            UpdateSoredProcedure = "ps_smg_supplier_invoice_u";
            SelectSoredProcedure = "ps_smg_supplier_invoice_s";
            DeleteSoredProcedure = "ps_smg_supplier_invoice_d";
        }
        /// <summary>
        /// Sends the order and receipt links as supplier_order_id and supplier_receipt_id.
        /// GetAllAsync filters with order_id and receipt_id instead, so the two parameter sets are
        /// not interchangeable. other_taxes and the totals are passed as stored.
        /// </summary>
        public override object Map(SupplierInvoiceDao item)
        {
            return new
            {
                id = item.Id,
                supplier_order_id = item.OrderId,
                supplier_receipt_id = item.ReceiptId,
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
                other_taxes = item.OtherTaxes,
                is_trransferred = item.IsTransferred,
                etag = item.Etag
            };
        }

        /// <summary>
        /// Every filter is optional, including order_id, receipt_id and company_id. Page is
        /// 1-based: page 2 with size 200 asks for offset 200. Results arrive as two sets, the rows
        /// first and then the pagination row.
        /// </summary>
        public async Task<PaginatedResult<SupplierInvoiceDao>> GetAllAsync(int? id = null, string keyword = null, DateTime? startDate = null,
            DateTime? endDate = null, int? supplierId = null, int? statusId = null, int? exerciceId = null,int? orderId=null,int? receiptId=null, int? companyId=null,int page = 1, int size = 200)
        {
            var result = new PaginatedResult<SupplierInvoiceDao>();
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
                    order_id = orderId,
                    receipt_id = receiptId,
                    company_id=companyId,
                    offset = (page - 1) * size,
                    size
                }, commandType: CommandType.StoredProcedure);
                // The SupplierDao starts at the second id column, so the procedure must return
                // invoice columns first and supplier columns after. The lambda parameter named
                // order holds the invoice.
                result.List = (data.Read<SupplierInvoiceDao, SupplierDao, SupplierInvoiceDao>((order, supplier) =>
                {
                    order.Supplier = supplier;
                    return order;
                }, splitOn: "id")).ToList();
                // Reads one PaginationDao row, which must exist or ReadSingle throws, and then
                // overwrites Page and Size with the requested values.
                result.Pagination = data.ReadSingle<PaginationDao>();
                result.Pagination.Page = page;
                result.Pagination.Size = size;
                db.Close();
                return result;
            }
        }

    }
}
