/*
 * One income-tax band of a profile: the Start and End bounds, a Rate and a DeductAmount, valid
 * over the From to To dates.
 */
using MiteNia.Paie.Dal.Interface;
using System;

namespace MiteNia.Paie.Dal.Dao
{
    public class SettingIncomeTaxRateBandDao
    {
        public Guid Id { get; set; }
        public Guid ProfileId { get; set; }
        public double Start { get; set; }

        public double End { get; set; }

        public double Rate { get; set; }

        public double DeductAmount { get; set; }
        public DateTime From { get; set; }
        public DateTime To { get; set; }
    }
}
