/*
 * Plain data carrier naming an application feature by id, name and designation.
 */
namespace MiteNia.Gestion.Dal.Dao
{
    public class FeatureDao
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Designation { get; set; }
    }
}
