/*
 * One asynchronous workflow step run on a disposable, default-constructible model, returning a
 * bool.
 */
using System;
using System.Threading.Tasks;

namespace MiteNia.Common.workflow
{
    public interface IActivity<T> where T : class, IDisposable, new()
    {
        Task<bool> ExecuteAsync(T model);
    }
}
