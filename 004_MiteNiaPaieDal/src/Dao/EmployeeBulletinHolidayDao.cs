using MiteNia.Paie.Dal.Dao.Enum;
using System;

namespace MiteNia.Paie.Dal.Dao
{
  /// <summary>
  /// Holiday period attached to one payslip; HolidayId links it to the employee holiday it comes
  /// from, when there is one.
  /// </summary>
  public class EmployeeBulletinHolidayDao
  {
    /// <summary>
    /// GUID : UUID (clé primaire)
    /// </summary>
    public Guid Id { get; set; }

    /// <summary>
    /// UUID : (clé étrangère)
    /// </summary>
    public Guid BulletinId { get; set; }

    /// <summary>
    /// Date de début des congés
    /// </summary>
    public DateTime Start { get; set; }

    /// <summary>
    /// Date de fin des congés
    /// </summary>
    public DateTime End { get; set; }

    /// <summary>
    /// UUID : (clé étrangère)
    /// </summary>
    public Nullable<HolidayTypeEnumDao> TypeId { get; set; }

    /// <summary>
    /// UUID : (clé étrangère)
    /// </summary>
    public Nullable<Guid> HolidayId { get; set; }
    
    /// <summary>
    /// UUID : (clé étrangère)
    /// </summary>
    public Nullable<HolidayRaisonEnumDao> RaisonId { get; set; }
  }
}
