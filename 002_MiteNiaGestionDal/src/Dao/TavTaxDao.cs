/*
 * Named tax rate with an id and a double Value.
 */
namespace MiteNia.Gestion.Dal.Dao
{
    public class TavTaxDao
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public double Value { get; set; }
    }
}
