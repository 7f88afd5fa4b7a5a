namespace MiteNia.Gestion.Dal.Dao
{
    /// <summary>
    /// A line attached to a stock movement; removed with its movement.
    /// </summary>
    public class StockMovementItemDao
    {
        public int Id { get; set; }
        public int MovementId { get; set; }
    }
}
