/*
 * Reads and writes payroll setting profiles, each tied to a company. The constructor sets the
 * table and procedure names. Map projects a profile into an anonymous object. GetAllAsync
 * overrides the inherited lookup so that the select procedure receives a company id.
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
    public class SettingProfileRepository : Repository<SettingProfileDao>, ISettingProfileRepository
    {
        public SettingProfileRepository(string connectionString) : base(connectionString)
        {
            // All five names are assigned before any query method can run on the instance.
            TableName = "smp_setting_profile";
            CreateSoredProcedure = "ps_smp_setting_profile_i";
            UpdateSoredProcedure = "ps_smp_setting_profile_u";
            SelectSoredProcedure = "ps_smp_setting_profile_s";
            DeleteSoredProcedure = "ps_smp_setting_profile_d";
        }

        /// <summary>
        /// Projects Id, Date, CompanyId, IsDefault, Designation and Description into an anonymous
        /// object. Any other SettingProfileDao property is left out of it.
        /// </summary>
        public override object Map(SettingProfileDao item)
        {
            return new
            {
                Id = item.Id, 
                Date = item.Date,
                CompanyId = item.CompanyId,
                IsDefault = item.IsDefault,
                Designation = item.Designation,
                Description = item.Description               
            };
        }

        /// <summary>
        /// Overrides the inherited GetAllAsync and passes companyId as the only parameter. In C#,
        /// the default value for an optional parameter comes from the declaration the caller binds
        /// to. So a call through the base type uses the base default.
        /// </summary>
        public override async Task<List<SettingProfileDao>> GetAllAsync(Guid? companyId = null)
        {
            var result = new List<SettingProfileDao>();
            using (var db = Connection)
            {
                result = (await db.QueryAsync<SettingProfileDao>(SelectSoredProcedure,
                    new {companyId},
                    commandType: System.Data.CommandType.StoredProcedure)).ToList();
            }

            return result;
        }
    }
}
