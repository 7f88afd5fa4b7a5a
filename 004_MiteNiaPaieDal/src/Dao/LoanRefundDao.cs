/*
 * One repayment against a loan, with amount, date, note and a nested loan object. BulletinId is
 * nullable, so a refund need not belong to a bulletin.
 */
using MiteNia.Paie.Dal.Dao.Enum;
using System;

namespace MiteNia.Paie.Dal.Dao
{
    public class LoanRefundDao
    {
        public Guid Id { get; set; }
        public Guid LoanId { get; set; }
        public Guid? BulletinId { get; set; }
        public double Amount { get; set; }
        public DateTime Date { get; set; }
        public string Observation { get; set; }
        public LoanDao Loan { get; set; }
    }
}
