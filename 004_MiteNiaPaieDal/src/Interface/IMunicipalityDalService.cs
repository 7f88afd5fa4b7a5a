/*
 * Declares the asynchronous data-access contract for MunicipalityDao records. It offers a read by
 * city, create, update and delete by Guid.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MiteNia.Paie.Dal.Dao;

namespace MiteNia.Paie.Dal.Interface
{
    public interface IMunicipalityDalService
    {
        /// <summary>
        /// cityId has no default and must be passed, even as null.
        /// </summary>
        Task<List<MunicipalityDao>> GetMunicipalitiesAsync(Guid? cityId);

        Task<MunicipalityDao> CreateMunicipalityAsync(MunicipalityDao municipalityDao);

        Task<MunicipalityDao> UpdateMunicipalityAsync(MunicipalityDao municipalityDao);

        Task<bool> DeleteMunicipalityAsync(Guid id);
    }
}
