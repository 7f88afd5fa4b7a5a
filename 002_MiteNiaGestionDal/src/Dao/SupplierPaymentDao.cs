/*
 * Payment record from PaymentBaseDao extended with the supplier key and object.
 */
namespace MiteNia.Gestion.Dal.Dao
{
    public class SupplierPaymentDao: PaymentBaseDao
    {
        public int SupplierId { get; set; }
        public SupplierDao Supplier { get; set; }
    }
}
