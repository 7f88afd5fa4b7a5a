/*
 * Extends OrderDaoBase with a customer key, optional quotation, order and delivery keys, an
 * optional delivery date and two extra amounts, OtherTaxes and OtherExpense.
 */
using System;

namespace MiteNia.Gestion.Dal.Dao
{
    public class CustomerInvoiceDao : OrderDaoBase
    {
        public int CustomerId { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int? QuotationId { get; set; }
        public int? OrderId { get; set; }
        public int? DeliveryId { get; set; }
        public double OtherTaxes { get; set; }
        public CustomerDao Customer { get; set; }
        public double OtherExpense { get; set; }
    }
}
