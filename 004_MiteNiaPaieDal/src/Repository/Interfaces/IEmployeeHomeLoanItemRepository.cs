/*
 * Adds to the generic IRepository an EmployeeHomeLoanItemDao list query filtered by loan,
 * employee, start date and end date, all null by default.
 */
using MiteNia.Common.Pattern;
using MiteNia.Paie.Dal.Dao;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MiteNia.Paie.Dal.Repository.Interfaces
{
    internal interface IEmployeeHomeLoanItemRepository : IRepository<EmployeeHomeLoanItemDao>
    {
        Task<List<EmployeeHomeLoanItemDao>> GetAllAsync(Guid? loanId = null, Guid? employeeId = null, DateTime? startDate = null, DateTime? endDate = null);
    }
}
