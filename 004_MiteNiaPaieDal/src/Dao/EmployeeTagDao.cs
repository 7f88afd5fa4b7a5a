using System;

namespace MiteNia.Paie.Dal.Dao
{
  /// <summary>
  /// Tag used to group employees.
  /// </summary>
  public class EmployeeTagDao
  {
    /// <summary>
    /// GUID : UUID (clé primaire)
    /// </summary>
    public Guid Id { get; set; }

    public string Name { get; set; }
  }
}
