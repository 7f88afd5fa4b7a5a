/*
 * Plain data carrier for a payment mode: id and name.
 */
namespace MiteNia.Gestion.Dal.Dao
{
    public class PaymentModeDao
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
