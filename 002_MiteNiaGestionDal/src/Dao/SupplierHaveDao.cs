/*
 * Supplier have header with a supplier key and an optional invoice link; Supplier and Invoice can
 * be set only inside this assembly.
 */
using System;

namespace MiteNia.Gestion.Dal.Dao
{
    public class SupplierHaveDao: OrderDaoBase
    {
        public int SupplierId { get; set; }
        public Nullable<int> InvoiceId { get; set; }

        public SupplierDao Supplier { get; internal set; }
        public SupplierInvoiceDao Invoice { get; internal set; }
    }
}
