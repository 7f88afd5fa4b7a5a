/*
 * Data-access contract for SettingProRateBandDao: generic repository operations plus a profile
 * lookup, disposable after use.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MiteNia.Paie.Dal.Dao;
using MiteNia.Common.Pattern;

namespace MiteNia.Paie.Dal.Repository.Interfaces
{
    internal interface ISettingProRateBandRepository : IRepository<SettingProRateBandDao>, IDisposable
    {
        /// <summary>
        /// Unlike the other GetAllByProfileAsync signatures here, the profile id may be omitted and
        /// then defaults to null.
        /// </summary>
        Task<List<SettingProRateBandDao>> GetAllByProfileAsync(Guid? profileId = null);
    }

}
