/*
 * Holds one customer advance with nullable keys to an order, a delivery and an invoice, each
 * paired with a property for the loaded object.
 */
using System;

namespace MiteNia.Gestion.Dal.Dao
{
    public class CustomerAdvanceDao
    {
        public int Id { get; set; }
        public string Number { get; set; }
        public DateTime Date { get; set; }
        public int PaymentModeId { get; set; }
        public int CustomerId { get; set; }
        public int? OrderId { get; set; }
        public int? DeliveryId { get; set; }
        public int? InvoiceId { get; set; }
        /// <summary>
        /// Value and WithoutTaxValue are stored separately; nothing here derives one from the
        /// other.
        /// </summary>
        public double Value { get; set; }
        public double WithoutTaxValue { get; set; }
        public bool IsValidated { get; set; }
        public string Reference { get; set; }
        public int? ExerciceId { get; set; }
        public CustomerOrderDao Order { get; set; }
        public GoodDeliveryDao Delivery { get; set; }
        public CustomerInvoiceDao Invoice { get; set; }
        public PaymentModeDao PaymentMode { get; set; }
        /// <summary>
        /// Nullable payment key with no matching loaded-object property.
        /// </summary>
        public int? PaymentId { get; set; }
    }
}
