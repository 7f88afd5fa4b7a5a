/*
 * Dapper repository for additional-hours rows. It sets the table and CRUD procedure names on the
 * base Repository and adds a list query that filters by bulletin, exercise and employee.
 */
using MiteNia.Paie.Dal.Dao;
using MiteNia.Paie.Dal.Repository.Interfaces;
using System;
using System.Collections.Generic;
using Dapper;
using System.Data;
using System.Threading.Tasks;
using MiteNia.Common.Pattern;
using System.Linq;

namespace MiteNia.Paie.Dal.Repository
{
    public class AdditionalHoursRepository : Repository<AdditionalHoursDao>, IAdditionalHoursRepository
    {
        public AdditionalHoursRepository(string connectionString) : base(connectionString)
        {
            TableName = "smp_additional_hours";
            CreateSoredProcedure = "ps_smp_additional_hours_i";
            UpdateSoredProcedure = "ps_smp_additional_hours_u";
            SelectSoredProcedure = "ps_smp_additional_hours_s";
            DeleteSoredProcedure = "ps_smp_additional_hours_d";
        }

        /// <summary>
        /// Dapper binds each anonymous-object property by name, so BulletinId, ExerciceId and
        /// EmployeeId must match the procedure's parameter names; renaming a property changes the
        /// parameter that is sent. Null filters are sent as nulls.
        /// </summary>
        public async Task<List<AdditionalHoursDao>> GetAllAsync(Guid? bulletinId = null , Guid? exerciceId = null ,Guid? employeeId = null)
        {
            using (var db = Connection)
            {
                var data = await db.QueryAsync<AdditionalHoursDao>(
                    SelectSoredProcedure,
                           new
                           {
                               BulletinId = bulletinId,
                               ExerciceId = exerciceId,
                               EmployeeId = employeeId

                           },
                    commandType: CommandType.StoredProcedure
                       );
                return data.ToList();
            }
        }
    }
}
