/*
 * Lists customer invoices one page at a time, each joined with its customer, and turns an invoice
 * into the parameter object for the write procedures. GetAllAsync sends up to twelve optional
 * filters plus an offset and size to one select procedure. That procedure returns two result sets
 * that must be read in order: the invoice-and-customer rows first, then a single pagination row.
 * The requested page and size are then written back onto the pagination.
 */
using System;
using System.Threading.Tasks;
using System.Data;
using System.Linq;

using Dapper;

using MiteNia.Common.Pattern;
using MiteNia.Gestion.Dal.Dao;

namespace MiteNia.Gestion.Dal.Repository
{
    public class CustomerInvoiceRepository : Repository<CustomerInvoiceDao>
    {
        public CustomerInvoiceRepository(string connectionString)
            : base(connectionString)
        {
            CreateSoredProcedure = "ps_smg_customer_invoice_i";
            UpdateSoredProcedure = "ps_smg_customer_invoice_u";
            SelectSoredProcedure = "ps_smg_customer_invoice_s";
            DeleteSoredProcedure = "ps_smg_customer_invoice_d";
        }

        /// <summary>
        /// Builds an anonymous object whose snake_case property names become parameter names when
        /// Dapper is given it as parameters. Renaming a property here renames the parameter sent.
        /// The odd spellings such as tav_amount and exercice_id must be kept as they stand.
        /// </summary>
        public override object Map(CustomerInvoiceDao item) => new
        {
            id = item.Id,
            date = item.Date,
            delivery_date = item.DeliveryDate,
            is_validated = item.IsValidated,
            observation = item.Observation,
            quotation_id = item.QuotationId,
            number = item.Number,
            reference = item.Reference,
            customer_id = item.CustomerId,
            tav_amount = item.TavAmount,
            ttc = item.TTC,
            without_tax_amount = item.WithoutTaxAmount,
            discount = item.Discount,
            exercice_id = item.ExerciceId,
            advance_payment = item.AdvancePayment,
            status = item.Status,
            condition_id = item.ConditionId,
            delivery_id = item.DeliveryId,
            order_id = item.OrderId,
            commercial_id = item.CommercialId,
            shipping_mode_id = item.ShippingModeId,
            other_taxes = item.OtherTaxes,
            is_transferred = item.IsTransferred,
            etag = item.Etag,
            other_expense = item.OtherExpense,
        };

        public async Task<PaginatedResult<CustomerInvoiceDao>> GetAllAsync(
            int? id = null,
            string keyword = null,
            DateTime? startDate = null,
            DateTime? endDate = null,
            int? customerId = null,
            int? commercialId = null,
            int? statusId = null,
            int? exerciceId = null,
            int? quotationId = null,
            int? orderId = null,
            int? deliveryId = null,
            int? companyId = null,
            int page = 1,
            int size = 200)
        {
            var result = new PaginatedResult<CustomerInvoiceDao>();

            using (IDbConnection db = Connection)
            {
                // Offset is derived from the 1-based page: page 3 with size 200 gives (3 - 1) *
                // 200 = 400 rows skipped. Page is not range-checked, so page 0 would send -200.
                var data = new
                {
                    id,
                    keyword,
                    start_date = startDate,
                    end_date = endDate,
                    customer_id = customerId,
                    commercial_id = commercialId,
                    status_id = statusId,
                    exercice_id = exerciceId,
                    quotation_id = quotationId,
                    order_id = orderId,
                    delivery_id = deliveryId,
                    company_id = companyId,
                    offset = (page - 1) * size,
                    size = size,
                };

                // The grid reader reads result sets strictly in sequence, so the list read must
                // come before the pagination read below.
                var output = await db.QueryMultipleAsync(SelectSoredProcedure, data, null, null, CommandType.StoredProcedure);

                // Each row holds invoice columns then customer columns. Dapper starts the
                // CustomerDao at the second column named "id", so the procedure must put the
                // customer's id column first in its section. The final true buffers all rows in
                // memory.
                result.List = output.Read<CustomerInvoiceDao, CustomerDao, CustomerInvoiceDao>((invoice, customer) =>
                {
                    invoice.Customer = customer;
                    return invoice;
                }, "id", true).ToList();
                // ReadSingle throws unless the second result set has exactly one row.
                result.Pagination = output.ReadSingle<PaginationDao>();
                // The requested page and size replace whatever the procedure returned in those
                // fields, so callers see the values they asked for.
                result.Pagination.Page = page;
                result.Pagination.Size = size;

                db.Close();

                return result;
            }
        }
    }
}
