/*
 * One journal line for an indemnity: accounting account, label, value and a benefit-in-kind flag.
 */
using System;

namespace MiteNia.Paie.Dal.Dao
{
    public class JournalIndemnityDao
    {
        public Guid Id { get; set; }
        public string AccountingAccount { get; set; }
        public string Designation { get; set; }
        public double Value { get; set; }
        public bool IskindBenefit { get; set; }
    }
}
