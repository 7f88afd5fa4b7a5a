using MiteNia.Paie.Dal.Dao.Enum;
using System;

namespace MiteNia.Paie.Dal.Dao
{
  /// <summary>
  /// les exercices de on travaille
  /// </summary>
  public class CompanyExerciceDao
  {
    /// <summary>
    /// GUID : UUID (clé primaire)
    /// </summary>
    public Guid Id { get; set; }

    /// <summary>
    /// le GUID du compagny
    /// </summary>
    public Guid CompanyId { get; set; }

    /// <summary>
    /// Null while the exercice has no bounds yet.
    /// </summary>
    public Nullable<DateTime> StartDate { get; set; }

    public Nullable<DateTime> EndDate { get; set; }

    /// <summary>
    /// Si l'exercice est cloturée
    /// </summary>
    public bool Fenced { get; set; }

    /// <summary>
    /// Marks the exercice in use for the company.
    /// </summary>
    public bool IsCurrent { get; set; }
  }
}
