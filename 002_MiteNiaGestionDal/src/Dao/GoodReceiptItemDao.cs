/*
 * Receipt line: the shared item fields plus ReceiptId of its header.
 */
namespace MiteNia.Gestion.Dal.Dao
{
    public class GoodReceiptItemDao : OrderItemDaoBase
    {
        public int ReceiptId { get; set; }
    }
}
