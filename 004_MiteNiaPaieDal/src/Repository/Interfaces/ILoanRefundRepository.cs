/*
 * Adds to the generic IRepository a LoanRefundDao list query whose loan and bulletin filters both
 * default to null.
 */
using MiteNia.Common.Pattern;
using MiteNia.Paie.Dal.Dao;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MiteNia.Paie.Dal.Repository.Interfaces
{
    internal interface ILoanRefundRepository : IRepository<LoanRefundDao>
    {
        Task<List<LoanRefundDao>> GetAllAsync(Guid? loanId = null, Guid? bulletinId = null);
    }
}
