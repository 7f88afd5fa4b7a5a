
/*
 * Plain key and name pair for a country row.
 */
namespace MiteNia.Gestion.Dal.Dao
{
    public class CountryDao
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
