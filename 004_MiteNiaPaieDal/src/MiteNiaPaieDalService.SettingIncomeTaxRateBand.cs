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
	public partial class MiteNiaPaieDalService : ISettingIncomeTaxRateBandDalService
    {
		/// <summary>
		/// Returns all SettingIncomeTaxRateBands 
		/// </summary>
		/// <returns>The list of SettingIncomeTaxRateBands</returns>
		public async Task<List<SettingIncomeTaxRateBandDao>> GetSettingIncomeTaxRateBandsAsync(Guid? profileId)
		{
            try
            {
                Initialize();
                // profileId may be null and is passed through unchanged.
                return await _settingIncomeTaxRateBandRepository.GetAllByProfileAsync(profileId);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new Exception(ex.Message);
            }
		}

		/// <summary>
		/// Overloads BulkInsert by element type and, like the others, returns the task without
		/// awaiting it.
		/// </summary>
		public Task BulkInsert(IEnumerable<SettingIncomeTaxRateBandDao> list)
		{
			// The catch covers only exceptions raised before DTBulkInsert hands back its task; a
			// failure during the insert itself skips this logging and wrapping.
			try
			{
				Initialize();
                return _settingIncomeTaxRateBandRepository.DTBulkInsert(list);
			}
			catch (SqlException ex)
			{
				// Logged before wrapping because the rethrown Exception keeps only the message.
				Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
				throw new Exception(ex.Message);
			}
		}

		/// <summary>
		/// Creates a new ISettingIncomeTaxRateBand object 
		/// </summary>
		/// <param name="settingIncomeTaxRateBandDao">Data to hold for the new object</param>
		/// <returns>The newly created entity with its id</returns>
		public async Task<SettingIncomeTaxRateBandDao> CreateSettingIncomeTaxRateBandAsync(SettingIncomeTaxRateBandDao settingIncomeTaxRateBandDao)
		{
            try
            {
                Initialize();

                // The generated id overwrites Id on the caller's instance.
                settingIncomeTaxRateBandDao.Id = await _settingIncomeTaxRateBandRepository.CreateAsync(settingIncomeTaxRateBandDao);
                return settingIncomeTaxRateBandDao;
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new Exception(ex.Message);
            }
		}
		/// <summary>
		/// Updates an existing ISettingIncomeTaxRateBand object with the supplied data.
		/// </summary>
		/// <param name="settingIncomeTaxRateBandDao">Data to update on the object (the id is mandatory !)</param>
		public async Task<SettingIncomeTaxRateBandDao> UpdateSettingIncomeTaxRateBandAsync(SettingIncomeTaxRateBandDao settingIncomeTaxRateBandDao)
		{
            try
            {
                Initialize();
                // The returned object comes from the repository.
                return await _settingIncomeTaxRateBandRepository.UpdateAsync(settingIncomeTaxRateBandDao);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new Exception(ex.Message);
            }
		}
		/// <summary>
		/// Deletes an existing ISettingIncomeTaxRateBand object with the supplied id.
		/// </summary>
		/// <param name="id">id of data to delete on the entities table</param>
		public async Task<bool> DeleteSettingIncomeTaxRateBandAsync(Guid id)
		{
            try
            {
                Initialize();
                // The repository's bool is returned unchanged.
                return await _settingIncomeTaxRateBandRepository.DeleteAsync(id);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new Exception(ex.Message);
            }
		}
    }
}
