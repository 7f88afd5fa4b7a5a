/*
 * Holds the current value of a counter for one item type, optionally scoped to an exercice and a
 * company.
 */
using MiteNia.Paie.Dal.Dao.Enum;

namespace MiteNia.Paie.Dal.Dao
{
  using System;

  public class CounterDao
  {
    public Guid Id { get; set; }
    public ItemsEnumDao TypeId { get; set; }
    public int Current { get; set; }
    public Nullable<Guid> ExerciceId { get; set; }
    public Nullable<Guid> CompanyId { get; set; }
  }
}
