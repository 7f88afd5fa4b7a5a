/*
 * Helpers for the payroll WPF screens. They give null-tolerant sums of contribution fields on a
 * CNSS bulletin, spell a number's integer part in French words, and keep the monthly exercise
 * receipt, whose Main amount holds income tax. The receipt methods load all receipts through
 * AppContext.Current, pick or create the entry for one month, change Main and save it back. Any
 * exception they meet is logged instead of rethrown.
 */
using System;
using System.Linq;
using MiteNia.Common.Log;
using MiteNia.Paie.Service.Data.Enum;
using MiteNia.WPF.Paie.ViewModel;

namespace MiteNia.WPF.Paie.Helper {
    internal static class CalculationHelper {
        /// <summary>
        /// Adds the three salary-side fields, including the job-loss salary tax; a null bulletin
        /// counts as 0, so callers can total bulletins that have no CNSS data.
        /// </summary>
        public static double WageShare(this MiteNia.Paie.Service.Data.BulletinCnss cnss) {
            if(cnss == null)
                return 0;
            return cnss.ShortTermSalaryBenefit + cnss.LongTermSalaryBenefit + cnss.JobLostSalaryTax;
        }

        /// <summary>
        /// Employer-side total over five fields, including family allowances and professional
        /// training; null gives 0, as in WageShare.
        /// </summary>
        public static double EmployerContribution(this MiteNia.Paie.Service.Data.BulletinCnss cnss) {
            if(cnss == null)
                return 0;
            return cnss.ShortTermEmployeeBenefit + cnss.LongTermEmployeeBenefit + cnss.JobLostEmployerTax +
                cnss.ProfessionalTraining + cnss.FamilyAllowances;
        }


        /// <summary>
        /// Spells the integer part of a number in French words, one group of three digits at a time
        /// from milliards down to units. Every word is followed by a space, so the result ends with
        /// one, and zero gives "zero". Example 1234: the thousands group is 1 and yields just
        /// "mille ", then 234 yields "deux cent trente quatre ".
        /// </summary>
        public static string ToLettres(this double chiffre) {
            int a, b, c, e, h;
            // Set when the tens digit is 1, 7 or 9, so that the units digit is spelled in the dix
            // to dix-neuf range; it is reset after each group.
            bool i = false;

            string l = "";
            // The cast drops any fractional part, e.g. 12.75 becomes 12.
            e = (int)chiffre / 1;

            // m takes the values 1000000000, 1000000, 1000 and 1; dividing 1 by 1000 gives 0,
            // which ends the loop.
            for(int m = 1000000000; !(m < 1); m /= 1000)
            {
                // The three-digit value of the current group; higher groups have already been
                // subtracted from e.
                h = e / m;

                if(h != 0)
                {
                    // Splits h into hundreds a, tens b and units c, e.g. 234 gives 2, 3 and 4.
                    a = h / 100;
                    b = (h - a * 100) / 10;
                    c = h - a * 100 - b * 10;



                    switch(a) {
                        case 0: break;
                        case 1: l += "cent "; break;
                        case 2:
                            // Plural cents is used only when the hundred ends the group, e.g. 200
                            // gives deux cents but 210 gives deux cent.
                            if(b == 0 && c == 0)
                                l += "deux cents ";
                            else l +=
                                "deux cent ";
                            break;
                        case 3:
                            if(b == 0
                               && c == 0)
                                l +=                                        "trois cents ";
                            else                                        l +=
                                                                            "trois cent ";
                            break;
                        case 4:
                            if(b == 0 && c == 0)
                                l += "quatre cents ";
                            else l +=
                                "quatre cent ";
                            break;
                        case 5:
                            if(b == 0 && c == 0)
                                l += "cinq cents ";
                            else l +=
                                "cinq cent ";
                            break;
                        case 6:
                            if(b == 0 && c == 0)
                                l += "six cents ";
                            else l +=
                                "six cent ";
                            break;
                        case 7:
                            if(b
                               == 0 && c == 0) l += "sept cents ";
                            else l += "sept cent ";
                            break;
                        case 8:
                            if(b == 0 && c == 0) l += "huit cents ";
                            else l += "huit cent ";
                            break;
                        case 9:
                            if(b == 0 && c == 0) l += "neuf cents ";
                            else l += "neuf cent ";
                            break;
                    }

                    switch(b) {
                        case 0: break;
                        case 1: i = true;
                            break;
                        case 2: l += "vingt ";
                            break;
                        case 3: l += "trente ";
                            break;
                        case 4: l += "quarante ";
                            break;
                        case 5: l += "cinquante ";
                            break;
                        case 6: l += "soixante ";
                            break;
                        // The 70s and 90s are spelled as soixante or quatre-vingt followed by a
                        // teen word, e.g. 75 gives soixante quinze.
                        case 7: i = true;
                            l += "soixante ";
                            break;
                        case 8: l += "quatre-vingt ";
                            break;
                        case 9: i = true;
                            l += "quatre-vingt ";
                            break;
                    }

                    switch(c) {
                        case 0:
                            // A zero units digit after tens 1, 7 or 9 still needs dix, e.g. 90
                            // gives quatre-vingt dix.
                            if(i) l += "dix "; break;
                        case 1:
                            if(i)
                                l += "onze ";
                            else if(!(m == 1000 && h == 1)) l += "un ";
                            break;
                        case 2:
                            if(i) l += "douze ";
                            else l += "deux ";
                            break;
                        case 3:
                            if(i) l += "treize ";
                            else l += "trois ";
                            break;
                        case 4:
                            if(i)
                                l += "quatorze ";
                            else
                                l += "quatre ";
                            break;
                        case 5:
                            if(i)
                                l += "quinze ";
                            else
                                l += "cinq ";
                            break;
                        case 6:
                            if(i)
                                l += "seize ";
                            else
                                l += "six ";
                            break;
                        case 7:
                            if(i)
                                l += "dix-sept ";
                            else
                                l += "sept ";
                            break;
                        case 8:
                            if(i)
                                l += "dix-huit ";
                            else
                                l += "huit ";
                            break;
                        case 9:
                            if(i)
                                l += "dix-neuf ";
                            else
                                l += "neuf ";
                            break;
                    }


                    switch(m) {
                        case 1000000000:
                            // Million and milliard take the plural s when the group is above 1;
                            // mille never does.
                            if(h > 1)
                                l += "milliards ";
                            else
                                l += "milliard ";
                            break;
                        case 1000000:
                            if(h > 1)
                                l += "millions ";
                            else
                                l += "million ";
                            break;
                        case 1000:
                            l += "mille ";
                            break;
                    }//fin du switch
                }
                // Removes the group just spelled, so the next, smaller m sees only the remaining
                // digits.
                e -= h * m;
                i = false;
            }//fin du for

            // Only a value with no non-zero group, such as 0 or 0.5, reaches here with an empty
            // string.
            if(l.Length == 0)
                l += "zero";
            return l;
        }

