/*
 * Supplier order header adding the supplier key and object and an optional receipt date.
 */
using System;

namespace MiteNia.Gestion.Dal.Dao
{
    public class SupplierOrderDao : OrderDaoBase
    {
        public int SupplierId { get; set; }
        public DateTime? ReceiptDate { get; set; }
        public SupplierDao Supplier { get; set; }
    }
}
