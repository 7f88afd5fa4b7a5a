/*
 * Quotation header adding an optional status, a customer key and object, a double delivery time
 * and identity card text.
 */
using MiteNia.Gestion.Dal.Dao.Enum;

namespace MiteNia.Gestion.Dal.Dao
{
    public class QuotationDao : OrderDaoBase
    {
        public QuotationStatusEnumDao? StatusId { get; set; }
        public int CustomerId { get; set; }
        public double DeliveryTime { get; set; }
        public CustomerDao Customer { get; set; }
        public string CustomerIdentityCard { get; set; }
    }
}
