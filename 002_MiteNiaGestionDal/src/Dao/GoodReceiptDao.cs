/*
 * Receipt header adding a supplier key and object, a receipt date and an optional order link.
 */
using System;

namespace MiteNia.Gestion.Dal.Dao
{
    public class GoodReceiptDao : OrderDaoBase
    {
        public int SupplierId { get; set; }
        public DateTime? ReceiptDate { get; set; }
        public Nullable<int> OrderId { get; set; }

        public SupplierDao Supplier { get; set; }
    }
}
