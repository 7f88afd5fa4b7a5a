/*
 * Named extra tax with a tax type and a value, with no TavId, unlike OtherExpenseDao.
 */
using System;

namespace MiteNia.Gestion.Dal.Dao
{
    public class OtherTaxeDao
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public Enum.TaxeTypeEnumDao TypeId { get; set; }
        public double Value { get; set; }
    }
}
