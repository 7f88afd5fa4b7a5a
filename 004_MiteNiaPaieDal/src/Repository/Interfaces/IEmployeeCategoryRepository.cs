using MiteNia.Common.Pattern;
using MiteNia.Paie.Dal.Dao;

namespace MiteNia.Paie.Dal.Repository.Interfaces
{
    /// <summary>
    /// Repository for employee categories.
    /// </summary>
    internal interface IEmployeeCategoryRepository : IRepository<EmployeeCategoryDao>
    {
    }
}
