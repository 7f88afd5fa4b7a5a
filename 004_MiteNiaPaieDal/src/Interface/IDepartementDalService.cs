/*
 * Declares the asynchronous data-access contract for DepartementDao records. It offers a read by
 * company, single-record create, update and delete, and a BulkInsert for sequences.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MiteNia.Paie.Dal.Dao;

namespace MiteNia.Paie.Dal.Interface
{
    public interface IDepartementDalService
    {
        /// <summary>
        /// companyId has no default and must be passed, even as null.
        /// </summary>
        Task<List<DepartementDao>> GetDepartementsAsync(Guid? companyId);

        Task<DepartementDao> CreateDepartementAsync(DepartementDao departementDao);

        Task<DepartementDao> UpdateDepartementAsync(DepartementDao departementDao);

        Task<bool> DeleteDepartementAsync(Guid id);

        Task BulkInsert(IEnumerable<DepartementDao> list);
    }
}
