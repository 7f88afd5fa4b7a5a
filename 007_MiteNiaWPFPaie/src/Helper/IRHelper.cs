/*
 * Works out payroll values: the income-tax band and professional-fees rate for a salary, a
 * seniority percentage from dates of service, and fixed export codes for rates, family situations
 * and payment-method ids. GetEmployeeSeniorityRate builds on DifferenceInYearsMonthsDays. The
 * other members stand alone, sharing only the read-only RatesCodes table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MiteNia.Common.Log;
using MiteNia.Paie.Service.Data;
using MiteNia.Paie.Service.Data.Enum;

namespace MiteNia.WPF.Paie.Helper
{
    internal static class IRHelper
    {
        #region IRg

        /// <summary>
        /// Both bounds are inclusive, so when one band's End equals the next band's Start the
        /// earlier band in list order wins; null is returned when no band holds the salary.
        /// </summary>
        public static SettingIncomeTaxRateBand GetIcomeTaxTranche(this List<SettingIncomeTaxRateBand> tranches, double Salary)
        {
            return tranches.FirstOrDefault(t => t.Start <= Salary && Salary <= t.End);
        }

        private static readonly Dictionary<double, string> RatesCodes = new Dictionary<double, string>() //retenu a la source
        {
            {40,  "TPP.40.2009"},
            {45,  "TPP.45.2009"},
            {35,  "TPP.35.2009"}, // Conseiller Municipal
            {25,  "TPP.25.2009"},
            {20,  "TPP.20.2009"},
            {50,  "TAS.50.2020"}, // https://www.tgr.ma/wps/portal/tgr/econtent/famille/foncier/Taxe%20sur%20les%20Activit%C3%A9s%20de%20Services&loc=fr
            {90,  "TAS.90.2021"}
        };

        /// <summary>
        /// Missing dates default to today and reversed dates are swapped, so nothing is negative.
        /// Any leftover part of a month counts as a whole month, so Item3 is always 0: from day 20
        /// of a 31-day month to day 10 two months later, d = -10 borrows to 21 and then rounds m
        /// back up to 2.
        /// </summary>
        public static Tuple<int, int, int> DifferenceInYearsMonthsDays(DateTime? entryDate, DateTime? endDate)
        {
            endDate = endDate ?? DateTime.Today;
            entryDate = entryDate ?? DateTime.Today;
            if (entryDate > endDate)
            {
                var temp = entryDate;
                entryDate = endDate;
                endDate = temp;
            }

            var y = endDate.Value.Year - entryDate.Value.Year;
            var m = endDate.Value.Month - entryDate.Value.Month;
            var d = endDate.Value.Day - entryDate.Value.Day;

            if (d < 0)
            {
                m--;
                d += DateTime.DaysInMonth(entryDate.Value.Year, entryDate.Value.Month);
            }

            if (d > 0)
            {
                m++;
                d = 0;
            }

            if (m < 0)
            {
                y--;
                m += 12;
            }

            if (m >= 12)
            {
                y++;
                m = 0;
            }

            return new Tuple<int, int, int>(y, m, d);
        }

        [Obsolete("use DifferenceInYearsMonthsDays")]
        public static int GetDiffDatesOnMonths(this DateTime? entryDate, DateTime? endDate = default)
        {
            endDate = endDate ?? DateTime.Today;
            // Moving the entry back a day makes an entry on the 1st count its own month: the 1st
            // of month 3 to month 5 gives 5 - 2 = 3.
            entryDate = (entryDate ?? DateTime.Today).AddDays(-1);
            return (endDate.Value.Year - entryDate.Value.Year) * 12 + endDate.Value.Month - entryDate.Value.Month;
        }

        [Obsolete("use DifferenceInYearsMonthsDays")]
        public static int GetDiffDatesOnYears(this DateTime? entryDate, DateTime? endDate = default)
        {
            var t1 = new DateTime(1, 1, 1);
            endDate = endDate ?? DateTime.Today;
            entryDate = entryDate ?? DateTime.Today;
            // Adding the elapsed span to year 1 and reading the year back counts whole years
            // passed.
            return (t1 + (endDate.Value - entryDate.Value)).Year - 1;
        }

        public static double GetEmployeeSeniorityRate(this DateTime? entryDate, DateTime? endDate = default)
        {
            // A comparison with a null date is false, so null dates carry on and default to today.
            if (entryDate >= endDate)
                return 0;
            var timeInYearsMonthsDays = DifferenceInYearsMonthsDays(entryDate, endDate);

            double timeInYears = timeInYearsMonthsDays.Item1;
            var timeInMonths = timeInYearsMonthsDays.Item2;

            // Item2 is already 0 to 11, so this adds months as a fraction of a year: 5 years 1
            // month gives about 5.08, in the 10 band, while exactly 2 years still returns 0.
            timeInYears += 1d * timeInMonths % 12 / 12;

            if (timeInYears > 2 && timeInYears <= 5)
                return 5;

            if (timeInYears > 5 && timeInYears <= 12)
                return 10;

            if (timeInYears > 12 && timeInYears <= 20)
                return 15;

            if (timeInYears > 20 && timeInYears <= 25)
                return 20;

            if (timeInYears > 25)
                return 25;

            return 0;
        }

        public static string GetProfestionalRate(double rate)
        {
            // Needs an exact double match; any other rate gets the code used for 20.
            return RatesCodes.TryGetValue(rate, out string value) ? value : "TPP.20.2009";
        }
        #endregion

        internal static string GetFamilySituation(FamilySituationEnum? situation)
        {
            switch (situation)
            {
                case FamilySituationEnum.SINGLE:
                    return "C";
                case FamilySituationEnum.MARRIED:
                    return "M";
                case FamilySituationEnum.WIDOWER:
                    return "V";
                case FamilySituationEnum.DIVORCED:
                    return "D";
            }
            // Null or any unlisted value is coded like SINGLE.
            return "C";
        }

        internal static string GetPaymentCode(Guid? id)
        {
            // A null id gives an empty string, so it and any unknown id fall back to ES.
            switch (id.ToString())
            {
                case "0ffcfd11-5f75-4ca8-a799-f3d64e002640": // Espèces
                    return "ES"; 
                case "57420a62-3406-4207-9531-ea1c342778ce": // CCP
                    return "SIR";
                case "d2bc4643-53b8-49be-9f3e-c014c4e3fa02": // Chèque
                    return "CH";
                default:
                    return "ES";
            }
        }

        internal static double GetProFeesRate(this List<SettingProRateBand> rates, Guid? regimeId, double defaultRate, double salary, double workedRate = 1)
        {
            // Bands of the regime are sorted by Max, and the first whose Max scaled by workedRate
            // covers the salary gives the rate: Max 10000 at workedRate 0.5 covers up to 5000.
            // defaultRate is used for a null regimeId, an empty list or no match.
            return regimeId != null && rates.Any() ? rates.Where(a => a.RegimeId == regimeId).OrderBy(a => a.Max).FirstOrDefault(a => a.Max * workedRate >= salary)?.Rate ?? defaultRate : defaultRate;
        }
    }
}
