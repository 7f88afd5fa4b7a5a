using System;

namespace MiteNia.Paie.Dal.Dao
{
  /// <summary>
  /// Bank referenced by payslip payments and company accounts.
  /// </summary>
  public class BankDao
  {
    /// <summary>
    /// GUID : UUID (clé primaire)
    /// </summary>
    public Guid Id { get; set; }

    /// <summary>
    /// Alias (code court) du banque
    /// </summary>
    public string Alias { get; set; }

    /// <summary>
    /// Le nom de la banque
    /// </summary>
    public string Name { get; set; }
  }
}
