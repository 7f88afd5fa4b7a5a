using MiteNia.Common.Pattern;
using MiteNia.Paie.Dal.Dao;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MiteNia.Paie.Dal.Repository.Interfaces
{
    /// <summary>
    /// Repository for municipalities, filtered by city.
    /// </summary>
    internal interface IMunicipalityRepository : IRepository<MunicipalityDao>
    {
        Task<List<MunicipalityDao>> GetAllByCityAsync(Guid? cityId);
    }
}
