/*
 * Repository for holiday basis settings on the generic Repository base, with the table and
 * procedures named in the constructor and one extra read method that calls the select procedure.
 */
using Dapper;
using MiteNia.Common.Pattern;
using MiteNia.Paie.Dal.Dao;
using MiteNia.Paie.Dal.Repository.Interfaces;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace MiteNia.Paie.Dal.Repository
{
    /// <summary>
    /// Point d'accès aux données des SettingBasisHolidaysRepository.
    /// </summary>
    public class SettingBasisHolidaysRepository : Repository<SettingBasisHolidaysDao>, ISettingBasisHolidaysRepository
    {
        #region Constructor
        public SettingBasisHolidaysRepository(string connectionString)
        : base(connectionString)
        {
            TableName = "smp_setting_basis_holidays";
            CreateSoredProcedure = "ps_smp_setting_basis_holidays_i";
            UpdateSoredProcedure = "ps_smp_setting_basis_holidays_u";
            SelectSoredProcedure = "ps_smp_setting_basis_holidays_s";
            DeleteSoredProcedure = "ps_smp_setting_basis_holidays_d";
        }
        #endregion

        public async System.Threading.Tasks.Task<List<SettingBasisHolidaysDao>> GetAllByProfileAsync(Guid exerciceId)
        {
            using (IDbConnection db = Connection)
            {
                // The only parameter sent to the select procedure is ExerciceId, taken from a
                // non-nullable Guid, so this method never sends a null value. Rows map by column
                // name onto SettingBasisHolidaysDao and come back as a list, empty when none are
                // returned.
                var myReturnValues = await
                    db.QueryAsync<SettingBasisHolidaysDao>(SelectSoredProcedure,
                        new
                        {
                            ExerciceId = exerciceId,
                        },
                        commandType: CommandType.StoredProcedure
                    );
                return myReturnValues.ToList();
            }
        }
    }
}
