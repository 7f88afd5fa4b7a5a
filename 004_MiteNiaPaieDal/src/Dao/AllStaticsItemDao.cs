using System;

namespace MiteNia.Paie.Dal.Dao
{
  /// <summary>
  /// One row of the global statistics returned by ps_smp_all_stats.
  /// </summary>
  public class AllStaticsItemDao
  {
    /// <summary>
    /// Type de la valeur statistique
    /// </summary>
    public string Type { get; set; }

    /// <summary>
    /// Designation de la statistique
    /// </summary>
    public string Designation { get; set; }

    /// <summary>
    /// Valeur de la statistique
    /// </summary>
    public double Value { get; set; }
  }
}
