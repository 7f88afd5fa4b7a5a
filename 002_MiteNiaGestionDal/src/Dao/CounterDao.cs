/*
 * Holds one counter row: item type, current integer value, text prefix, company key and an
 * optional exercice key.
 */
using MiteNia.Gestion.Dal.Dao.Enum;

namespace MiteNia.Gestion.Dal.Dao
{
    public class CounterDao
    {
        public int Id { get; set; }
        public ItemsEnumDao TypeId { get; set; }
        public int Current { get; set; }
        public int? ExerciceId { get; set; }
        public int CompanyId { get; set; }
        public string Prefix { get; set; }
    }
}
