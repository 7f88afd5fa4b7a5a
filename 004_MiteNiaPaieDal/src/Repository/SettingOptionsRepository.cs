/*
 * Loads payroll option settings for a profile through stored procedures. The constructor names the
 * table and the four procedures in inherited properties. GetAllByProfileAsync runs the select
 * procedure with a profile id.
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
    public class SettingOptionsRepository : Repository<SettingOptionsDao>, ISettingOptionsRepository
    {
        public SettingOptionsRepository(string connectionString) : base(connectionString)
        {
            // These names are fixed per class, and each new instance sets them again.
            TableName = "smp_setting_options";
            CreateSoredProcedure = "ps_smp_setting_options_i";
            UpdateSoredProcedure = "ps_smp_setting_options_u";
            SelectSoredProcedure = "ps_smp_setting_options_s";
            DeleteSoredProcedure = "ps_smp_setting_options_d";
        }


        /// <summary>
        /// Runs the select procedure with a profileId parameter and maps each row to a
        /// SettingOptionsDao by matching column names.
        /// </summary>
        public async Task<List<SettingOptionsDao>> GetAllByProfileAsync(Guid? profileId)
        {
            var result = new List<SettingOptionsDao>();
            using (var db = Connection)
            {
                result = (await db.QueryAsync<SettingOptionsDao>(SelectSoredProcedure,
                    new {profileId},
                    commandType: System.Data.CommandType.StoredProcedure)).ToList();
            }

            return result;
        }
    }
}
