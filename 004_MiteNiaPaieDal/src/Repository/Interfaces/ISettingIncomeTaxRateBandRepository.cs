/*
 * Data-access contract for SettingIncomeTaxRateBandDao: generic repository operations plus a
 * profile lookup, disposable after use.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MiteNia.Paie.Dal.Dao;
using MiteNia.Common.Pattern;

namespace MiteNia.Paie.Dal.Repository.Interfaces
{
    internal interface ISettingIncomeTaxRateBandRepository : IRepository<SettingIncomeTaxRateBandDao>, IDisposable
    {
        /// <summary>
        /// The profile id is nullable but has no default, so callers must pass it, even as null.
        /// </summary>
        Task<List<SettingIncomeTaxRateBandDao>> GetAllByProfileAsync(Guid? profileId);
    }

}
