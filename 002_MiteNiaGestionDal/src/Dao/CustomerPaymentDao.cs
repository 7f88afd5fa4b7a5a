
/*
 * Adds a customer key and the loaded customer object to PaymentBaseDao.
 */
namespace MiteNia.Gestion.Dal.Dao
{
    public class CustomerPaymentDao : PaymentBaseDao
    {
        public int CustomerId { get; set; }
        public CustomerDao Customer { get; set; }
    }
}
