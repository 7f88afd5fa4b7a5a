/*
 * Lists customer payments page by page, each joined with its customer and payment mode, and shapes
 * a payment into write-procedure parameters. GetAllAsync sends optional filters on dates, deadline
 * dates, payment mode, exercice, invoice and customer, plus an offset and size. It reads the
 * payment rows first and the single pagination row second, then stamps the requested page and size
 * onto the pagination.
 */
using System;
using System.Threading.Tasks;
using System.Data;
using System.Linq;
using System.Collections.Generic;

using Dapper;

using MiteNia.Common.Pattern;
using MiteNia.Gestion.Dal.Dao;

namespace MiteNia.Gestion.Dal.Repository
{
    public class CustomerPaymentRepository : Repository<CustomerPaymentDao>
    {
        public CustomerPaymentRepository(string connectionString)
            : base(connectionString)
        {
            CreateSoredProcedure = "ps_smg_customer_payment_i";
            UpdateSoredProcedure = "ps_smg_customer_payment_u";
            SelectSoredProcedure = "ps_smg_customer_payment_s";
            DeleteSoredProcedure = "ps_smg_customer_payment_d";
        }

        /// <summary>
        /// Each property name becomes a Dapper parameter name. have_id and amount_type travel as
        /// given, so the procedure parameters must match these exact names.
        /// </summary>
        public override object Map(CustomerPaymentDao item) => new
        {
            id = item.Id,
            invoice_id = item.InvoiceId,
            have_id = item.HaveId,
            number = item.Number,
            payment_mode_id = item.PaymentModeId,
            reference = item.Reference,
            amount = item.Amount,
            without_tax_amount = item.WithoutTaxAmount,
            date = item.Date,
            dead_line_date = item.DeadLineDate,
            customer_id = item.CustomerId,
            amount_type = item.AmountType,
            exercice_id = item.ExerciceId,
            unpaid = item.Unpaid,
        };

        public async Task<PaginatedResult<CustomerPaymentDao>> GetAllAsync(
            int? id = null,
            string keyword = null,
            DateTime? startDate = null,
            DateTime? endDate = null,
            DateTime? deadLineStartDate = null,
            DateTime? deadLineEndDate = null,
            int? paymentModeId = null,
            int? exerciceId = null,
            int? invoiceId = null,
            int? customerId = null,
            int page = 1,
            int size = 200)
        {
            var result = new PaginatedResult<CustomerPaymentDao>();

            using (IDbConnection db = Connection)
            {
                // Two separate date ranges are sent, one on the payment date and one on the
                // deadline. offset is (page - 1) * size; page 4 of size 25 starts at row 75.
                var data = new
                {
                    id,
                    keyword,
                    start_date = startDate,
                    end_date = endDate,
                    dead_line_start_date = deadLineStartDate,
                    dead_line_end_date = deadLineEndDate,
                    payment_mode_id = paymentModeId,
                    exercice_id = exerciceId,
                    invoice_id = invoiceId,
                    customer_id = customerId,
                    offset = (page - 1) * size,
                    size = size,
                };

                // The grid reader must be read in result-set order: payment rows first, pagination
                // second.
                var output = await db.QueryMultipleAsync(SelectSoredProcedure, data, null, null, CommandType.StoredProcedure);

                // Three-way split on "id": columns up to the second "id" fill the payment, up to
                // the third fill the customer, and the rest fill the payment mode. Each section
                // must start with its id column. Rows are buffered.
                result.List = output.Read<CustomerPaymentDao, CustomerDao, PaymentModeDao, CustomerPaymentDao>((payment, customer, paymentMode) =>
                {
                    payment.Customer = customer;
                    payment.PaymentMode = paymentMode;
                    return payment;
                }, "id", true).ToList();
                // ReadSingle needs exactly one pagination row or throws. The page and size from
                // the request then overwrite the returned ones.
                result.Pagination = output.ReadSingle<PaginationDao>();
                result.Pagination.Page = page;
                result.Pagination.Size = size;

                db.Close();

                return result;
            }
        }
    }
}
