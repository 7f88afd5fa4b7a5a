/*
 * Price for one product and third party at a given integer quantity, keyed by its own Id.
 */
namespace MiteNia.Gestion.Dal.Dao
{
    public class ProductPriceDao
    {
        public int Id { get; set; }
        public int Quantity { get; set; }
        public double Price { get; set; }
        public int ProductId { get; set; }
        public int ThirdPartyId { get; set; }
    }
}
