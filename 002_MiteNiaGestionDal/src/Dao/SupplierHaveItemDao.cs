/*
 * Supplier have line: the shared item fields plus HaveId of its header.
 */
namespace MiteNia.Gestion.Dal.Dao
{
    public class SupplierHaveItemDao : OrderItemDaoBase
    {
        public int HaveId { get; set; }
    }
}
