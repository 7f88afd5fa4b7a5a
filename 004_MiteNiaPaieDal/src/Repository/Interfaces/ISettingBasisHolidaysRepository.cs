/*
 * Adds to the generic IRepository a SettingBasisHolidaysDao list query that takes a required,
 * non-nullable exerciceId.
 */
using MiteNia.Common.Pattern;
using MiteNia.Paie.Dal.Dao;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MiteNia.Paie.Dal.Repository.Interfaces
{
    internal interface ISettingBasisHolidaysRepository : IRepository<SettingBasisHolidaysDao>
    {
        Task<List<SettingBasisHolidaysDao>> GetAllByProfileAsync(Guid exerciceId);
    }
}
