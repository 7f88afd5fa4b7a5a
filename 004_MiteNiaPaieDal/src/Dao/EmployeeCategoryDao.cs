using System;

namespace MiteNia.Paie.Dal.Dao
{
  /// <summary>
  /// Employee category with its own tax rate.
  /// </summary>
  public class EmployeeCategoryDao
  {
    /// <summary>
    /// GUID : UUID (clé primaire)
    /// </summary>
    public Guid Id { get; set; }

    /// <summary>
    /// Nom du cathégorie de l'employé
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// Taux de la taxe
    /// </summary>
    public double TaxValue { get; set; }
  }
}
