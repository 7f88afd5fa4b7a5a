/*
 * Two bulletin models, EmployeeOnly as 0 and EmployeeEmployer as 1, with no data contract
 * attributes.
 */
namespace MiteNia.Paie.Service.Data.Enum
{
    public enum BulletinModelEnum
    {
        EmployeeOnly,
        EmployeeEmployer
    }
}
