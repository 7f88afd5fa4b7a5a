using MiteNia.Common.Pattern;
using MiteNia.Paie.Dal.Dao;

namespace MiteNia.Paie.Dal.Repository.Interfaces
{
    /// <summary>
    /// Repository for job functions, listed by company.
    /// </summary>
    internal interface IFunctionRepository : IRepository<FunctionDao>
    {
    }
}
