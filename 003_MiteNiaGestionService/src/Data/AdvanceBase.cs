/*
 * Abstract data contract for the fields shared by derived payment records: number, date, amounts
 * with and without tax, payment mode, validation flag and optional links to an order, invoice,
 * exercise and payment.
 */
using System;
using System.Runtime.Serialization;

namespace MiteNia.Gestion.Service.Data
{
    [DataContract]
    public abstract class AdvanceBase
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string Number { get; set; }

        [DataMember]
        public DateTime Date { get; set; }

        [DataMember]
        public int PaymentModeId { get; set; }

        [DataMember]
        public int? OrderId { get; set; }

        [DataMember]
        public int? InvoiceId { get; set; }

        [DataMember]
        public double Value { get; set; }

        [DataMember]
        public double WithoutTaxValue { get; set; }

        [DataMember]
        public bool IsValidated { get; set; }

        [DataMember]
        public string Reference { get; set; }

        [DataMember]
        public int? ExerciceId { get; set; }

        /// <summary>
        /// The full PaymentMode object travels beside PaymentModeId; nothing in this type keeps the
        /// two in agreement.
        /// </summary>
        [DataMember]
        public PaymentMode PaymentMode { get; set; }

        [DataMember]
        public int? PaymentId { get; set; }
    }
}
