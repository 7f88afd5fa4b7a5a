/*
 * Payment record, extended by SupplierPaymentDao with the supplier. It holds number, dates, mode,
 * amounts, amount type, an unpaid flag and exercise.
 */
using System;

namespace MiteNia.Gestion.Dal.Dao
{
    public class PaymentBaseDao
    {
        public int Id { get; set; }
        public string Number { get; set; }
        public DateTime Date { get; set; }
        public DateTime? DeadLineDate { get; set; }
        public int PaymentModeId { get; set; }
        /// <summary>
        /// InvoiceId and HaveId are both nullable, so a payment may point at either, both or
        /// neither.
        /// </summary>
        public int? InvoiceId { get; set; }
        public int? HaveId { get; set; }
        public string Reference { get; set; }
        public double Amount { get; set; }
        public double WithoutTaxAmount { get; set; }
        public PaymentModeDao PaymentMode { get; set; }
        public Enum.PaymentAmountTypeEnumDao AmountType { get; set; }
        public bool Unpaid { get; set; }
        public int ExerciceId { get; set; }
    }
}
