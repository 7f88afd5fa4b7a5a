using MiteNia.Common.Pattern;
using MiteNia.Paie.Dal.Dao;

namespace MiteNia.Paie.Dal.Repository.Interfaces
{
    /// <summary>
    /// Repository for departments, listed by company.
    /// </summary>
    internal interface IDepartementRepository : IRepository<DepartementDao>
    {
    }
}
