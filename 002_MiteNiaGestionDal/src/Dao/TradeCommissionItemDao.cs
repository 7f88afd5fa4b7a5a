/*
 * Holds Until and Value doubles linked to a commission by CommissionId.
 */
namespace MiteNia.Gestion.Dal.Dao
{
    public class TradeCommissionItemDao
    {
        public int Id { get; set; }
        public double Until { get; set; }
        public double Value { get; set; }
        public int CommissionId { get; set; }
    }
}
