/*
 * Reads and writes home-loan item rows through the shared repository, with the constructor naming
 * the table and the four CRUD procedures. It keeps the base class's Map. GetAllAsync filters items
 * by loan, employee and start and end dates.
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
    public class EmployeeHomeLoanItemRepository : Repository<EmployeeHomeLoanItemDao>, IEmployeeHomeLoanItemRepository
    {
        public EmployeeHomeLoanItemRepository(string connectionString)
            : base(connectionString)
        {
            TableName = "smp_employee_home_loan_item";
            CreateSoredProcedure = "ps_smp_employee_home_loan_item_i";
            UpdateSoredProcedure = "ps_smp_employee_home_loan_item_u";
            SelectSoredProcedure = "ps_smp_employee_home_loan_item_s";
            DeleteSoredProcedure = "ps_smp_employee_home_loan_item_d";
        }

        public async Task<List<EmployeeHomeLoanItemDao>> GetAllAsync(Guid? loanId = null, Guid? employeeId = null,
            DateTime? startDate = null, DateTime? endDate = null)
        {
            using (IDbConnection db = Connection)
            {
                // Maps rows by column name with no joins. The four filters default to null, which
                // is sent as database NULL, and an empty result gives an empty list.
                return (await db.QueryAsync<EmployeeHomeLoanItemDao>(
                        SelectSoredProcedure, new
                        {
                            loanId, employeeId, startDate, endDate
                        },
                        commandType: CommandType.StoredProcedure))
                    .ToList();
            }
        }
    }
}
