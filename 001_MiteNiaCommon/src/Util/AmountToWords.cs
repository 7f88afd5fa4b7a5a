/*
 * Spells a monetary amount as French words. The decimal ToWords rounds the amount to cents, splits
 * it into whole units and cents, and spells each part with NumberToFrenchWords.
 * NumberToFrenchWords breaks a number into billion, milliard, million and mille groups. Each
 * group, and the remainder, goes to ConvertBelowOneThousand, then ConvertBelowOneHundred, then
 * Unit and Tens. GetCurrencyName and the cents branch pick singular or plural unit names, and
 * CapitalizeFirst upper-cases the first letter of the result.
 */
using System;
using System.Text;
using System.Globalization;

namespace MiteNia.Common.Util
{
    /// <summary>
    /// Provides French-language conversion of numeric amounts into written words
    /// with proper currency and cent handling.
    /// </summary>
    public static class AmountToWords
    {
        /// <summary>
        /// The double is cast to decimal, which throws OverflowException for NaN, infinity or
        /// values outside the decimal range; the defaults give "DH"/"DHs" and centime/centimes.
        /// </summary>
        public static string ToWords(double amount, string currencyName = "DH", string currencyPlural = "DHs", string centsName = "centime", string centsPlural = "centimes")
        {
            return ToWords((decimal)amount, currencyName, currencyPlural, centsName, centsPlural);
        }
        /// <summary>
        /// Convert a decimal amount into its French textual representation.
        /// </summary>
        /// <param name="amount">The amount to convert. Value is rounded to 2 decimal places.</param>
        /// <param name="currencyName">Currency in singular form (e.g., "Dirham").</param>
        /// <param name="currencyPlural">Optional currency in plural form (e.g., "Dirhams"). If omitted, defaults to singular + 's'.</param>
        /// <param name="centsName">Cent unit in singular (e.g., "centime").</param>
        /// <param name="centsPlural">Cent unit in plural (e.g., "centimes").</param>
        /// <returns>
        /// Example: ToWords(1234.56m, "Dirham") → "Mille deux cent trente-quatre Dirhams et cinquante-six centimes"
        /// </returns>
        public static string ToWords(decimal amount, string currencyName, string currencyPlural = null, string centsName = "centime", string centsPlural = "centimes")
        {
            // A whitespace-only name is rejected the same way as null.
            if (string.IsNullOrWhiteSpace(currencyName)) throw new ArgumentNullException(nameof(currencyName));

            // Rounding away from zero makes 2.345 become 2.35, so at most two fractional digits
            // remain below.
            amount = Math.Round(amount, 2, MidpointRounding.AwayFromZero);

            if (amount == 0m)
            {
                // GetCurrencyName with 0 gives the singular, so 0 with "Dirham" gives "Zéro
                // Dirham".
                return CapitalizeFirst("zéro " + GetCurrencyName(0, currencyName, currencyPlural));
            }

            // The sign becomes the word "moins", and the rest of the method works on the absolute
            // value.
            string prefix = amount < 0m ? "moins " : string.Empty;
            amount = Math.Abs(amount);

            long units = (long)Math.Floor(amount);
            // After the rounding, the fraction times 100 is a whole number from 0 to 99, e.g.
            // 1234.56 gives units 1234 and cents 56.
            int cents = (int)((amount - units) * 100m);

            var sb = new StringBuilder();
            sb.Append(prefix);

            // A zero unit part is left out entirely, so 0.05 gives only "Cinq centimes".
            if (units > 0)
            {
                sb.Append(NumberToFrenchWords(units));
                sb.Append(" ");
                sb.Append(GetCurrencyName(units, currencyName, currencyPlural));
            }

            if (cents > 0)
            {
                // "et" joins the parts only when both exist: 1234.56 with "Dirham" gives "Mille
                // deux cent trente-quatre Dirhams et cinquante-six centimes".
                if (units > 0)
                    sb.Append(" et ");

                sb.Append(NumberToFrenchWords(cents));
                sb.Append(" ");
                // Only a single cent takes the singular: 1 gives "un centime", 2 gives "deux
                // centimes".
                sb.Append(cents > 1 ? centsPlural : centsName);
            }

            return CapitalizeFirst(sb.ToString().Trim());
        }

        /// <summary>
        /// Amounts above 1 in absolute value take the plural; 0 and 1 stay singular. Without a
        /// plural form, "s" is appended to the singular.
        /// </summary>
        private static string GetCurrencyName(long amount, string currencyName, string currencyPlural)
        {
            if (!string.IsNullOrWhiteSpace(currencyPlural))
                return Math.Abs(amount) > 1 ? currencyPlural : currencyName;
            return Math.Abs(amount) > 1 ? currencyName + "s" : currencyName;
        }

