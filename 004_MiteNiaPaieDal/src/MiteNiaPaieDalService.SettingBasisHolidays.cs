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
    public partial class MiteNiaPaieDalService : ISettingBasisHolidaysDalService
    {
        /// <summary>
		/// Returns all SettingBasisHolidayss 
		/// </summary>
		/// <returns>The list of SettingBasisHolidayss</returns>
		public async Task<List<SettingBasisHolidaysDao>> GetSettingBasisHolidayssAsync(Guid exerciceId)
		{
            try
            {
                Initialize();
                // exerciceId is passed where the repository method name says profile; the value is
                // forwarded unchanged, and unlike the other getters it cannot be null.
                return await _settingBasisHolidaysRepository.GetAllByProfileAsync(exerciceId);
            }
            catch (SqlException ex)
            {
                // The SqlException detail survives only in this log entry, since the rethrow keeps
                // just the message.
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new Exception(ex.Message);
            }
		}

		/// <summary>
		/// Creates a new ISettingBasisHolidays object 
		/// </summary>
		/// <param name="settingBasisHolidaysDao">Data to hold for the new object</param>
		/// <returns>The newly created entity with its id</returns>
		public async Task<SettingBasisHolidaysDao> CreateSettingBasisHolidaysAsync(SettingBasisHolidaysDao settingBasisHolidaysDao)
		{
            try
            {
                Initialize();

                // The repository's id is written back onto the argument, which is returned as the
                // created entity.
                settingBasisHolidaysDao.Id = await _settingBasisHolidaysRepository.CreateAsync(settingBasisHolidaysDao);
                return settingBasisHolidaysDao;
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new Exception(ex.Message);
            }
		}
		/// <summary>
		/// Updates an existing ISettingBasisHolidays object with the supplied data.
		/// </summary>
		/// <param name="settingBasisHolidaysDao">Data to update on the object (the id is mandatory !)</param>
		public async Task<SettingBasisHolidaysDao> UpdateSettingBasisHolidaysAsync(SettingBasisHolidaysDao settingBasisHolidaysDao)
		{
            try
            {
                Initialize();
                // Callers receive the repository's returned object, not the instance they passed
                // in.
                return await _settingBasisHolidaysRepository.UpdateAsync(settingBasisHolidaysDao);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new Exception(ex.Message);
            }
		}
		/// <summary>
		/// Deletes an existing ISettingBasisHolidays object with the supplied id.
		/// </summary>
		/// <param name="id">id of data to delete on the entities table</param>
		public async Task<bool> DeleteSettingBasisHolidaysAsync(Guid id)
		{
            try
            {
                Initialize();
                // The repository's bool is returned unchanged.
                return await _settingBasisHolidaysRepository.DeleteAsync(id);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                throw new Exception(ex.Message);
            }
        }
    }
}
