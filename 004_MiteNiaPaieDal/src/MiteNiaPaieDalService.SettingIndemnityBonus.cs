/*
 * Reads the indemnity and bonus settings of a profile and bulk-inserts new ones through the
 * repository, calling Initialize() first. A SqlException is logged, then rethrown as a plain
 * Exception that keeps only its message.
 */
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
	public partial class MiteNiaPaieDalService : ISettingIndemnityBonusDalService
    {
		/// <summary>
		/// Returns all SettingIndemnityBonuss 
		/// </summary>
		/// <returns>The list of SettingIndemnityBonuss</returns>
		public async Task<List<SettingIndemnityBonusDao>> GetSettingIndemnityBonussAsync(Guid? profileId)
		{
            try
            {
                Initialize();
                return await _settingIndemnityBonusRepository.GetAllByProfileAsync(profileId);
            }
            catch (SqlException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
                // Callers cannot catch SqlException here, only Exception.
                throw new Exception(ex.Message);
            }
		}

		public Task BulkInsert(IEnumerable<SettingIndemnityBonusDao> list)
		{
			try
			{
				Initialize();
                // The task is returned without being awaited. So only a SqlException thrown while
                // starting the insert is caught; one thrown later reaches the caller unlogged.
                return _settingIndemnityBonusRepository.DTBulkInsert(list);
			}
			catch (SqlException ex)
			{
				Logger.TraceLog(LProjectEnum.PAIE_DAL, ex);
				throw new Exception(ex.Message);
			}
		}
	}
}
