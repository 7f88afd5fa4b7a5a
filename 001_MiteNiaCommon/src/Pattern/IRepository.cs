/*
 * Declares a disposable, asynchronous repository contract for class-typed models keyed by Guid,
 * covering single and list reads, create, update, delete, and a bulk insert of many models.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace MiteNia.Common.Pattern
{
    public interface IRepository<TModel> : IDisposable where TModel : class
    {
        Task<List<TModel>> GetAllAsync(Guid? Id = null);
        Task<TModel> GetAsync(Guid Id);
        Task<Guid> CreateAsync(TModel model);
        Task<TModel> UpdateAsync(TModel model);
        Task<bool> DeleteAsync(Guid Id);

        Task DTBulkInsert(IEnumerable<TModel> list);

    }
}
