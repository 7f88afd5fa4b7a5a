/*
 * Plain data holder for one settings profile's working time basis, linked to its profile through
 * ProfileId, with no behavior of its own.
 */
using System;

namespace MiteNia.Paie.Dal.Dao
{
    /// <summary>
    /// Working time basis of a settings profile.
    /// </summary>
    public class SettingBasisDao
    {
        public Guid Id { get; set; }

        public Guid ProfileId { get; set; }

        public double HoursPerDay { get; set; }

        public double DaysPerWeek { get; set; }

        public double DaysPerMonths { get; set; }

        public double MondayHours { get; set; }

        public double TuesdayHours { get; set; }

        public double WednesdayHours { get; set; }

        public double ThursdayHours { get; set; }

        public double FridayHours { get; set; }

        public double SaturdayHours { get; set; }

        public double NumberOfHolidayPeerMounths { get; set; }

        public bool IcreaseActivated { get; set; }

        /// <summary>
        /// SundayHours is an int while the other weekday hours are double, so it can hold whole
        /// hours only.
        /// </summary>
        public int SundayHours { get; set; }
    }
}
