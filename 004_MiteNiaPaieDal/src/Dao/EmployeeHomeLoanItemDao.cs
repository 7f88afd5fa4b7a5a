/*
 * One line of a loan schedule, tied to its loan by HomeLoanId and placed by Order, with benefit,
 * principal and balance.
 */
using System;

namespace MiteNia.Paie.Dal.Dao
{
  public class EmployeeHomeLoanItemDao
  {
    public Guid Id { get; set; }

    public int Order { get; set; }

    public Guid HomeLoanId { get; set; }

    public DateTime Date { get; set; }

    public double Benefit { get; set; }

    public double Principal { get; set; }

    public double Balance { get; set; }
  }
}
