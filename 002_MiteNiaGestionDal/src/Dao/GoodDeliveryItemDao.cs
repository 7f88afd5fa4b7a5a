/*
 * Delivery line: the shared item fields plus DeliveryId of its header.
 */
namespace MiteNia.Gestion.Dal.Dao
{
    public class GoodDeliveryItemDao : OrderItemDaoBase
    {
        public int DeliveryId { get; set; }
    }
}
