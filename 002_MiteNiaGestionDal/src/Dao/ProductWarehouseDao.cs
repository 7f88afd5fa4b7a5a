/*
 * Stock of one product in one warehouse, with a free-text location inside it.
 */
namespace MiteNia.Gestion.Dal.Dao
{
    public class ProductWarehouseDao
    {
        public int Id { get; set; }
        public int ProductId { get; set; }
        public int WarehouseId { get; set; }
        public double Stock { get; set; }
        public string ArticleLocation { get; set; }

    }
}