        private static string NumberToFrenchWords(long number)
        {
            if (number == 0) return "zéro";
            if (number < 0) return "moins " + NumberToFrenchWords(Math.Abs(number));

            // Groups are tried largest first. Each one peels off its quotient and leaves the
            // remainder for the smaller groups and the final below-thousand step.
            var groups = new[]
            {
                new { Value = 1000000000000L, Name = "billion" },
                new { Value = 1000000000L, Name = "milliard" },
                new { Value = 1000000L, Name = "million" },
                new { Value = 1000L, Name = "mille" }
            };

            var sb = new StringBuilder();
            foreach (var g in groups)
            {
                if (number >= g.Value)
                {
                    long q = number / g.Value;
                    number %= g.Value;

                    // One thousand is written "mille" with no "un", but the larger groups keep it:
                    // 1000000 gives "un million".
                    if (g.Value == 1000L && q == 1)
                    {
                        sb.Append("mille");
                    }
                    else
                    {
                        sb.Append(ConvertBelowOneThousand((int)q));
                        sb.Append(" ");
                        sb.Append(g.Name);
                        // Larger groups take a plural "s" and mille never does: 2000000 gives
                        // "deux millions", 2000 gives "deux mille".
                        if (q > 1 && g.Value != 1000L) sb.Append("s");
                    }

                    // A space is added only if a remainder follows, so 1000 gives "mille" with no
                    // trailing space.
                    if (number > 0)
                        sb.Append(" ");
                }
            }

            if (number > 0)
            {
                sb.Append(ConvertBelowOneThousand((int)number));
            }

            return sb.ToString().Trim();
        }

        private static string ConvertBelowOneThousand(int number)
        {
            // Zero returns empty so that exact multiples of a group add nothing after it.
            if (number == 0) return string.Empty;
            if (number < 0) return "moins " + ConvertBelowOneThousand(-number);

            var sb = new StringBuilder();

            int hundreds = number / 100;
            int rest = number % 100;

            if (hundreds > 0)
            {
                if (hundreds > 1)
                {
                    sb.Append(Unit(hundreds));
                    sb.Append(" ");
                }
                sb.Append("cent");
                // "cents" takes the "s" only when plural and nothing follows: 200 gives "deux
                // cents", 205 gives "deux cent cinq", 100 gives "cent".
                if (rest == 0 && hundreds > 1) sb.Append("s");
                if (rest > 0) sb.Append(" ");
            }

            if (rest > 0)
            {
                sb.Append(ConvertBelowOneHundred(rest));
            }

            return sb.ToString();
        }

        private static string ConvertBelowOneHundred(int number)
        {
            if (number < 17) return Unit(number);

            // 17 to 19 are built as "dix-" plus the unit, e.g. 18 gives "dix-huit".
            if (number < 20)
                return "dix-" + Unit(number - 10);

            if (number < 70)
            {
                int tens = number / 10;
                int units = number % 10;

                var tenWord = Tens(tens);
                if (units == 0) return tenWord;
                // A units digit of 1 joins with "et un": 21 gives "vingt et un".
                if (units == 1) return tenWord + " et un";
                return tenWord + "-" + Unit(units);
            }

            if (number < 80)
            {
                // 70 to 79 are sixty plus ten to nineteen: 75 gives "soixante-quinze", and 71 is
                // the special "soixante et onze".
                int rest = number - 60;
                if (rest == 11) return "soixante et onze";
                return "soixante-" + ConvertBelowOneHundred(rest);
            }

            // 80-99
            {
                // 80 to 99 are "quatre-vingt" plus the rest. 80 alone gives "quatre-vingts", 81
                // gives "quatre-vingt-un" and 97 recurses on 17 to give "quatre-vingt-dix-sept".
                int rest = number - 80;
                if (rest == 0) return "quatre-vingts";
                return "quatre-vingt" + (rest == 1 ? "-un" : "-" + ConvertBelowOneHundred(rest));
            }
        }

        /// <summary>
        /// Words for 0 to 19; any other value falls back to its digits.
        /// </summary>
        private static string Unit(int n)
        {
            switch (n)
            {
                case 0: return "zéro";
                case 1: return "un";
                case 2: return "deux";
                case 3: return "trois";
                case 4: return "quatre";
                case 5: return "cinq";
                case 6: return "six";
                case 7: return "sept";
                case 8: return "huit";
                case 9: return "neuf";
                case 10: return "dix";
                case 11: return "onze";
                case 12: return "douze";
                case 13: return "treize";
                case 14: return "quatorze";
                case 15: return "quinze";
                case 16: return "seize";
                case 17: return "dix-sept";
                case 18: return "dix-huit";
                case 19: return "dix-neuf";
                default:
                    return n.ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Only tens 2 to 6 are reached, because ConvertBelowOneHundred handles 70 to 99 through
        /// soixante and quatre-vingt.
        /// </summary>
        private static string Tens(int ten)
        {
            switch (ten)
            {
                case 2: return "vingt";
                case 3: return "trente";
                case 4: return "quarante";
                case 5: return "cinquante";
                case 6: return "soixante";
                default:
                    return ten.ToString(CultureInfo.InvariantCulture);
            }
        }

        private static string CapitalizeFirst(string s)
        {
            if (string.IsNullOrWhiteSpace(s)) return s;
            if (s.Length == 1) return s.ToUpperInvariant();
            return char.ToUpperInvariant(s[0]) + s.Substring(1);
        }
    }
}
