/*
 * Supplier invoice header adding the supplier, a receipt date, optional order and receipt links,
 * and an OtherTaxes total as a double.
 */
using System;

namespace MiteNia.Gestion.Dal.Dao
{
    public class SupplierInvoiceDao 
        : OrderDaoBase
    {
        public int SupplierId { get; set; }
        public DateTime? ReceiptDate { get; set; }
        public Nullable<int> OrderId { get; set; }
        public Nullable<int> ReceiptId { get; set; }
        public double OtherTaxes { get; set; }
        public SupplierDao Supplier { get; set; }
    }
}
