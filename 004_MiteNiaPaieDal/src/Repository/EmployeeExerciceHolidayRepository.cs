/*
 * Stores per-exercice holiday balances of employees through the shared repository base, whose
 * table name and CRUD procedure names the constructor sets. Map narrows a record to its scalar
 * columns. GetAllAsync reads the balances for an exercice, optionally for one employee only, and
 * attaches the employee object to each row.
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
    public class EmployeeExerciceHolidayRepository : Repository<EmployeeExerciceHolidayDao>, IEmployeeExerciceHolidayRepository
    {
        public override object Map(EmployeeExerciceHolidayDao item)
        {
            // Only these seven scalar properties are carried; the Employee navigation object is
            // left out.
            return new
            {
                item.Id,
                item.ExerciceId,
                item.EmployeeId,
                item.LastExerciceHolidayId,
                item.LastYearHave,
                item.Acquired,
                item.Taken
            };
        }

        public EmployeeExerciceHolidayRepository(string connectionString)
            : base(connectionString)
        {
            TableName = "smp_employee_exercice_holiday";
            CreateSoredProcedure = "ps_smp_employee_exercice_holiday_i";
            UpdateSoredProcedure = "ps_smp_employee_exercice_holiday_u";
            SelectSoredProcedure = "ps_smp_employee_exercice_holiday_s";
            DeleteSoredProcedure = "ps_smp_employee_exercice_holiday_d";
        }

        public async Task<List<EmployeeExerciceHolidayDao>> GetAllAsync(Guid? exerciceId, Guid? employeeId = null)
        {
            using (IDbConnection db = Connection)
            {
                // Rows split at columns named Id into holiday then employee, so the select
                // procedure must return them in that order. exerciceId has no default value, so
                // callers must pass it, though null is allowed and is sent as database NULL.
                return (await db.QueryAsync<EmployeeExerciceHolidayDao, EmployeeDao, EmployeeExerciceHolidayDao>(
                        SelectSoredProcedure,
                        (holiday, employe) =>
                        {
                            holiday.Employee = employe;
                            return holiday;
                        },
                        new
                        {
                            employeeId, exerciceId
                        },
                        commandType: CommandType.StoredProcedure))
                    .ToList();
            }
        }
    }
}
