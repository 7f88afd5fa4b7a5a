/*
 * One band of a profile and regime: a Max bound and its Rate, both doubles.
 */
using MiteNia.Paie.Dal.Dao;
using MiteNia.Paie.Dal.Interface;
using System;

namespace MiteNia.Paie.Dal.Dao
{
    public class SettingProRateBandDao
    {
        public Guid Id { get; set; }

        public double Max { get; set; }

        public double Rate { get; set; }
        public Guid ProfileId { get; set; }
        public Guid RegimeId { get; set; }
        

    }
}
