using System;

namespace MiteNia.Paie.Dal.Dao
{
  /// <summary>
  /// One line of overtime hours on a payslip, typed through TypeId.
  /// </summary>
  public class AdditionalHoursDao
  {
    /// <summary>
    /// GUID : UUID (clé primaire)
    /// </summary>
    public Guid Id { get; set; }

    /// <summary>
    /// UUID : clé étrangère
    /// </summary>
    public Guid TypeId { get; set; }

    /// <summary>
    /// Date du jour concernés
    /// </summary>
    public DateTime Date { get; set; }

    /// <summary>
    /// Nombre d'heures
    /// </summary>
    public double Number { get; set; }

    /// <summary>
    /// UUID : clé étrangère
    /// </summary>
    public Guid BulletinId { get; set; }
  }
}
