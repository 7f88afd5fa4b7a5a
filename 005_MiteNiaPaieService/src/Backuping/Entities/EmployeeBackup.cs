/*
 * Employee row carrying its single loan and that loan's refund list together inside a company
 * backup.
 */
using MiteNia.Paie.Dal.Dao;
using System.Collections.Generic;

namespace MiteNia.Paie.Service.Backuping.Entities
{
    public class EmployeeBackup : EmployeeDao
    {
        public LoanDao Loan { get; set; }
        public List<LoanRefundDao> LoanRefunds { get; set; }
    }
}
