/*
 * Holds one additional-hours line of a bulletin as settable properties: hour count, amount, label,
 * and a nested rate object, keyed by Guid.
 */
using MiteNia.Paie.Dal.Interface;
using System;

namespace MiteNia.Paie.Dal.Dao
{
    public class AdditionalHoursDao
    {
        public Guid Id { get; set; }
        public Guid BulletinId { get; set; }
        public double HoursNumber { get; set; }
        public double Amount { get; set; }
        public string Designation { get; set; }
        public AdditionalHoursRateDao Rate { get; set; }
    }
}
