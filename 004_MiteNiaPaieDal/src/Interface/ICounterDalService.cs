/*
 * Declares the asynchronous data-access contract for CounterDao records. It offers create, update,
 * delete by Guid, and a read filtered by an ItemsEnumDao type, an exercice and a company.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MiteNia.Paie.Dal.Dao;
using MiteNia.Paie.Dal.Dao.Enum;

namespace MiteNia.Paie.Dal.Interface
{
    public interface ICounterDalService
    {
        /// <summary>
        /// All three filters are nullable and default to null, so any of them may be left out.
        /// </summary>
        Task<List<CounterDao>> GetCountersAsync(ItemsEnumDao? typeId = null, Guid? exerciceId = null, Guid? companyId = null);

        Task<CounterDao> CreateCounterAsync(CounterDao counterDao);

        Task<CounterDao> UpdateCounterAsync(CounterDao counterDao);

        Task<bool> DeleteCounterAsync(Guid id);
    }
}
