/*
 * One social journal line with salary and employer accounts and their shares, plus a LoadAccount,
 * under a label.
 */
using System;

namespace MiteNia.Paie.Dal.Dao
{
    public class JournalSocialDao
    {
        public Guid Id { get; set; }
        public string SalaryAccount { get; set; }
        public string EmployerAccount { get; set; }
        public string Designation { get; set; }
        public double SalaryShare { get; set; }
        public double EmployerContribution { get; set; }
        public string LoadAccount { get; set; }
    }
}
