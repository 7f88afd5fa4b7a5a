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
	public partial class MiteNiaPaieDalService : ISettingIncomeTaxParamsDalService
    {
		/// <summary>
		/// Returns all SettingIncomeTaxParamss 
		/// </summary>
		/// <returns>The list of SettingIncomeTaxParamss</returns>
		public async Task<List<SettingIncomeTaxParamsDao>> GetSettingIncomeTaxParamsAsync(Guid? profileId)
		{
            // Unlike the other getters, this method's name has no pluralising s, although it still
            // returns a list.
            try
            {
                Initialize();
                // A null profileId is forwarded unchanged.
                return await _settingIncomeTaxParamsRepository.GetAllByProfileAsync(profileId);
            }
            catch (SqlException ex)
            {
                // Logging captures the full SqlException, which the rethrown Exception does not
                // keep.
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new Exception(ex.Message);
            }
		}

		/// <summary>
		/// Creates a new ISettingIncomeTaxParams object 
		/// </summary>
		/// <param name="settingIncomeTaxParamsDao">Data to hold for the new object</param>
		/// <returns>The newly created entity with its id</returns>
		public async Task<SettingIncomeTaxParamsDao> CreateSettingIncomeTaxParamsAsync(SettingIncomeTaxParamsDao settingIncomeTaxParamsDao)
		{
            try
            {
                Initialize();

                // The caller's object receives the new id and is returned as the created record.
                settingIncomeTaxParamsDao.Id = await _settingIncomeTaxParamsRepository.CreateAsync(settingIncomeTaxParamsDao);
                return settingIncomeTaxParamsDao;
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new Exception(ex.Message);
            }
		}
		/// <summary>
		/// Updates an existing ISettingIncomeTaxParams object with the supplied data.
		/// </summary>
		/// <param name="settingIncomeTaxParamsDao">Data to update on the object (the id is mandatory !)</param>
		public async Task<SettingIncomeTaxParamsDao> UpdateSetingIncomeTaxParamsAsync(SettingIncomeTaxParamsDao settingIncomeTaxParamsDao)
		{
            // The method name is spelled UpdateSetingIncomeTaxParamsAsync, so callers must use
            // that exact spelling.
            try
            {
                Initialize();
                // Returns the repository's object, not the argument.
                return await _settingIncomeTaxParamsRepository.UpdateAsync(settingIncomeTaxParamsDao);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new Exception(ex.Message);
            }
		}
		/// <summary>
		/// Deletes an existing ISettingIncomeTaxParams object with the supplied id.
		/// </summary>
		/// <param name="id">id of data to delete on the entities table</param>
		public async Task<bool> DeleteSettingIncomeTaxParamsAsync(Guid id)
		{
            try
            {
                Initialize();
                // The repository's bool is returned as is.
                return await _settingIncomeTaxParamsRepository.DeleteAsync(id);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new Exception(ex.Message);
            }
		}
    }
}
