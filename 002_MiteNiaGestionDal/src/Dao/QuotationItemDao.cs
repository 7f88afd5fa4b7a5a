/*
 * Quotation line: the shared item fields plus QuotationId of its header.
 */
namespace MiteNia.Gestion.Dal.Dao
{
    public class QuotationItemDao : OrderItemDaoBase
    {
        public int QuotationId { get; set; }
    }
}
