/*
 * Adds to the generic IRepository for DatabaseVersionDao one parameterless query that returns a
 * single record.
 */
using MiteNia.Common.Pattern;
using MiteNia.Paie.Dal.Dao;
using System.Threading.Tasks;

namespace MiteNia.Paie.Dal.Repository.Interfaces
{
    internal interface IDatabaseVersionRepository : IRepository<DatabaseVersionDao>
    {
        Task<DatabaseVersionDao> GetCurrentVersion();
    }
}
