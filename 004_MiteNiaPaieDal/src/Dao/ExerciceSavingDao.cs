/*
 * One savings-plan row of an exercise, linked by ExerciceId. It holds the holder's identity and
 * address, plan number, opening date, paid contribution and income tax. Duration is kept as free
 * text rather than a number, and OpeningDate is nullable.
 */
using System;

namespace MiteNia.Paie.Dal.Dao
{
    public class ExerciceSavingDao
    {
        public Guid Id { get; set; }
        public Guid ExerciceId { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Adresse { get; set; }
        public string City { get; set; }
        public string CIN { get; set; }
        public string ResidenceCardNumber { get; set; }
        public string PlanNumber { get; set; }
        public string Duration { get; set; }
        public DateTime? OpeningDate { get; set; }
        public double PaidContributionAmount { get; set; }
        public double IncomeTax { get; set; }
    }
}
