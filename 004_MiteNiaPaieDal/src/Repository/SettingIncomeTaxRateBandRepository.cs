/*
 * Loads income tax rate bands for a payroll profile through stored procedures. The constructor
 * records the table name and the four procedure names. GetAllByProfileAsync runs the select
 * procedure filtered by profile and returns every row it yields.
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
    public class SettingIncomeTaxRateBandRepository : Repository<SettingIncomeTaxRateBandDao>,
        ISettingIncomeTaxRateBandRepository
    {
        public SettingIncomeTaxRateBandRepository(string connectionString) : base(connectionString)

        {
            // These assignments fill inherited properties, so each instance carries its own copy
            // of the names.
            TableName = "smp_setting_income_tax_rate_band";
            CreateSoredProcedure = "ps_smp_setting_income_tax_rate_band_i";
            UpdateSoredProcedure = "ps_smp_setting_income_tax_rate_band_u";
            SelectSoredProcedure = "ps_smp_setting_income_tax_rate_band_s";
            DeleteSoredProcedure = "ps_smp_setting_income_tax_rate_band_d";
        }


        /// <summary>
        /// Runs the select procedure with profileId. The rows are returned in the order the
        /// procedure produces them, because nothing here sorts them.
        /// </summary>
        public async Task<List<SettingIncomeTaxRateBandDao>> GetAllByProfileAsync(Guid? profileId)
        {
            var result = new List<SettingIncomeTaxRateBandDao>();
            using (var db = Connection)
            {
                result = (await db.QueryAsync<SettingIncomeTaxRateBandDao>(
                    SelectSoredProcedure,
                    new {profileId},
                    commandType: System.Data.CommandType.StoredProcedure)).ToList();
            }

            return result;
        }
    }
}
