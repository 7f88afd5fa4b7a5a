/*
 * One stock-option row of an exercise, linked by ExerciceId. It holds the beneficiary's identity
 * and tax numbers, the issuing body, share counts, prices and values, key dates, the contribution
 * and the salary supplement.
 */
using System;

namespace MiteNia.Paie.Dal.Dao
{
    public class ExerciceStockOptionDao
    {
        public Guid Id { get; set; }
        public Guid ExerciceId { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Adresse { get; set; }
        public string CIN { get; set; }
        public string CNSS { get; set; }
        public string ResidenceCardNumber { get; set; }
        public string TaxIdentifier { get; set; }
        public String Organisme { get; set; }
        /// <summary>
        /// Share counts are ints, while prices, values and amounts are doubles. The grant, exercise
        /// and transfer dates are nullable, so an unset date stays null.
        /// </summary>
        public int AcquiredSharesNumber { get; set; }
        public int DistributedSharesNumber { get; set; }
        public double BuyingPrice { get; set; }
        public DateTime? GrantDate { get; set; }
        public double GrantedSharesValue { get; set; }
        public DateTime? ExerciseOptionDate { get; set; }
        public double ExercisedOptionValue { get; set; }
        public double ContributionAmount { get; set; }
        public DateTime? TransferDate { get; set; }
        public int SoldedSharesNumber { get; set; }
        public double SalarySupplement { get; set; }
    }
}
