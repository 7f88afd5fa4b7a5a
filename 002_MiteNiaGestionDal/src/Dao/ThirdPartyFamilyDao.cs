/*
 * Third-party family with id, name and a TypeId enum classifying it.
 */
using MiteNia.Gestion.Dal.Dao.Enum;

namespace MiteNia.Gestion.Dal.Dao
{
    public class ThirdPartyFamilyDao
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public ThirdPartyFamilyTypeEnumDao TypeId { get; set; }
    }
}
