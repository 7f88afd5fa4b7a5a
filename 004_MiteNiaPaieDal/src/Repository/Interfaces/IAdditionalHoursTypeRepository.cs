using MiteNia.Common.Pattern;
using MiteNia.Paie.Dal.Dao;

namespace MiteNia.Paie.Dal.Repository.Interfaces
{
    /// <summary>
    /// Repository for additional hours types.
    /// </summary>
    internal interface IAdditionalHoursTypeRepository : IRepository<AdditionalHoursTypeDao>
    {
    }
}
