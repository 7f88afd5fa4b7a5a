/*
 * Lists customer orders one page at a time with their customer attached, builds write parameters
 * from an order, and runs a separate order-state procedure. GetAllAsync reads two result sets in
 * order: order-and-customer rows, then one pagination row. It then overwrites that pagination
 * row's page and size with the request. GetOrderState calls a different procedure, named in its
 * own settable property, with commercial, customer, product, date-range and exercice filters and
 * returns its flat rows.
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
    public class CustomerOrderRepository : Repository<CustomerOrderDao>
    {
        /// <summary>
        /// A public setter, so callers can point GetOrderState at a different procedure after
        /// construction.
        /// </summary>
        public string OrderSateSoredProcedure { get; set; }

        public CustomerOrderRepository(string connectionString)
            : base(connectionString)
        {
            CreateSoredProcedure = "ps_smg_customer_order_i";
            UpdateSoredProcedure = "ps_smg_customer_order_u";
            SelectSoredProcedure = "ps_smg_customer_order_s";
            DeleteSoredProcedure = "ps_smg_customer_order_d";
            OrderSateSoredProcedure = "ps_smg_customer_order_state_s";
        }

        /// <summary>
        /// Property names become the parameter names Dapper sends. This set has no delivery, order,
        /// other-tax or other-expense fields, so the write procedures receive only these twenty-one
        /// values.
        /// </summary>
        public override object Map(CustomerOrderDao item) => new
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
            commercial_id = item.CommercialId,
            shipping_mode_id = item.ShippingModeId,
            is_transferred = item.IsTransferred,
            etag = item.Etag,
        };

        public async Task<PaginatedResult<CustomerOrderDao>> GetAllAsync(
            int? id = null,
            string keyword = null,
            DateTime? startDate = null,
            DateTime? endDate = null,
            int? customerId = null,
            int? commercialId = null,
            int? statusId = null,
            int? exerciceId = null,
            int? quotationId = null,
            int page = 1,
            int size = 200)
        {
            var result = new PaginatedResult<CustomerOrderDao>();

            using (IDbConnection db = Connection)
            {
                // offset = (page - 1) * size, e.g. page 2 and size 50 skip 50 rows. No check stops
                // page 0 or a negative size from being sent.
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
                    offset = (page - 1) * size,
                    size = size,
                };

                // Both result sets come from this one call and must be consumed in the order they
                // are produced.
                var output = await db.QueryMultipleAsync(SelectSoredProcedure, data, null, null, CommandType.StoredProcedure);

                // Dapper splits each row at the second "id" column: columns before it fill the
                // order, the rest fill the CustomerDao attached to it. The true argument buffers
                // all rows.
                result.List = output.Read<CustomerOrderDao, CustomerDao, CustomerOrderDao>((order, customer) =>
                {
                    order.Customer = customer;
                    return order;
                }, "id", true).ToList();
                // Throws if the second result set is empty or has more than one row. Page and size
                // are then replaced by the requested values.
                result.Pagination = output.ReadSingle<PaginationDao>();
                result.Pagination.Page = page;
                result.Pagination.Size = size;

                db.Close();

                return result;
            }
        }

        /// <summary>
        /// Virtual, so subclasses can replace it. Parameters start and end keep their own names,
        /// while the others are renamed to snake_case.
        /// </summary>
        public virtual async Task<List<OrderStateDao>> GetOrderState(
            int? commercialId = null,
            int? customerId = null,
            int? productId = null,
            DateTime? start = null,
            DateTime? end = null,
            int? exerciceId = null)
        {
            using (IDbConnection db = Connection)
            {
                var data = new
                {
                    commercial_id = commercialId,
                    customer_id = customerId,
                    product_id = productId,
                    start,
                    end,
                    exercice_id = exerciceId,
                };

                // Uses OrderSateSoredProcedure, not the select procedure, so changing that
                // property changes what this runs. No rows gives an empty list.
                var result = (await db.QueryAsync<OrderStateDao>(OrderSateSoredProcedure, data, null, null, CommandType.StoredProcedure)).ToList();

                db.Close();

                return result;
            }
        }
    }
}
