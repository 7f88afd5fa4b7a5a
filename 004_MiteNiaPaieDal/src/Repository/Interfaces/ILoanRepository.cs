/*
 * Adds to the generic IRepository a LoanDao list query with four nullable filters, including a
 * notRefunded flag, all passed explicitly.
 */
using MiteNia.Common.Pattern;
using MiteNia.Paie.Dal.Dao;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MiteNia.Paie.Dal.Repository.Interfaces
{
    internal interface ILoanRepository : IRepository<LoanDao>
    {
        Task<List<LoanDao>> GetAllAsync(Guid? id, Guid? employeeId, bool? notRefunded, Guid? bulletinId);
    }
}
