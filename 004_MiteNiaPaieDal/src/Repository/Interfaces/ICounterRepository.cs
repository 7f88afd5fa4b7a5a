/*
 * Adds to the generic IRepository a CounterDao list query filtered by a nullable ItemsEnumDao
 * type, exercice and company, all passed explicitly.
 */
using MiteNia.Common.Pattern;
using MiteNia.Paie.Dal.Dao;
using MiteNia.Paie.Dal.Dao.Enum;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MiteNia.Paie.Dal.Repository.Interfaces
{
    internal interface ICounterRepository : IRepository<CounterDao>
    {
        Task<List<CounterDao>> GetAllAsync(ItemsEnumDao? typeId, Guid? exerciceId, Guid? companyId);
    }
}
