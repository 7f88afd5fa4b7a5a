/*
 * Carries a product id, its designation and an integer quantity.
 */
namespace MiteNia.Gestion.Dal.Dao
{
    public class TopProductDao
    {
        public int Id { get; set; }
        public string Designation { get; set; }
        public int Quantity { get; set; }
    }
}
