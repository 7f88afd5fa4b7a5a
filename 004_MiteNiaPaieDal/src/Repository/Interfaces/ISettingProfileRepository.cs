using MiteNia.Common.Pattern;
using MiteNia.Paie.Dal.Dao;

namespace MiteNia.Paie.Dal.Repository.Interfaces
{
    /// <summary>
    /// Repository for settings profiles, listed by company.
    /// </summary>
    internal interface ISettingProfileRepository : IRepository<SettingProfileDao>
    {
    }
}
