/*
 * Product family with an optional ParentId for nesting, an optional company, a stock-tracking flag
 * and an integer warranty.
 */
namespace MiteNia.Gestion.Dal.Dao
{
    public class ProductFamilyDao
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int? ParentId { get; set; }
        public int? CompanyId { get; set; }
        public bool StockTracking { get; set; }
        public int Warranty { get; set; }
    }
}
