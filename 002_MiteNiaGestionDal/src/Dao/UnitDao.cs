/*
 * Carries a unit's id together with its name and an alias.
 */
namespace MiteNia.Gestion.Dal.Dao
{
    public class UnitDao
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Alias { get; set; }
    }
}
