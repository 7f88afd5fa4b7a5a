using System;

namespace MiteNia.Paie.Dal.Dao
{
  /// <summary>
  /// Heures supplémentaires
  /// </summary>
  public class AdditionalHoursTypeDao
  {
    /// <summary>
    /// GUID : UUID (clé primaire)
    /// </summary>
    public Guid Id { get; set; }

    /// <summary>
    /// Désignation
    /// </summary>
    public String Designation { get; set; }

    /// <summary>
    /// Taux
    /// </summary>
    public double Rate { get; set; }
  }
}
