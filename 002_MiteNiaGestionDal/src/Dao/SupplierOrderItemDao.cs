/*
 * Supplier order line: the shared item fields plus OrderId of its header.
 */
namespace MiteNia.Gestion.Dal.Dao
{
    public class SupplierOrderItemDao : OrderItemDaoBase
    {
        public int OrderId { get; set; }
    }
}
