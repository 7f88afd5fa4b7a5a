/*
 * Data-access contract for SettingIndemnityBonusDao: generic repository operations, one
 * profile-filtered list query, and disposal.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MiteNia.Paie.Dal.Dao;
using MiteNia.Common.Pattern;

namespace MiteNia.Paie.Dal.Repository.Interfaces
{
    internal interface ISettingIndemnityBonusRepository : IRepository<SettingIndemnityBonusDao>, IDisposable
    {
        /// <summary>
        /// The profile id is nullable with no default value.
        /// </summary>
        Task<List<SettingIndemnityBonusDao>> GetAllByProfileAsync(Guid? profileId);
    }

}
