/*
 * Named payment condition; PaymentConditionItemDao rows refer to it through ConditionId.
 */
namespace MiteNia.Gestion.Dal.Dao
{
    public class PaymentConditionDao
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
