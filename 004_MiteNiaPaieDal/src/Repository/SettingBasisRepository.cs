/*
 * Loads setting basis rows for a payroll profile. The constructor records the table name and the
 * four stored procedure names in inherited properties. GetAllByProfileAsync runs the select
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
    public class SettingBasisRepository : Repository<SettingBasisDao>, ISettingBasisRepository
    {
        public SettingBasisRepository(string connectionString) : base(connectionString)
        {
            // TableName and the procedure names are assigned once per instance and read later by
            // the query methods.
            TableName = "smp_setting_basis";
            CreateSoredProcedure = "ps_smp_setting_basis_i";
            UpdateSoredProcedure = "ps_smp_setting_basis_u";
            SelectSoredProcedure = "ps_smp_setting_basis_s";
            DeleteSoredProcedure = "ps_smp_setting_basis_d";
        }

        /// <summary>
        /// Passes one parameter named profileId to the select procedure. The rows are copied into a
        /// List before the using block disposes the connection.
        /// </summary>
        public async Task<List<SettingBasisDao>> GetAllByProfileAsync(Guid? profileId)
        {
            var result = new List<SettingBasisDao>();
            using (var db = Connection)
            {
                result = (await db.QueryAsync<SettingBasisDao>(SelectSoredProcedure,
                    new {profileId},
                    commandType: System.Data.CommandType.StoredProcedure)).ToList();
            }

            return result;
        }
    }
}
