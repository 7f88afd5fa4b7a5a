/*
 * Loads income tax parameter rows tied to a payroll profile. The constructor names the table and
 * its insert, update, select and delete procedures. GetAllByProfileAsync calls the select
 * procedure with a profile id and returns the rows as a list.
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
    public class SettingIncomeTaxParamsRepository : Repository<SettingIncomeTaxParamsDao>,
        ISettingIncomeTaxParamsRepository
    {
        public SettingIncomeTaxParamsRepository(string connectionString) : base(connectionString)
        {
            // The names set here are the only link between this class and the database objects it
            // uses.
            TableName = "smp_setting_income_tax_params";
            CreateSoredProcedure = "ps_smp_setting_income_tax_params_i";
            UpdateSoredProcedure = "ps_smp_setting_income_tax_params_u";
            SelectSoredProcedure = "ps_smp_setting_income_tax_params_s";
            DeleteSoredProcedure = "ps_smp_setting_income_tax_params_d";
        }


        /// <summary>
        /// Calls the select procedure with a single profileId parameter. A null id is sent as a
        /// database null, and the rows come back as a List created inside the using block.
        /// </summary>
        public async Task<List<SettingIncomeTaxParamsDao>> GetAllByProfileAsync(Guid? profileId)
        {
            var result = new List<SettingIncomeTaxParamsDao>();
            using (var db = Connection)
            {
                result = (await db.QueryAsync<SettingIncomeTaxParamsDao>(
                    SelectSoredProcedure,
                    new {profileId},
                    commandType: System.Data.CommandType.StoredProcedure)).ToList();
            }

            return result;
        }
    }
}