        /// <summary>
        /// Sets the month's receipt Main to the income tax summed over all the given bulletins,
        /// replacing any earlier value, or creates a receipt dated today when the month has none,
        /// then saves it. Because it is async void, callers cannot await it or catch its errors;
        /// exceptions are only logged.
        /// </summary>
        public static async void CalculateExerciceReceipt(
            this System.Collections.ObjectModel.ObservableCollection<EmployeeBulletinViewModel> bulletins, MonthsEnum months) {
            try
            {
                double amount = bulletins.Sum(a => a.IncomeTax);
                var receiptList = await AppContext.Current.GetExerciceReceiptsAsync();
                var receipt = receiptList.FirstOrDefault(a => a.MonthsId == months);
                if(receipt != null)
                {
                    receipt.Main = amount;
                }
                else
                {
                    receipt = new MiteNia.Paie.Service.Data.ExerciceReceipt()
                              {
                                  MonthsId = months,
                                  Main = amount,
                                  Date = DateTime.Today
                              };
                }
                await AppContext.Current.SaveExerciceReceiptAsync(receipt);
            }
            catch(Exception ex)
            {
                Logger.TraceLog(MiteNia.Common.Log.LProjectEnum.PAIE_WPF, ex, null);
            }
        }

        /// <summary>
        /// Takes a validated bulletin's income tax back out of the month's receipt and saves the
        /// receipt; nothing happens for an unvalidated bulletin or for a month without a receipt.
        /// </summary>
        public static async void CalculateExerciceReceipt(
            this EmployeeBulletinViewModel bulletin, MonthsEnum months) {
            try
            {
                if(bulletin.IsValidated)
                {
                    var receiptList = await AppContext.Current.GetExerciceReceiptsAsync();
                    var receipt = receiptList.FirstOrDefault(a => a.MonthsId == months);
                    if(receipt != null)
                    {
                        receipt.Main -= bulletin.IncomeTax;
                        await AppContext.Current.SaveExerciceReceiptAsync(receipt);
                    }
                }
            }
            catch(Exception ex)
            {
                Logger.TraceLog(MiteNia.Common.Log.LProjectEnum.PAIE_WPF, ex, null);
            }
        }
    }
}
