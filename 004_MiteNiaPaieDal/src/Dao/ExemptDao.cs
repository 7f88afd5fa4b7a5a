using System;

namespace MiteNia.Paie.Dal.Dao
{
  /// <summary>
  /// Exempt amount of an indemnity or bonus for one employee.
  /// </summary>
  public class ExemptDao
  {
    /// <summary>
    /// UUID : Clé étrangère
    /// </summary>
    public Guid EmployeeId { get; set; }

    /// <summary>
    /// UUID : Clé étrangère
    /// </summary>
    public Guid IndemnityBonusId { get; set; }

    /// <summary>
    /// Code EDI
    /// </summary>
    public string CodeEdi { get; set; }

    /// <summary>
    /// Montant
    /// </summary>
    public double Amount { get; set; }
  }
}
