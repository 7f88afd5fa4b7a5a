using System;

namespace MiteNia.Paie.Dal.Dao
{
  /// <summary>
  /// Holiday balance of one employee for one exercice.
  /// </summary>
  public class EmployeeExerciceHolidayDao
  {
    /// <summary>
    /// GUID : UUID (clé primaire)
    /// </summary>
    public Guid Id { get; set; }

    /// <summary>
    /// UUID : (clé étrangère)
    /// </summary>
    public Guid ExerciceId { get; set; }

    /// <summary>
    /// UUID : (clé étrangère)
    /// </summary>
    public Guid EmployeeId { get; set; }

    /// <summary>
    /// Solde de congé de l'année précédente
    /// </summary>
    public double LastYearHave { get; set; }

    /// <summary>
    /// Nombre de jours de congés prise
    /// </summary>
    public double Taken { get; set; }

    /// <summary>
    /// Nombre de jours de congés acquis
    /// </summary>
    public double Acquired { get; set; }

    /// <summary>
    /// state exercice id
    /// </summary>
    public Nullable<Guid> LastExerciceHolidayId { get; set; }

    /// <summary>
    /// Related employee filled on read.
    /// </summary>
    public EmployeeDao Employee { get; set; }
  }
}
