/*
 * Manages customer advances through their stored procedures. Map supplies the scalar columns. The
 * paged GetAllAsync reads two result sets from one select call: first the advances joined with
 * their order, delivery, invoice, customer and payment mode, then a single pagination row. The
 * customer is hung on whichever parent document the advance points to.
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
    public class CustomerAdvanceRepository : Repository<CustomerAdvanceDao>
    {
        public CustomerAdvanceRepository(string connectionString) : base(connectionString)
        {
            CreateSoredProcedure = "ps_smg_customer_advance_i";
            UpdateSoredProcedure = "ps_smg_customer_advance_u";
            SelectSoredProcedure = "ps_smg_customer_advance_s";
            DeleteSoredProcedure = "ps_smg_customer_advance_d";
        }

        /// <summary>
        /// Copies the 14 scalar fields. The Order, Delivery, Invoice and PaymentMode objects that
        /// GetAllAsync sets are not included.
        /// </summary>
        public override object Map(CustomerAdvanceDao item)
        {
            return new
            {
                Id = item.Id,
                Number = item.Number,
                Date = item.Date,
                OrderId = item.OrderId,
                DeliveryId = item.DeliveryId,
                InvoiceId = item.InvoiceId,
                PaymentModeId = item.PaymentModeId,
                CustomerId = item.CustomerId,
                IsValidated = item.IsValidated,
                Value = item.Value,
                WithoutTaxValue = item.WithoutTaxValue,
                Reference = item.Reference,
                ExerciceId = item.ExerciceId,
                PaymentId = item.PaymentId
            };
        }

        public async Task<PaginatedResult<CustomerAdvanceDao>> GetAllAsync(int? id = null, string keyword = null, DateTime? startDate = null, DateTime? endDate = null, int? exerciceId = null, int? orderId = null, int? deliveryId = null, int? invoiceId = null, int? paymentId = null, int? customerId = null, int page = 1, int size = 200)
        {
            var result = new PaginatedResult<CustomerAdvanceDao>();
            using (IDbConnection db = Connection)
            {
                // Page is sent as a row offset, not as a page number. Page 3 with size 200 gives
                // (3 - 1) * 200 = 400, and the default page 1 gives 0.
                var data = await db.QueryMultipleAsync(SelectSoredProcedure, new { Id = id, Keyword = keyword, StartDate = startDate, EndDate = endDate, ExerciceId = exerciceId, OrderId = orderId, DeliveryId = deliveryId, InvoiceId = invoiceId, PaymentId = paymentId, CustomerId = customerId, Page = (page - 1) * size, Size = size }, commandType: CommandType.StoredProcedure);
                // Each row is split at its id columns into six objects, in the order advance,
                // order, delivery, invoice, customer, payment mode, so the procedure's columns
                // must follow that order.
                result.List = data.Read<CustomerAdvanceDao, CustomerOrderDao, GoodDeliveryDao, CustomerInvoiceDao, CustomerDao, PaymentModeDao, CustomerAdvanceDao>((advance, order, delivery, invoice, customer, paymentMode) =>
                {
                    advance.Order = order;
                    advance.Delivery = delivery;
                    advance.Invoice = invoice;

                    // The customer goes to the first document the advance refers to, checked in
                    // the order order, delivery, invoice. With OrderId null and DeliveryId 7 it
                    // lands on Delivery; with all three ids null it is not attached anywhere.
                    if (advance.OrderId != null)
                    {
                        advance.Order.Customer = customer;
                    }
                    else if (advance.DeliveryId != null)
                    {
                        advance.Delivery.Customer = customer;
                    }
                    else if (advance.InvoiceId != null)
                    {
                        advance.Invoice.Customer = customer;
                    }

                    advance.PaymentMode = paymentMode;

                    return advance;
                }, splitOn: "id").ToList();
                // The list must be read before this row because the reader moves forward through
                // the result sets. ReadSingle expects exactly one pagination row.
                result.Pagination = data.ReadSingle<PaginationDao>();
                // The Page and Size returned are the caller's page number and size, not the offset
                // that was sent.
                result.Pagination.Page = page;
                result.Pagination.Size = size;
                db.Close();
                return result;
            }
        }
    }
}
