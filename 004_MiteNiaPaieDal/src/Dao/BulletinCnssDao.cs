using MiteNia.Common.Utilities;
using System;

namespace MiteNia.Paie.Dal.Dao
{
  /// <summary>
  /// Social security amounts computed for one payslip.
  /// </summary>
  public class BulletinCnssDao
  {
    /// <summary>
    /// GUID : UUID (clé primaire)
    /// </summary>
    public Guid Id { get; set; }

    /// <summary>
    /// UUID : clé étrangère vers le bulletin.
    /// </summary>
    public Guid BulletinId { get; set; }

    /// <summary>
    /// Prestation court terme
    /// </summary>
    public double ShortTermSalaryBenefit { get; set; }

    /// <summary>
    /// Prestation long terme
    /// </summary>
    public double LongTermSalaryBenefit { get; set; }

    /// <summary>
    /// Prestation court terme
    /// </summary>
    public double ShortTermEmployeeBenefit { get; set; }

    /// <summary>
    /// Prestation long terme
    /// </summary>
    public double LongTermEmployeeBenefit { get; set; }

    /// <summary>
    /// Allocations familliales
    /// </summary>
    public double FamilyAllowances { get; set; }

    /// <summary>
    /// Formation professionel
    /// </summary>
    public double ProfessionalTraining { get; set; }

    /// <summary>
    /// Salaire non plafonné
    /// </summary>
    public double SalaryWithOutCeiling { get; set; }

    /// <summary>
    /// Plafonné
    /// </summary>
    public double Ceiling { get; set; }

    /// <summary>
    /// Taxe pour la perte de l'emploi à la charge du salarié
    /// </summary>
    public double JobLostSalaryTax { get; set; }

    /// <summary>
    /// Taxe pour la perte de l'emploi à la charge de l'employeur
    /// </summary>
    public double JobLostEmployerTax { get; set; }

    /// <summary>
    /// Assurance maladie obligatoire de solidarité
    /// </summary>
    public double AmoSolidarity { get; set; }

    /// <summary>
    /// Assurance maladie obligatoire à la charge du salarié
    /// </summary>
    public double AmoWage { get; set; }

    /// <summary>
    /// Assurance maladie obligatoire à la charge de l'employeur
    /// </summary>
    public double AmoEmployer { get; set; }

    /// <summary>
    /// Nombre de jour
    /// </summary>
    public double NumberOfDays { get; set; }

    /// <summary>
    /// Filled by joins, not written back by the repository mapping.
    /// </summary>
    [IgnoreMapping]
    public EmployeeDao Employee { get; set; }

    /// <summary>
    /// Copied from the payslip for display; not a column of this record.
    /// </summary>
    [IgnoreMapping]
    public bool IsValidated { get; set; }
  }
}
