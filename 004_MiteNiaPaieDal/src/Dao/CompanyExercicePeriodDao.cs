using MiteNia.Common.Utilities;
using MiteNia.Paie.Dal.Dao.Enum;
using System;

namespace MiteNia.Paie.Dal.Dao
{
  /// <summary>
  /// One month of an exercice.
  /// </summary>
  public class CompanyExercicePeriodDao
  {
    /// <summary>
    /// GUID : UUID (clé primaire)
    /// </summary>
    public Guid Id { get; set; }

    /// <summary>
    /// UUID : clé étrangère
    /// </summary>
    public Guid ExerciceId { get; set; }

    /// <summary>
    /// Nombre de bulletins de l'employé dans une période donnée.
    /// </summary>
    [IgnoreMapping]
    public int BulletinNumber { get; set; }

    /// <summary>
    /// le numero du mois (ENUM)
    /// </summary>
    public MonthsEnumDao Months { get; set; }

    /// <summary>
    /// Marks the period in use within its exercice.
    /// </summary>
    public bool IsCurrent { get; set; }
  }
}
