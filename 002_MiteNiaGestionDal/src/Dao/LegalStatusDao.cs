/*
 * Plain data carrier for a legal status: an integer id and a display name.
 */
namespace MiteNia.Gestion.Dal.Dao
{
    public class LegalStatusDao
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
