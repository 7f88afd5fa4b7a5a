using MiteNia.Paie.Dal.Dao.Enum;
using System;

namespace MiteNia.Paie.Dal.Dao
{
  /// <summary>
  /// Monthly receipt of an exercice, with its amounts and payment.
  /// </summary>
  public class ExerciceReceiptDao
  {
    /// <summary>
    /// GUID : UUID (clé primaire)
    /// </summary>
    public Guid Id { get; set; }

    /// <summary>
    /// UUID
    /// </summary>
    public Guid ExerciceId { get; set; }

    /// <summary>
    /// mois du bordereau
    /// </summary>
    public Nullable<MonthsEnumDao> MonthsId { get; set; }

    /// <summary>
    /// date du traitement
    /// </summary>
    public Nullable<DateTime> Date { get; set; }
    
    /// <summary>
    /// Montant principal (impôt et charges cnss)
    /// </summary>
    public double Main { get; set; }

    /// <summary>
    /// Montant des penalties
    /// </summary>
    public double Penalty { get; set; }

    /// <summary>
    /// Montant des majoration de retard
    /// </summary>
    public double Surcharge { get; set; }

    /// <summary>
    /// Montant total à payer
    /// </summary>
    public double TotalMonths { get; set; }

    /// <summary>
    /// UUID
    /// </summary>
    public Nullable<Guid> PaymentMethodId { get; set; }

    /// <summary>
    /// Numéro de compte banquaire
    /// </summary>
    public string Number { get; set; }
  }
}
