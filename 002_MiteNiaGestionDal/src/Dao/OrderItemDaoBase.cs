/*
 * Abstract base for document lines, extended by the delivery, receipt, quotation, supplier order
 * and supplier have items. Each derived class adds only its header key.
 */
using System;

namespace MiteNia.Gestion.Dal.Dao
{
    public abstract class OrderItemDaoBase
    {
        public int Id { get; set; }
        public string Reference { get; set; }
        public int ProductId { get; set; }
        /// <summary>
        /// Quantity, prices and amounts are independent stored doubles. Nothing here derives
        /// Amount, TavAmount or DiscountAmount from the others.
        /// </summary>
        public double Quantity { get; set; }
        public double WithoutTaxUnitPrice { get; set; }
        public double UnitPrice { get; set; }
        public double WithoutTaxAmount { get; set; }
        public double Amount { get; set; }
        public Nullable<int> TavId { get; set; }
        public double TavAmount { get; set; }
        public double Discount { get; set; }
        public double DiscountAmount { get; set; }
        /// <summary>
        /// Optional period bounds, null when a line carries no period.
        /// </summary>
        public DateTime? Start { get; set; }
        public DateTime? End { get; set; }
        public string Description { get; set; }
    }
}
