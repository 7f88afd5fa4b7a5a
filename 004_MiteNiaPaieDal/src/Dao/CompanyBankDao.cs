using System;

namespace MiteNia.Paie.Dal.Dao
{
  /// <summary>
  /// Bank account held by a company.
  /// </summary>
  public class CompanyBankDao
  {
    /// <summary>
    /// GUID : UUID (clé primaire)
    /// </summary>
    public Guid Id { get; set; }

    /// <summary>
    /// GUID : UUID (clé étrangère)
    /// </summary>
    public Guid CompanyId { get; set; }

    /// <summary>
    /// GUID : UUID (clé étrangère)
    /// </summary>
    public Guid BankId { get; set; }

    /// <summary>
    /// Numéro de compte bancaire
    /// </summary>
    public string AccountNumber { get; set; }

    /// <summary>
    /// Numéro de l'agence
    /// </summary>
    public string Agency { get; set; }
  }
}
