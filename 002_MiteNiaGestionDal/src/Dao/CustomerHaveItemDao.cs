
/*
 * Item line that inherits OrderItemDaoBase and adds its parent HaveId key.
 */
namespace MiteNia.Gestion.Dal.Dao
{
    public class CustomerHaveItemDao : OrderItemDaoBase
    {
        public int HaveId { get; set; }
    }
}
