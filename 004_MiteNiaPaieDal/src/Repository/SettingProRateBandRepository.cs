/*
 * Loads pro-rate bands for a payroll profile. The constructor sets the table and stored procedure
 * names. GetAllByProfileAsync runs the select procedure, and it is the only method here whose
 * profile id is optional.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dapper;
using MiteNia.Paie.Dal.Dao;
using MiteNia.Paie.Dal.Repository.Interfaces;

namespace MiteNia.Paie.Dal.Repository
{
    public class SettingProRateBandRepository : Repository<SettingProRateBandDao>, ISettingProRateBandRepository
    {
        public SettingProRateBandRepository(string connectionString) : base(connectionString)
        {
            // TableName and the four procedure names are inherited properties, and these lines
            // give them their values for this entity.
            TableName = "smp_setting_pro_rate_band";
            CreateSoredProcedure = "ps_smp_setting_pro_rate_band_i";
            UpdateSoredProcedure = "ps_smp_setting_pro_rate_band_u";
            SelectSoredProcedure = "ps_smp_setting_pro_rate_band_s";
            DeleteSoredProcedure = "ps_smp_setting_pro_rate_band_d";
        }
        
        
        /// <summary>
        /// Called with no argument, profileId defaults to null, and the procedure receives a
        /// database null as its filter. Rows are copied into a List inside the using block.
        /// </summary>
        public async Task<List<SettingProRateBandDao>> GetAllByProfileAsync(Guid? profileId = null)
        {
            var result = new List<SettingProRateBandDao>();
            using (var db = Connection)
            {
                result = (await db.QueryAsync<SettingProRateBandDao>(SelectSoredProcedure,
                    new {profileId},
                    commandType: System.Data.CommandType.StoredProcedure)).ToList();
            }

            return result;
        }
    }
}
