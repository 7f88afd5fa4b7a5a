using System;

namespace MiteNia.Paie.Dal.Dao
{
  /// <summary>
  /// solde de tout comptes
  /// </summary>
  public class AccountBalanceDao
  {
    /// <summary>
    /// GUID : UUID (clé primaire)
    /// </summary>
    public Guid Id { get; set; }

    /// <summary>
    /// le guid du bulletin
    /// (Clé étrangère)
    /// </summary>
    public Guid BulletinId { get; set; }

    /// <summary>
    /// Date de fin de traitement
    /// </summary>
    public DateTime EndDate { get; set; }

    /// <summary>
    /// Si Indemnitée
    /// </summary>
    public bool IsFired { get; set; }

    /// <summary>
    /// Si Indemnitée
    /// </summary>
    public bool IsHard { get; set; }

    /// <summary>
    /// Si Indemnitée
    /// </summary>
    public bool IsAmicably { get; set; }

    /// <summary>
    /// nombre de mois de préavis
    /// </summary>
    public double NoticeMounths { get; set; }

    /// <summary>
    /// nombre de jours de préavis
    /// </summary>
    public double NoticeDays { get; set; }

    /// <summary>
    /// Montant de l'indemnité
    /// </summary>
    public double IndemnityAmount { get; set; }

    /// <summary>
    /// Montant des dommages et intérêts
    /// </summary>
    public double DamageAmount { get; set; }

    /// <summary>
    /// Montant du pécule de congé
    /// </summary>
    public double HolidaysAmount { get; set; }

    /// <summary>
    /// Montant du préavis
    /// </summary>
    public double NoticeAmount { get; set; }

    /// <summary>
    /// Dernier salaire
    /// </summary>
    public double Salary { get; set; }
  }
}
