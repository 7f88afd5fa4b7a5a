using System;

namespace MiteNia.Paie.Dal.Dao
{
  /// <summary>
  /// Employee regime, known by name only.
  /// </summary>
  public class EmployeeRegimeDao
  {
    /// <summary>
    /// GUID : UUID (clé primaire)
    /// </summary>
    public Guid Id { get; set; }

    public string Name { get; set; }
  }
}
