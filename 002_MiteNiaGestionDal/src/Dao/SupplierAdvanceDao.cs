/*
 * Advance paid to a supplier, with date, number, payment mode, value, validation flag and
 * reference. It can be tied to an order, receipt, invoice, exercise or payment.
 */
using System;

namespace MiteNia.Gestion.Dal.Dao
{
    public class SupplierAdvanceDao
    {
        public int Id { get; set; }
        public DateTime Date { get; set; }
        public string Number { get; set; }
        public int PaymentModeId { get; set; }
        public int SupplierId { get; set; }
        public Nullable<int> OrderId { get; set; }
        public Nullable<int> ReceiptId { get; set; }
        public Nullable<int> InvoiceId { get; set; }
        public double Value { get; set; }
        public bool IsValidated { get; set; }
        public string Reference { get; set; }
        public int? ExerciceId { get; set; }

        /// <summary>
        /// The attached Order, Receipt, Invoice and PaymentMode objects stay null until filled and
        /// are set apart from their nullable keys.
        /// </summary>
        public SupplierOrderDao Order { get; set; }
        public GoodReceiptDao Receipt { get; set; }
        public SupplierInvoiceDao Invoice { get; set; }
        public PaymentModeDao PaymentMode { get; set; }
        public int? PaymentId { get; set; }
    }
}
