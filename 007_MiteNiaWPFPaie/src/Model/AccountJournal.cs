using System;

namespace MiteNia.WPF.Paie.Model
{
    /// <summary>
    /// One entry of the payroll accounting journal.
    /// </summary>
    public class AccountJournal
    {
        public DateTime Date { get; set; }
        public string Label { get; set; }
        public string Account { get; set; }
        public double Debit { get; set; }
        public double Credit { get; set; }
    }
}
