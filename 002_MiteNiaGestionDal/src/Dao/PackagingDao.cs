/*
 * Plain data carrier for a packaging: id, name and short alias.
 */
namespace MiteNia.Gestion.Dal.Dao
{
    public class PackagingDao
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Alias { get; set; }
    }
}
