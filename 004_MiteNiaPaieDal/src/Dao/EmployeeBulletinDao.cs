using MiteNia.Common.Utilities;
using MiteNia.Paie.Dal.Dao.Enum;
using System;

namespace MiteNia.Paie.Dal.Dao
{
  /// <summary>
  /// la fiche de paie de l'employé
  /// </summary>
  public class EmployeeBulletinDao
  {
    /// <summary>
    /// GUID : UUID (clé primaire)
    /// </summary>
    public Guid Id { get; set; }

    /// <summary>
    /// le numéro de la periode de la fiche de paie
    /// </summary>
    public Guid PeriodId { get; set; }

    /// <summary>
    /// Filled by joins and skipped when the payslip is written.
    /// </summary>
    [IgnoreMapping]
    public CompanyExercicePeriodDao Period { get; set; }

    /// <summary>
    /// le GUID de l'employé
    /// </summary>
    public Guid EmployeeId { get; set; }

    /// <summary>
    /// date du debut du traitement
    /// </summary>
    public DateTime StartDate { get; set; }

    /// <summary>
    /// date de la fin du traitement
    /// </summary>
    public DateTime EndDate { get; set; }

    /// <summary>
    /// si le bulletin de paie est validé
    /// </summary>
    public bool IsValidated { get; set; }

    /// <summary>
    /// si le bulletin est modifié manuellement
    /// </summary>
    public bool IsEdited { get; set; }

    /// <summary>
    /// le salaire brut
    /// </summary>
    public double GrossSalary { get; set; }

    /// <summary>
    /// base imposable sans charges d'emploi
    /// </summary>
    public double TaxableGrossSalary { get; set; }

    /// <summary>
    /// le salaire fix
    /// </summary>
    public double FixSalary { get; set; }

    /// <summary>
    /// Le salaire de base
    /// </summary>
    public double BaseSalary { get; set; }

    /// <summary>
    /// net à payer
    /// </summary>
    public double NetSalary { get; set; }

    /// <summary>
    /// montant de l'impôt
    /// </summary>
    public double IncomeTax { get; set; }

    /// <summary>
    /// base imposable avec charges d'emploi
    /// </summary>
    public double TaxableNetSalary { get; set; }

    /// <summary>
    /// total des retenus
    /// </summary>
    public double TotalDeductions { get; set; }

    /// <summary>
    /// Montant de l'ancienneté
    /// </summary>
    public double SeniorityAmount { get; set; }

    /// <summary>
    /// Total des parts salariales
    /// </summary>
    public double TotalWageShare { get; set; }

    /// <summary>
    /// Total des parts patronales
    /// </summary>
    public double TotalEmployerContribution { get; set; }

    /// <summary>
    /// Nombre de jours travaillés
    /// </summary>
    public double NumberOfDays { get; set; }

    /// <summary>
    /// Somme de frais et charges professionnels
    /// </summary>
    public double ProfessionalAbatementFee { get; set; }

    /// <summary>
    /// Somme des primes
    /// </summary>
    public double Bonus { get; set; }

    /// <summary>
    /// Somme des indemnitées
    /// </summary>
    public double Indemnity { get; set; }

    /// <summary>
    /// Somme des organismes sociaux
    /// </summary>
    public double SocialOrganization { get; set; }

    /// <summary>
    /// Somme des prêts patronal
    /// </summary>
    public double HomeLoan { get; set; }

    /// <summary>
    /// Sum of advances deducted on this payslip.
    /// </summary>
    public double Advance { get; set; }

    /// <summary>
    /// Hours per day used to value overtime hours.
    /// </summary>
    public double NumberOfHoursPerDay { get; set; }

    /// <summary>
    /// Overtime total in amount; AdditionalHoursNumber holds the same total in hours.
    /// </summary>
    public double AdditionalHoursAmount { get; set; }

    public double AdditionalHoursNumber { get; set; }

    /// <summary>
    /// How the net salary is paid.
    /// </summary>
    public PaymentTypeEnumDao PaymentType { get; set; }

    /// <summary>
    /// Ordre d'affichage
    /// </summary>
    public int? Order { get; set; }

    /// <summary>
    /// Les inforamtions liées à l'employé
    /// </summary>
    [IgnoreMapping]
    public EmployeeDao Employee { get; set; }

    /// <summary>
    /// Les informations de la cnss
    /// </summary>
    [IgnoreMapping]
    public BulletinCnssDao Cnss { get; set; }

    /// <summary>
    /// Arrondie a : 500
    /// </summary>
    public double Round { get; set; }

    /// <summary>
    /// Holiday days acquired per month.
    /// </summary>
    public double NumberOfHolidayPeerMounths { get; set; }

    /// <summary>
    /// Css
    /// </summary>
    public double Css { get; set; }

    /// <summary>
    /// hash pour versionning
    /// </summary>
    public Guid Etag { get; set; }

    /// <summary>
    /// Nombre des jours de congés 
    /// </summary>
    public double UnkownHolidays { get; set; }

    /// <summary>
    /// Type de contrat
    /// </summary>
    public EmployeeContratTypeEnumDao? ContratTypeId { get; set; }

    /// <summary>
    /// Déduction de la fresh dans le plafond
    /// </summary>
    public double CeilingFreshDeduction { get; set; }

    /// <summary>
    /// Nombre des jours de congés 
    /// </summary>
    public double HolidaysNumber { get; set; }

    /// <summary>
    /// Nombre des jours d'absences 
    /// </summary>
    public double UnknownAbsence { get; set; }

    /// <summary>
    /// Holiday days worked and paid.
    /// </summary>
    public double WorkedHolidays { get; set; }

    /// <summary>
    /// Déduction des allocations familiales
    /// </summary>
    public double FamilyAllowanceDeduction { get; set; }
  }
}
