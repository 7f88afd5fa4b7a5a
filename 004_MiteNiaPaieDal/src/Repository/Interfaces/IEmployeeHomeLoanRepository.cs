using MiteNia.Common.Pattern;
using MiteNia.Paie.Dal.Dao;

namespace MiteNia.Paie.Dal.Repository.Interfaces
{
    /// <summary>
    /// Repository for employee home loans, listed by employee.
    /// </summary>
    internal interface IEmployeeHomeLoanRepository : IRepository<EmployeeHomeLoanDao>
    {
    }
}
