/*
 * Counts the leave days a request consumes and the monthly leave accrual. CalculateReelHolidys
 * walks every date from Start to End, skips dates inside any configured free-day range through
 * IsFreeDay, and adds each remaining weekday's value from the basis schedule through
 * CalcuateHoliday and GetDayValue.
 */
using MiteNia.Paie.Service.Data;
using MiteNia.Paie.Service.Data.Enum;
using System;
using System.Collections.Generic;

namespace MiteNia.WPF.Paie.Helper
{
    public static class HolidayHelper
    {
        /// <summary>
        /// The do-while always examines Start, even when End is earlier. A Morning or Afternoon
        /// request returns 0.5 at its first day with a positive value and ignores the rest.
        /// Example: Monday to Friday, each weekday set to 2, no free days, gives 5.
        /// </summary>
        public static double CalculateReelHolidys(this EmployeeBulletinHoliday holiday, SettingBasis basis, IList<SettingBasisHolidays> freeDays)
        {
            double nbre = 0;
            DateTime date = holiday.Start;

            do
            {
                if (!IsFreeDay(freeDays, date))
                {
                    double t = basis.CalcuateHoliday(date);
                    if (t > 0)
                        if (holiday.TypeId == HolidayTypeEnum.Morning || holiday.TypeId == HolidayTypeEnum.Afternoon)
                            return 0.5;

                    nbre += t;
                }

                date = date.AddDays(1);
            }
            while (date <= holiday.End);

            return nbre;
        }

        /// <summary>
        /// Ranges are inclusive at both ends and compared with full DateTime values, so time parts
        /// count.
        /// </summary>
        public static bool IsFreeDay(this IList<SettingBasisHolidays> list, DateTime day)
        {
            foreach (SettingBasisHolidays f in list)
                if (f.StartDate <= day && f.EndDate >= day)
                    return true;

            return false;
        }

        public static double CalcuateHoliday(this SettingBasis basis, DateTime day)
        {
            switch (day.DayOfWeek)
            {
                case DayOfWeek.Monday: return GetDayValue(basis.MondayHours);
                case DayOfWeek.Tuesday: return GetDayValue(basis.TuesdayHours);
                case DayOfWeek.Wednesday: return GetDayValue(basis.WednesdayHours);
                case DayOfWeek.Thursday: return GetDayValue(basis.ThursdayHours);
                case DayOfWeek.Friday: return GetDayValue(basis.FridayHours);
                case DayOfWeek.Saturday: return GetDayValue(basis.SaturdayHours);
                case DayOfWeek.Sunday: return GetDayValue(basis.SundayHours);
                default : return 0;
            }
        }
       
        /// <summary>
        /// Schedule codes: 2 counts as a full day, 1 as half a day, any other value as zero.
        /// </summary>
        public static double GetDayValue(double type)
        {
            switch(type)
            {
                case 2 : return 1;
                case 1 : return 0.5;
                default: return 0;
            }
        }

        /// <summary>
        /// Seniority is elapsed days divided by 365; a missing date means today. Under 5 years or
        /// without increaseActivated, from is returned unchanged; otherwise 0.5 is added from 5 up
        /// to 10 years and 1.0 from 10 years. Example: 7 years with the default 1.5 gives 2.0.
        /// </summary>
        public static double GetHolidaysNumberPeerMounths(this DateTime? EntryDate, DateTime? startDate = null, double from = 1.5, bool increaseActivated = false)
        {
            if (startDate == null) startDate = DateTime.Today;
            if (EntryDate == null) EntryDate = DateTime.Today;

            double Years = (startDate.Value - EntryDate.Value).TotalDays / 365.0;

            if (Years < 5 || !increaseActivated)
                return from;

            return (from + (Years >= 5 && Years < 10 ? 0.5 : 1.0));
        }

    }
}
