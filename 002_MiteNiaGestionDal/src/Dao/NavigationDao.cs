/*
 * Four integers for first, previous, next and last positions, each zero until set.
 */
namespace MiteNia.Gestion.Dal.Dao
{
    public class NavigationDao
    {
        public int First { get; set; }
        public int Previous { get; set; }
        public int Next { get; set; }
        public int Last { get; set; }
    }
}
