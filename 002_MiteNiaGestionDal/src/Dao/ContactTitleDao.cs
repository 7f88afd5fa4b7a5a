
/*
 * Plain key and name pair with settable properties.
 */
namespace MiteNia.Gestion.Dal.Dao
{
    public class ContactTitleDao
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
