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
	public partial class MiteNiaPaieDalService : ISettingCnssDalService
    {
		/// <summary>
		/// Returns all SettingCnsss 
		/// </summary>
		/// <returns>The list of SettingCnsss</returns>
		public async Task<List<SettingCnssDao>> GetSettingCnsssAsync(Guid? profileId)
		{
            try
            {
                Initialize();
                // profileId may be null; it is forwarded as is to the repository.
                return await _settingCnssRepository.GetAllByProfileAsync(profileId);
            }
            catch (SqlException ex)
            {
                // Logged before rethrowing because the wrapping Exception keeps only the message
                // text.
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new Exception(ex.Message);
            }
		}

		/// <summary>
		/// Creates a new ISettingCnss object 
		/// </summary>
		/// <param name="settingCnssDao">Data to hold for the new object</param>
		/// <returns>The newly created entity with its id</returns>
		public async Task<SettingCnssDao> CreateSettingCnssAsync(SettingCnssDao settingCnssDao)
		{
            try
            {
                Initialize();

                // The generated id is assigned to the caller's instance before it is returned.
                settingCnssDao.Id = await _settingCnssRepository.CreateAsync(settingCnssDao);
                return settingCnssDao;
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new Exception(ex.Message);
            }
		}
		/// <summary>
		/// Updates an existing ISettingCnss object with the supplied data.
		/// </summary>
		/// <param name="settingCnssDao">Data to update on the object (the id is mandatory !)</param>
		public async Task<SettingCnssDao> UpdateSettingCnssAsync(SettingCnssDao settingCnssDao)
		{
            try
            {
                Initialize();
                // The updated object returned is the repository's, not the argument.
                return await _settingCnssRepository.UpdateAsync(settingCnssDao);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new Exception(ex.Message);
            }
		}
		/// <summary>
		/// Deletes an existing ISettingCnss object with the supplied id.
		/// </summary>
		/// <param name="id">id of data to delete on the entities table</param>
		public async Task<bool> DeleteSettingCnssAsync(Guid id)
		{
            try
            {
                Initialize();
                // Returns the repository's delete result unchanged.
                return await _settingCnssRepository.DeleteAsync(id);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new Exception(ex.Message);
            }
		}
    }
}
