/*
 * Handles employee home-loan records through the shared repository, with the constructor setting
 * the table and CRUD procedure names. It overrides the base listing method to filter loans by
 * employee.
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
    public class EmployeeHomeLoanRepository : Repository<EmployeeHomeLoanDao>, IEmployeeHomeLoanRepository
    {
        public EmployeeHomeLoanRepository(string connectionString)
            : base(connectionString)
        {
            TableName = "smp_employee_home_loan";
            CreateSoredProcedure = "ps_smp_employee_home_loan_i";
            UpdateSoredProcedure = "ps_smp_employee_home_loan_u";
            SelectSoredProcedure = "ps_smp_employee_home_loan_s";
            DeleteSoredProcedure = "ps_smp_employee_home_loan_d";
        }

        /// <summary>
        /// Overrides the base GetAllAsync and maps rows by column name with no joins. A null
        /// employeeId is sent as database NULL, and an empty result gives an empty list.
        /// </summary>
        public override async Task<List<EmployeeHomeLoanDao>> GetAllAsync(Guid? employeeId = null)
        {
            using (IDbConnection db = Connection)
            {
                return (await db.QueryAsync<EmployeeHomeLoanDao>(
                        SelectSoredProcedure, new
                        {
                            employeeId
                        },
                        commandType: CommandType.StoredProcedure))
                    .ToList();
            }
        }
    }
}
