/*
 * Pairs one user with one feature, with one boolean flag per action; each flag is false until set.
 */
namespace MiteNia.Gestion.Dal.Dao
{
    public class FeatureRightDao
    {
        public int Id { get; set; }
        public int FeatureId { get; set; }
        public int UserId { get; set; }
        public bool Read { get; set; }
        public bool Edit { get; set; }
        public bool Delete { get; set; }
        public bool Validate { get; set; }
        public bool Print { get; set; }
        public bool Details { get; set; }
    }
}
