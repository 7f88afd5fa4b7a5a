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
	public partial class MiteNiaPaieDalService : ISettingBasisDalService
    {
		/// <summary>
		/// Returns all SettingBasiss 
		/// </summary>
		/// <returns>The list of SettingBasiss</returns>
		public async Task<List<SettingBasisDao>> GetSettingBasissAsync(Guid? profileId)
		{
            try
            {
                Initialize();
                // profileId may be null and is forwarded unchanged to GetAllByProfileAsync.
                return await _settingBasisRepository.GetAllByProfileAsync(profileId);
            }
            catch (SqlException ex)
            {
                // Logged here because the wrapping Exception below drops the SqlException details.
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new Exception(ex.Message);
            }
		}

		/// <summary>
		/// Creates a new ISettingBasis object 
		/// </summary>
		/// <param name="settingBasisDao">Data to hold for the new object</param>
		/// <returns>The newly created entity with its id</returns>
		public async Task<SettingBasisDao> CreateSettingBasisAsync(SettingBasisDao settingBasisDao)
		{
            try
            {
                Initialize();

                // The generated id overwrites the caller's Id before the same object is returned.
                settingBasisDao.Id = await _settingBasisRepository.CreateAsync(settingBasisDao);
                return settingBasisDao;
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new Exception(ex.Message);
            }
		}
		/// <summary>
		/// Updates an existing ISettingBasis object with the supplied data.
		/// </summary>
		/// <param name="settingBasisDao">Data to update on the object (the id is mandatory !)</param>
		public async Task<SettingBasisDao> UpdateSettingBasisAsync(SettingBasisDao settingBasisDao)
		{
            try
            {
                Initialize();
                // The result comes from the repository rather than from the argument.
                return await _settingBasisRepository.UpdateAsync(settingBasisDao);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new Exception(ex.Message);
            }
		}
		/// <summary>
		/// Deletes an existing ISettingBasis object with the supplied id.
		/// </summary>
		/// <param name="id">id of data to delete on the entities table</param>
		public async Task<bool> DeleteSettingBasisAsync(Guid id)
		{
            try
            {
                Initialize();
                // The repository's bool is returned without further checks.
                return await _settingBasisRepository.DeleteAsync(id);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new Exception(ex.Message);
            }
		}
  
    }
}
