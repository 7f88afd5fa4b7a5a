using System;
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
    }
}
