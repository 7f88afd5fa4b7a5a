/*
 * Pairs a tag id with an employee id; both constructors leave the object fully settable.
 */
using System;

namespace MiteNia.Paie.Dal.Dao
{
  public class EmployeeSelTag
  {
    public EmployeeSelTag() { }

    public EmployeeSelTag(Guid tagId, Guid employeeId)
    {
      TagId = tagId;
      EmployeeId = employeeId;
    }

    public Guid TagId { get; set; }
    public Guid EmployeeId { get; set; }
  }
}
