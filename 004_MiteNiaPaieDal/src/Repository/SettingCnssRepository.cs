/*
 * Loads CNSS setting rows for a payroll profile. The constructor sets the table and stored
 * procedure names. GetAllByProfileAsync runs the select procedure with a profile id on its own
 * connection.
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
    public class SettingCnssRepository : Repository<SettingCnssDao>, ISettingCnssRepository
    {
        public SettingCnssRepository(string connectionString) : base(connectionString)
        {
            // Every name assigned here is kept in an inherited property, and the query methods
            // read it from there.
            TableName = "smp_setting_cnss";
            CreateSoredProcedure = "ps_smp_setting_cnss_i";
            UpdateSoredProcedure = "ps_smp_setting_cnss_u";
            SelectSoredProcedure = "ps_smp_setting_cnss_s";
            DeleteSoredProcedure = "ps_smp_setting_cnss_d";
        }

        /// <summary>
        /// Sends profileId as the only parameter. Dapper maps each returned row onto a
        /// SettingCnssDao by column name.
        /// </summary>
        public async Task<List<SettingCnssDao>> GetAllByProfileAsync(Guid? profileId)
        {
            var result = new List<SettingCnssDao>();
            using (var db = Connection)
            {
                result = (await db.QueryAsync<SettingCnssDao>(SelectSoredProcedure,
                    new {profileId},
                    commandType: System.Data.CommandType.StoredProcedure)).ToList();
            }

            return result;
        }
    }
}
