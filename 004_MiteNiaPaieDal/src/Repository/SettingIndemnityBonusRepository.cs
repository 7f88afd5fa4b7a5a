/*
 * Loads indemnity and bonus definitions for a payroll profile. The constructor sets the table name
 * and the insert, update, select and delete procedure names. GetAllByProfileAsync runs the select
 * procedure with a profile id and returns the rows it maps.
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
    public class SettingIndemnityBonusRepository : Repository<SettingIndemnityBonusDao>,
        ISettingIndemnityBonusRepository
    {
        public SettingIndemnityBonusRepository(string connectionString) : base(connectionString)
        {
            // The constructor assigns every name the class uses, so an instance needs only a
            // connection string to work.
            TableName = "smp_setting_indemnity_bonus";
            CreateSoredProcedure = "ps_smp_setting_indemnity_bonus_i";
            UpdateSoredProcedure = "ps_smp_setting_indemnity_bonus_u";
            SelectSoredProcedure = "ps_smp_setting_indemnity_bonus_s";
            DeleteSoredProcedure = "ps_smp_setting_indemnity_bonus_d";
        }


        /// <summary>
        /// Calls the select procedure with profileId as its only argument and returns a List. The
        /// connection is disposed when the using block ends, even if the query throws.
        /// </summary>
        public async Task<List<SettingIndemnityBonusDao>> GetAllByProfileAsync(Guid? profileId)
        {
            var result = new List<SettingIndemnityBonusDao>();
            using (var db = Connection)
            {
                result = (await db.QueryAsync<SettingIndemnityBonusDao>(
                    SelectSoredProcedure,
                    new {profileId},
                    commandType: System.Data.CommandType.StoredProcedure)).ToList();
            }

            return result;
        }
    }
}
