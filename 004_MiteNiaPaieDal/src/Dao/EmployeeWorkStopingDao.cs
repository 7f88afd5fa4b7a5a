/*
 * Records a work stoppage of an employee with optional start, declaration, end and expected dates,
 * a situation, the prior situation and an observation.
 */
using MiteNia.Paie.Dal.Dao.Enum;
using System;

namespace MiteNia.Paie.Dal.Dao
{
  public class EmployeeWorkStopingDao
  {
    public Guid Id { get; set; }

    public Guid EmployeeId { get; set; }

    public Nullable<DateTime> StartDate { get; set; }

    public Nullable<DateTime> DeclarationDate { get; set; }

    public Nullable<DateTime> EndDate { get; set; }

    public Nullable<DateTime> ExpectedDate { get; set; }

    public int SituationId { get; set; }

    public Nullable<EmployeeSituationEnumDao> OldSituationId { get; set; }

    public string Observation { get; set; }

    public EmployeeDao Employee { get; set; }

    /// <summary>
    /// Nullable, so a stoppage need not be tied to a bulletin.
    /// </summary>
    public Nullable<Guid> BulletinId { get; set; }
  }
}
