/*
 * Extends OrderDaoBase with customer data, an optional delivery date and quotation key, an
 * IsProgramed flag and the customer's identity card text.
 */
using System;

namespace MiteNia.Gestion.Dal.Dao
{
    public class CustomerOrderDao : OrderDaoBase
    {
        public int CustomerId { get; set; }
        public CustomerDao Customer { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int? QuotationId { get; set; }
        public bool IsProgramed { get; set; }
        public string CustomerIdentityCard { get; set; }
    }
}
