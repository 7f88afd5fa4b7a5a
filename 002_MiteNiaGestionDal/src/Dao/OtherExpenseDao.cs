/*
 * Named extra charge with a tax type, an action, an optional TavId and a numeric value.
 */
using System;

namespace MiteNia.Gestion.Dal.Dao
{
    public class OtherExpenseDao
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public Enum.TaxeTypeEnumDao TypeId { get; set; }
        public Enum.ActionEnumDao ActionId { get; set; }
        public Nullable<int> TavId { get; set; }
        public double Value { get; set; }
    }
}
