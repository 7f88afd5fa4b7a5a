/*
 * A flat payroll row with employee details, hours, rates and amounts, held in settable properties.
 * Only Bonus and Indemnity are computed here; every other amount, including gross, net and tax, is
 * stored as given by whoever fills the row.
 */
using System;

namespace MiteNia.WPF.Paie.ViewModel
{
    class PayRollItem
    {
        public string Code { get; set; }

        public string FullName { get; set; }

        public string Function { get; set; }

        public DateTime? EntryDate { get; set; }

        public DateTime? BirthDate { get; set; }

        public string CnssNumber { get; set; }

        public string FamilySituation { get; set; }

        public int ChildrensNumber { get; set; }

        public int DeductionsNumber { get; set; }

        public double BaseSalary { get; set; }

        public double Seniority { get; set; }

        /// <summary>
        /// The three overtime buckets are nullable, so a row can say "no value", which is different
        /// from zero.
        /// </summary>
        public double? HS25 { get; set; }

        public double? HS50 { get; set; }

        public double? HS100 { get; set; }

        public double TotalHours { get; set; }

        public double Holiday { get; set; }

        public double HolidayValue { get; set; }

        public int PublicHoliday { get; set; }

        public double TaxableBonus { get; set; } = 0; // Gratification Imposable

        public double NonTaxableBonus { get; set; } = 0; // Gratification Non Imposable

        /// <summary>
        /// Recomputed on every read. For example, 300 taxable plus 200 non-taxable gives 500.
        /// </summary>
        public double Bonus => this.TaxableBonus + this.NonTaxableBonus;

        public double NonTaxableIndemnity { get; set; } = 0; // indemnité non imposable

        public double TaxableIndemnity { get; set; } = 0; // indemnité imposable

        /// <summary>
        /// Also recomputed on every read, as the sum of the two parts, so it cannot drift from
        /// them.
        /// </summary>
        public double Indemnity => this.TaxableIndemnity + this.NonTaxableIndemnity;

        public double AdditionalHoursAmount { get; set; }

        public double GrossSalary { get; set; }

        public double TaxableGrossSalary { get; set; }

        public double Cnss { get; set; }

        public double SocialOrganization { get; set; }

        public double TaxableNetSalary { get; set; }

        public double IncomeTax { get; set; }

        public double Advance { get; set; }

        /// <summary>
        /// Nullable like the overtime fields, unlike Advance.
        /// </summary>
        public double? Loan { get; set; }

        public double Advantage { get; set; }

        public double Css { get; set; }

        public double NetSalary { get; set; }

        public double WorkingDays { get; set; } = 0;

    }
}
