/*
 * Declares the asynchronous data-access contract for FunctionDao records. It offers a read by
 * company, single-record create, update and delete, and a BulkInsert for sequences.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MiteNia.Paie.Dal.Dao;

namespace MiteNia.Paie.Dal.Interface
{
    public interface IFunctionDalService
    {
        /// <summary>
        /// companyId has no default and must be passed, even as null.
        /// </summary>
        Task<List<FunctionDao>> GetFunctionsAsync(Guid? companyId);

        Task<FunctionDao> CreateFunctionAsync(FunctionDao functionDao);

        Task<FunctionDao> UpdateFunctionAsync(FunctionDao functionDao);

        Task<bool> DeleteFunctionAsync(Guid id);

        Task BulkInsert(IEnumerable<FunctionDao> list);
    }
}
