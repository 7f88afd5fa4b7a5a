/*
 * Data-access contract for SettingOptionsDao with generic repository operations and a
 * profile-filtered list, disposable after use.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MiteNia.Paie.Dal.Dao;
using MiteNia.Common.Pattern;

namespace MiteNia.Paie.Dal.Repository.Interfaces
{
    internal interface ISettingOptionsRepository : IRepository<SettingOptionsDao>, IDisposable
    {
        Task<List<SettingOptionsDao>> GetAllByProfileAsync(Guid? profileId);
    }

}
