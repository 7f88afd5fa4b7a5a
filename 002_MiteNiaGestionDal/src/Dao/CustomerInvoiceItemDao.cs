
/*
 * Invoice line that inherits OrderItemDaoBase, tied to its invoice by InvoiceId.
 */
namespace MiteNia.Gestion.Dal.Dao
{
    public class CustomerInvoiceItemDao : OrderItemDaoBase
    {
        public int InvoiceId { get; set; }
    }
}
