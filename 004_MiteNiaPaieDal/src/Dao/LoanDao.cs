/*
 * Tracks a loan or advance for one employee. It holds the Amount, the remaining Rest, a refund
 * flag, and optional month count, monthly sum and start date. IsAutomatic and ExcludeThisMonths
 * are plain flags.
 */
using MiteNia.Paie.Dal.Dao.Enum;
using System;

namespace MiteNia.Paie.Dal.Dao
{
    public class LoanDao
    {
        public Guid Id { get; set; }
        public Guid EmployeeId { get; set; }
        public DateTime Date { get; set; }
        public double Amount { get; set; }
        public double Rest { get; set; }
        public bool IsRefunded { get; set; }
        public LoanEnumDao TypeId { get; set; }
        /// <summary>
        /// The instalment fields are nullable, while Amount, Rest and Date are always present.
        /// </summary>
        public int? NumberOfMonths { get; set; }
        public double? Monthly { get; set; }
        public DateTime? StartDate { get; set; }
        public bool IsAutomatic { get; set; }
        public bool ExcludeThisMonths { get; set;  }
    }
}
