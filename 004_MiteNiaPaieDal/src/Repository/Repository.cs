using System;
using System.Threading.Tasks;
using MiteNia.Common.Pattern;

namespace MiteNia.Paie.Dal.Repository
{
    /// <summary>
    /// Repository of a payroll table: Guid ids (the shape IRepository declares).
    /// </summary>
    public abstract class Repository<TModel> : Repository<TModel, Guid>, IRepository<TModel> where TModel : class
    {
        protected Repository(string connectionString) : base(connectionString)
        {
        }

        // With Guid keys the base holds DeleteAsync(TKey) and DeleteAsync(Guid) alike; the
        // interface takes the Guid one.
        Task<bool> IRepository<TModel>.DeleteAsync(Guid Id)
        {
            return DeleteAsync(Id);
        }
    }
}
