/*
 * Describes a loan granted to an employee: its kind, date, amount, monthly installment and rate,
 * plus two optional dates.
 */
using MiteNia.Paie.Dal.Dao.Enum;
using System;

namespace MiteNia.Paie.Dal.Dao
{
  public class EmployeeHomeLoanDao
  {
    /// <summary>
    /// GUID : UUID (clé primaire)
    /// </summary>
    public Guid Id { get; set; }

    /// <summary>
    /// ID Employé
    /// </summary>
    public Guid EmployeeId { get; set; }

    public HomeLoanEnumDao TypeId { get; set; }

    public DateTime Date { get; set; }

    public double Amount { get; set; }

    public double Monthly { get; set; }

    public double Rate { get; set; }

    /// <summary>
    /// Both dates are nullable, so a loan may be stored without them.
    /// </summary>
    public DateTime? AutorisationDate { get; set; }

    public DateTime? ResidenceDate { get; set; }
  }
}
