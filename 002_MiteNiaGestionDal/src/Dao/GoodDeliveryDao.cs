/*
 * Delivery header adding a customer key and object, a delivery date, and optional order and
 * quotation links.
 */
using System;

namespace MiteNia.Gestion.Dal.Dao
{
    public class GoodDeliveryDao : OrderDaoBase
    {
        public int CustomerId { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public Nullable<int> OrderId { get; set; }
        public Nullable<int> QuotationId { get; set; }

        public CustomerDao Customer { get; set; }
    }
}
