/*
 * Plain data carrier for a shipping mode: id and name.
 */
namespace MiteNia.Gestion.Dal.Dao
{
    public class ShippingModeDao
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
