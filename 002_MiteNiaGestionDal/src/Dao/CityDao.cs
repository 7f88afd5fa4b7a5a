/*
 * Carries a city name plus the PaysID integer key.
 */
namespace MiteNia.Gestion.Dal.Dao
{
    public class CityDao
    {
        public string Name { get; set; }        
        public int PaysID { get; set; }
    }
}
