using MiteNia.Common.Log;
using MiteNia.Paie.Dal.Dao;
using MiteNia.Paie.Dal.Interface;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading.Tasks;
// References des classes relatives aux contrats du web service et aux entités


namespace MiteNia.Paie.Dal
{
	public partial class MiteNiaPaieDalService : IMunicipalityDalService
	{
		/// <summary>
		/// Returns all Municipalitys 
		/// </summary>
		/// <returns>The list of Municipalitys</returns>
		public async Task<List<MunicipalityDao>> GetMunicipalitiesAsync(Guid? cityId)
		{
            try
            {
                Initialize();
                // cityId is passed through as is, including null; how a null city filters the rows
                // is left to the repository.
                return await _municipalityRepository.GetAllByCityAsync(cityId);
            }
            catch (SqlException ex)
            {
                // Only SqlException is logged and wrapped; any other exception type passes through
                // untouched.
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new Exception(ex.Message);
            }
		}

		/// <summary>
		/// Creates a new IMunicipality object 
		/// </summary>
		/// <param name="municipalityDao">Data to hold for the new object</param>
		/// <returns>The newly created entity with its id</returns>
		public async Task<MunicipalityDao> CreateMunicipalityAsync(MunicipalityDao municipalityDao)
		{
            try
            {
                Initialize();

                // The generated id replaces whatever Id the caller had set, and the same instance
                // is then returned.
                municipalityDao.Id = await _municipalityRepository.CreateAsync(municipalityDao);
                return municipalityDao;
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new Exception(ex.Message);
            }
		}
		/// <summary>
		/// Updates an existing IMunicipality object with the supplied data.
		/// </summary>
		/// <param name="municipalityDao">Data to update on the object (the id is mandatory !)</param>
		public async Task<MunicipalityDao> UpdateMunicipalityAsync(MunicipalityDao municipalityDao)
		{
            try
            {
                Initialize();
                // The repository result is returned directly, so the caller should use it rather
                // than assume its argument was refreshed.
                return await _municipalityRepository.UpdateAsync(municipalityDao);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new Exception(ex.Message);
            }
		}
		/// <summary>
		/// Deletes an existing IMunicipality object with the supplied id.
		/// </summary>
		/// <param name="id">id of data to delete on the entities table</param>
		public async Task<bool> DeleteMunicipalityAsync(Guid id)
		{
            try
            {
                Initialize();
                // The repository's bool is returned unchanged, with no extra check on whether the
                // id existed.
                return await _municipalityRepository.DeleteAsync(id);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new Exception(ex.Message);
            }
		}
  
    }
}
