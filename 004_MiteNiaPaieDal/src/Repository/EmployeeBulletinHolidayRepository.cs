/*
 * Reads holiday entries attached to employee bulletins through the stored procedures named in the
 * constructor. A single query method filters them by employee, bulletin and exercise.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Dapper;
using MiteNia.Common.Pattern;
using MiteNia.Paie.Dal.Dao;
using MiteNia.Paie.Dal.Repository.Interfaces;

namespace MiteNia.Paie.Dal.Repository
{
    public class EmployeeBulletinHolidayRepository : Repository<EmployeeBulletinHolidayDao>, IEmployeeBulletinHolidayRepository
    {
        #region Constructor

        public EmployeeBulletinHolidayRepository(string connectionString)
            : base(connectionString)
        {
            TableName = "smp_employee_bulletin_holiday";
            CreateSoredProcedure = "ps_smp_employee_bulletin_holiday_i";
            UpdateSoredProcedure = "ps_smp_employee_bulletin_holiday_u";
            SelectSoredProcedure = "ps_smp_employee_bulletin_holiday_s";
            DeleteSoredProcedure = "ps_smp_employee_bulletin_holiday_d";
        }
        #endregion

        #region Public method

        /// <summary>
        /// Obtenir la liste des congés des bulletins
        /// </summary>
        public async Task<List<EmployeeBulletinHolidayDao>> GetAllAsync(Guid? employeeId = null, Guid? bulletinId = null, Guid? exerciceId = null)
        {
            // The connection is disposed when the using block ends, which comes after the awaited
            // query and ToList have fully read the results.
            using (var db = Connection)
            {
                // All three filters default to null, so a call with no arguments sends three
                // database nulls. Whether that means no filtering is decided by the procedure.
                return (await db.QueryAsync<EmployeeBulletinHolidayDao>(SelectSoredProcedure,
                    new { employeeId, bulletinId, exerciceId },
                    commandType: CommandType.StoredProcedure)).ToList();
            }
        }

        #endregion

    }
}
