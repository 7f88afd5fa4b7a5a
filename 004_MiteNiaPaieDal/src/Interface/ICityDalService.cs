/*
 * Declares the asynchronous data-access contract for CityDao records: a list read with no filter,
 * create, update and delete by Guid id.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MiteNia.Paie.Dal.Dao;

namespace MiteNia.Paie.Dal.Interface
{
    public interface ICityDalService
    {
        Task<List<CityDao>> GetCitysAsync();

        Task<CityDao> CreateCityAsync(CityDao cityDao);

        Task<CityDao> UpdateCityAsync(CityDao cityDao);

        Task<bool> DeleteCityAsync(Guid id);
    }
}
