/*
 * Keeps individual employee holiday records, with start and end dates, reason, type and
 * observation, through the shared repository base. The constructor names the table and the four
 * CRUD procedures. Map limits a record to its scalar fields. GetAllAsync filters by exercice,
 * employee and reason, and attaches the employee to each returned record.
 */
#region

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Dapper;
using MiteNia.Common.Pattern;
using MiteNia.Paie.Dal.Dao;
using MiteNia.Paie.Dal.Repository.Interfaces;

#endregion

namespace MiteNia.Paie.Dal.Repository
{
    public class EmployeeHolidayRepository : Repository<EmployeeHolidayDao>, IEmployeeHolidayRepository
    {
        public EmployeeHolidayRepository(string connectionString)
            : base(connectionString)
        {
            TableName = "smp_employee_holiday";
            CreateSoredProcedure = "ps_smp_employee_holiday_i";
            UpdateSoredProcedure = "ps_smp_employee_holiday_u";
            SelectSoredProcedure = "ps_smp_employee_holiday_s";
            DeleteSoredProcedure = "ps_smp_employee_holiday_d";
        }

        public override object Map(EmployeeHolidayDao item)
        {
            // Eight scalar properties form the object; the Employee navigation object is not
            // included.
            return new
            {
                item.Id,
                item.StartDate,
                item.EndDate,
                item.RaisonId,
                item.ExerciceId,
                item.EmployeeId,
                item.TypeId,
                item.Observation
            };
        }

        public async Task<List<EmployeeHolidayDao>> GetAllAsync(Guid? exerciceId = null, Guid? employeeId = null,
            int? raisonId = null)
        {
            using (IDbConnection db = Connection)
            {
                // Each row is split at columns named Id into holiday then employee, in that order.
                // All three filters default to null, which is sent as database NULL, and each row
                // gives one record.
                return (await db.QueryAsync<EmployeeHolidayDao, EmployeeDao, EmployeeHolidayDao>(
                        SelectSoredProcedure,
                        (holiday, employee) =>
                        {
                            holiday.Employee = employee;
                            return holiday;
                        },
                        new
                        {
                            exerciceId, employeeId, raisonId
                        },
                        commandType: CommandType.StoredProcedure))
                    .ToList();
            }
        }
    }
}
