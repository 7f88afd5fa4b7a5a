
/*
 * Extends OrderDaoBase with a customer key, an optional invoice key, and their loaded objects.
 */
namespace MiteNia.Gestion.Dal.Dao
{
    public class CustomerHaveDao : OrderDaoBase
    {
        public int CustomerId { get; set; }
        public int? InvoiceId { get; set; }
        public CustomerDao Customer { get; set; }
        public CustomerInvoiceDao Invoice { get; set; }
    }
}
