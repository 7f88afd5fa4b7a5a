/*
 * Two records for supplier invoice contents. One is a line with its own full field set rather than
 * OrderItemDaoBase; the other is an extra tax applied to one line.
 */
using System;

namespace MiteNia.Gestion.Dal.Dao
{
    public class SupplierInvoiceItemDao
    {
        public int Id { get; set; }
        public int InvoiceId { get; set; }
        public int ProductId { get; set; }
        public double Quantity { get; set; }
        public double WithoutTaxUnitPrice { get; set; }
        public double UnitPrice { get; set; }
        public double WithoutTaxAmount { get; set; }
        public double Amount { get; set; }
        /// <summary>
        /// Unlike the base item class, TavId here is a plain int, so it cannot be null.
        /// </summary>
        public int TavId { get;  set; }
        public double TavAmount { get; set; }
        public double Discount { get; set; }
        public double DiscountAmount { get; set; }
        public string Reference { get; set; }
        public DateTime? Start { get; set; }
        public DateTime? End { get; set; }
        public string Description { get; set; }
    }

    /// <summary>
    /// Ties a tax, by TaxeId, to an invoice and to one of its lines through ItemId, holding the
    /// value applied.
    /// </summary>
    public class SupplierInvoiceOtherTaxeDao
    {
        public int Id { get; set; }
        public int InvoiceId { get; set; }
        public int TaxeId { get; set; }
        public int ItemId { get; set; }
        public double Value { get; set; }
    }

    
}
