
/*
 * Order line that inherits OrderItemDaoBase, tied to its order by OrderId.
 */
namespace MiteNia.Gestion.Dal.Dao
{
    public class CustomerOrderItemDao : OrderItemDaoBase
    {
        public int OrderId { get; set; }
    }
}
