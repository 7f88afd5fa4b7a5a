/*
 * Abstract base holding the header fields shared by the delivery, receipt, quotation, supplier
 * order, supplier invoice and supplier have classes: numbering, dates, flags, discount and totals.
 * Each derived class adds its party and links.
 */
using System;

namespace MiteNia.Gestion.Dal.Dao
{
    public abstract class OrderDaoBase
    {
        public int Id { get; set; }
        public string Number { get; set; }
        public string Reference { get; set; }
        public DateTime Date { get; set; }
        public bool IsValidated { get; set; }
        public bool Status { get; set; }
        public double Discount { get; set; }
        public double AdvancePayment { get; set; }
        public Nullable<int> ConditionId { get; set; }
        /// <summary>
        /// WithoutTaxAmount, TavAmount and TTC are stored values. This class does not compute them
        /// from any items.
        /// </summary>
        public double WithoutTaxAmount { get; set; }
        public double TavAmount { get; set; }
        public double TTC { get; set; }
        public string Observation { get; set; }
        public int ExerciceId { get; set; }
        public Nullable<int> CommercialId { get; set; }
        public Nullable<int> ShippingModeId { get; set; }
        public bool IsTransferred { get; set; }
        /// <summary>
        /// Nullable Guid, so a header can carry no tag at all.
        /// </summary>
        public Guid? Etag { get; set; }
    }
}
