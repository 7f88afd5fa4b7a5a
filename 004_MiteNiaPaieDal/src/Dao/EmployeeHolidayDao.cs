/*
 * Describes one leave period of an employee within an exercice, from StartDate to EndDate, with an
 * optional reason, an optional type and a free-text observation.
 */
using MiteNia.Paie.Dal.Dao.Enum;
using System;

namespace MiteNia.Paie.Dal.Dao
{
  public class EmployeeHolidayDao
  {
    /// <summary>
    /// GUID : UUID (clé primaire)
    /// </summary>
    public Guid Id { get; set; }
    
    /// <summary>
    /// Employé
    /// </summary>
    public Guid EmployeeId { get; set; }

    public DateTime StartDate { get; set; }

    public DateTime EndDate { get; set; }

    public Nullable<HolidayRaisonEnumDao> RaisonId { get; set; }

    public Nullable<HolidayTypeEnumDao> TypeId { get; set; }

    public Guid ExerciceId { get; set; }

    public string Observation { get; set; }

    /// <summary>
    /// Employee row carried alongside EmployeeId.
    /// </summary>
    public EmployeeDao Employee { get; set; }
  }
}
