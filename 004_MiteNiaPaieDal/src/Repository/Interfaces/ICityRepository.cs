using MiteNia.Common.Pattern;
using MiteNia.Paie.Dal.Dao;

namespace MiteNia.Paie.Dal.Repository.Interfaces
{
    /// <summary>
    /// Repository for cities.
    /// </summary>
    internal interface ICityRepository : IRepository<CityDao>
    {
    }
}
