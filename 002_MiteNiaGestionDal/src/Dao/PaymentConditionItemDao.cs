/*
 * One step of a payment condition: a value, a number of days and a payment mode.
 */
namespace MiteNia.Gestion.Dal.Dao
{
    public class PaymentConditionItemDao
    {
        public int Id { get; set; }
        public double Value { get; set; }
        public int NumberOfDays { get; set; }
        public int PaymentModeId { get; set; }
        public int ConditionId { get; set; }
    }
}
