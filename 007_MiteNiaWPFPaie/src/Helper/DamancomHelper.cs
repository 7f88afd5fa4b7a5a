/*
 * Reads the A-records of a fixed-width text file into a Preestablished object, builds the matching
 * B-records from payroll bulletins, and writes those B-records back out as fixed-width lines.
 * Parsing finds each A-record by searching for its tag in the file's lines and cuts fields at
 * fixed offsets. Building runs in dependency order: GetB01 copies A01, GetB02 and GetB04 split the
 * bulletins into two groups, GetB03 and GetB05 total each group, and GetB06 adds the two totals.
 * GetBdsLines then renders every record as a 260-character line through GetString padding, with
 * money held as whole cents produced by ToCentim.
 */
using MiteNia.Common.Util;
using MiteNia.Paie.Service.Data.Enum;
using MiteNia.WPF.Paie.Teledeclaration.DAMANCOM;
using MiteNia.WPF.Paie.ViewModel;
using System.Collections.Generic;
using System.IO;
using System.Linq;


namespace MiteNia.WPF.Paie.Helper
{
    internal static class DamancomHelper
    {
        /// <summary>
        /// Pad character for numeric fields, which are right-aligned: 1234 in a six-wide field
        /// becomes "001234".
        /// </summary>
        private const char ZeroStr = '0';
        
        /// <summary>
        /// The file is read once, and each A-record parser searches the same line list. When the
        /// file is missing, A00, A01 and A03 come back null and A02 comes back as an empty list.
        /// </summary>
        public static Preestablished GetPreestablished(string filename)
        {
            var result = new Preestablished();
            var lines = GetFileLines(filename);
            result.A00 = lines.GetA00();
            result.A01 = lines.GetA01();
            result.A02 = lines.GetA02();
            result.A03 = lines.GetA03();
            return result;
        }

        /// <summary>
        /// Returns null rather than an empty list when the file is absent; the A parsers handle
        /// this through their null-conditional access.
        /// </summary>
        private static List<string> GetFileLines(string filename)
        {
            if (!File.Exists(filename)) return null;
            var lines = File.ReadAllLines(filename).ToList();
            return lines;
        }

        private static A_Type_1 GetA00(this List<string> lines)
        {
            // Contains matches the tag anywhere in a line, and the first matching line wins.
            // Substring throws ArgumentOutOfRangeException for a matching line shorter than 17
            // characters.
            var line = lines?.FirstOrDefault(a => a.Contains("A00"));
            if (string.IsNullOrEmpty(line)) return null;
            var result = new A_Type_1()
            {
                N_Identif_Transfert = line.Substring(3,14),
            };

            return result;
        }

        private static A_Type_2 GetA01(this List<string> lines)
        {
            // A matching line must be at least 260 characters long, because the last field starts
            // at offset 252 and is 8 wide.
            var line = lines?.FirstOrDefault(a => a.Contains("A01"));
            if (string.IsNullOrEmpty(line)) return null;
            var result = new A_Type_2
            {
                N_Num_Affilie = line.Substring(3, 7),
                L_Periode = line.Substring(10, 6),
                L_Raison_Sociale = line.Substring(16, 40),
                L_Activite = line.Substring(56, 40),
                L_Adresse = line.Substring(96, 120),
                L_Ville = line.Substring(216, 20),
                C_Code_Postal = line.Substring(236, 6),
                C_Code_Agence = line.Substring(242, 2),
                D_Date_Emission = line.Substring(244, 8),
                D_Date_Exig = line.Substring(252, 8),
            };

            return result;
        }

        private static List<A_Type_3> GetA02(this List<string> lines)
        {
            // Every line containing the tag becomes one record, and each such line needs at least
            // 105 characters (offset 99 plus 6).
            var items = lines?.Where(a => a.Contains("A02"));

            // Returns an empty list instead of null, unlike the single-record parsers, so callers
            // can enumerate the result without a null check.
            if (items == null || !items.Any()) return new List<A_Type_3>();
            var result = new List<A_Type_3>();
            foreach (var line in items)
            {
                var elt = new A_Type_3
                {
                    N_Num_Affilie = line.Substring(3, 7),
                    L_Periode = line.Substring(10, 6),
                    N_Num_Assure = line.Substring(16, 9),
                    L_Nom_Prenom = line.Substring(25, 60),
                    N_Enfants = line.Substring(85, 2).ToInt(),
                    N_AF_A_Payer = line.Substring(87, 6).ToDouble(),
                    N_AF_A_Deduire = line.Substring(93, 6).ToDouble(),
                    N_AF_Net_A_Payer = line.Substring(99, 6).ToDouble(),
                };
                result.Add(elt);
            }

            return result;;
        }

        /// <summary>
        /// The grand total is the field-by-field sum of the two group totals. For example, 3
        /// employees in B03 and 10 in B05 give N_Nbr_Salaries 13. The two control strings are
        /// parsed as long before they are added, so each must be a plain integer string.
        /// </summary>
        internal static B_Type_7 GetB06(B_Type_4 b03, B_Type_6 b05, string period)
        {
            return new B_Type_7()
            {
                N_Num_Affilie = AppContext.Current.Company.CNSS,
                L_Periode = period,
                N_Nbr_Salaries = b03.N_Nbr_Salaries + b05.N_Nbr_Salaries,
                N_T_Num_Imma = b03.N_T_Num_Imma + b05.N_T_Num_Imma,
                N_T_Jours_Declares = b03.N_T_Jours_Declares + b05.N_T_Jours_Declares,
                N_T_Salaire_Reel = b03.N_T_Salaire_Reel + b05.N_T_Salaire_Reel,
                N_T_Salaire_Plaf = b03.N_T_Salaire_Plaf + b05.N_T_Salaire_Plaf,
                N_T_Ctr = (long.Parse(b03.N_T_Ctr) + long.Parse(b05.N_T_Ctr)).ToString(),
            };
        }

        /// <summary>
        /// Selects validated bulletins whose employee has a situation set other than WORKING and a
        /// contract type other than Bénévole. GetB04 takes the complementary set of situations, so
        /// each validated non-Bénévole bulletin goes to exactly one of the two lists.
        /// </summary>
        internal static List<B_Type_3> GetB02(List<BulletinCnssViewModel> cnssLineList, string period)
        {
            var result  = new List<B_Type_3>();

            if (cnssLineList != null)
            {
                // Ordered by the CNSS string, so the sort follows text order, not numeric order.
                var items = cnssLineList.Where(a => a.Employee.SituationId.HasValue 
                    && a.Employee.SituationId != EmployeeSituationEnum.WORKING 
                    && a.Employee.ContratTypeId != EmployeeContratTypeEnum.Bénévole && a.IsValidated).OrderBy(a => a.CNSS);
                foreach (var bulletin in items)
                {
                    // Day counts are capped at 26. S_Ctr adds the insured number, the capped days,
                    // both salaries in cents and the situation number. Example: CNSS "123456789",
                    // 20 days, 5000.15 real and 5000.15 ceiling, DECEASED: 123456789 + 20 + 500015
                    // + 500015 + 2 = 124456841. The sum is a double because ToCentim returns
                    // double.
                    var temp = new B_Type_3()
                    {
                        N_Num_Affilie = AppContext.Current.Company.CNSS?.Trim(),
                        L_Periode = period,
                        N_Num_Assure = bulletin.CNSS?.Trim(),
                        L_Nom_Prenom = bulletin.LastName + " " + bulletin.FirstName,
                        N_Enfants = bulletin?.Employee?.ChildrenNumber ?? 0,
                        N_AF_A_Payer = bulletin.FamilyAllowances.ToCentim(),
                        N_AF_A_Deduire = 0,
                        N_AF_Net_A_Payer = 0,
                        N_AF_A_Reverser = 0,
                        N_Jours_Declares = bulletin.NumberOfDays <=26 ? (int) bulletin.NumberOfDays : 26,
                        N_Salaire_Reel = bulletin.SalaryWithOutCeiling.ToCentim(),
                        N_Salaire_Plaf = bulletin.Ceiling.ToCentim(),
                        L_Situation = bulletin.Employee.SituationId.GetSituation(),
                        S_Ctr = (int.Parse(bulletin.CNSS) + (int) 0
                        + (int) (bulletin.NumberOfDays <= 26 ? bulletin.NumberOfDays : 26) + bulletin.SalaryWithOutCeiling.ToCentim() +
                                 bulletin.Ceiling.ToCentim() + bulletin.Employee.SituationId.GetSituationNumber()).ToString(),
                    };
                    result.Add(temp);
                }
            }
            // Never null: when cnssLineList is null the list is simply empty.
            return result;
        }

        /// <summary>
        /// Totals over the B02 rows. N_T_Num_Imma sums the insured numbers as numbers, so
        /// "100000001" and "100000002" give 200000003. An empty list yields zero in every total and
        /// "0" for N_T_Ctr. b02 must not be null.
        /// </summary>
        internal static B_Type_4 GetB03(List<B_Type_3> b02, string period)
        {
            return new B_Type_4()
            {
                L_Periode = period,
                N_Num_Affilie = AppContext.Current.Company.CNSS,
                N_Nbr_Salaries = b02.Count(),
                N_T_Enfants = b02.Sum(a => a.N_Enfants),
                N_T_AF_A_Payer = b02.Sum(a => a.N_AF_A_Payer),
                N_T_Num_Imma = b02.Sum(a => double.Parse(a.N_Num_Assure)),
                N_T_AF_A_Deduire = b02.Sum(a => a.N_AF_A_Deduire),
                N_T_AF_Net_A_Payer = b02.Sum(a => a.N_AF_Net_A_Payer),
                N_T_AF_A_Reverser = b02.Sum(a => a.N_AF_A_Reverser),
                N_T_Jours_Declares = b02.Sum(a => a.N_Jours_Declares),
                N_T_Salaire_Reel = b02.Sum(a => a.N_Salaire_Reel),
                N_T_Salaire_Plaf = b02.Sum(a => a.N_Salaire_Plaf),
                N_T_Ctr = b02.Sum(a => double.Parse(a.S_Ctr)).ToString(),
            };
        }

        /// <summary>
        /// Takes bulletins with no situation or a WORKING situation, again excluding Bénévole
        /// contracts and unvalidated bulletins, in CNSS text order.
        /// </summary>
        internal static List<B_Type_5> GetB04(List<BulletinCnssViewModel> cnssLineList, string period)
        {
            var result = new List<B_Type_5>();
            if (cnssLineList != null)
            {
                var items = cnssLineList.Where( a => (!a.Employee.SituationId.HasValue 
                    || a.Employee.SituationId == EmployeeSituationEnum.WORKING) 
                    && a.Employee.ContratTypeId != EmployeeContratTypeEnum.Bénévole && a.IsValidated).OrderBy(a => a.CNSS).ToList() ;
                foreach (var bulletin in items)
                {
                    var temp = new B_Type_5
                    {
                        N_Num_Affilie = AppContext.Current.Company.CNSS,
                        L_Periode = period,
                        N_Num_Assure = bulletin.CNSS,
                        L_Nom_Prenom = bulletin.LastName + " " + bulletin.FirstName,
                        L_Num_CIN = bulletin.Employee.CIN,
                        N_Nbr_Jours = bulletin.NumberOfDays <= 26 ? (int) bulletin.NumberOfDays : 26,
                        N_Sal_Reel = bulletin.SalaryWithOutCeiling.ToCentim(),
                        N_Sal_Plaf = bulletin.Ceiling.ToCentim(),
                    };
                    // Computed after the initializer so that it reuses the capped day count and
                    // the cent values already stored on temp. Unlike B02, this control has no
                    // situation number added to it.
                    temp.S_Ctr = (int.Parse(bulletin.CNSS) + temp.N_Nbr_Jours + temp.N_Sal_Reel + temp.N_Sal_Plaf).ToString();
                    result.Add(temp);
                }
            }

            return result;
        }

        /// <summary>
        /// Totals over the B04 rows, built the same way as GetB03 but without the child and
        /// allowance totals.
        /// </summary>
        internal static B_Type_6 GetB05(List<B_Type_5> b04, string period)
        {
            return new B_Type_6
            {
                L_Periode = period,
                N_Num_Affilie = AppContext.Current.Company.CNSS,
                N_Nbr_Salaries = b04.Count(),
                N_T_Num_Imma = b04.Sum(a => double.Parse(a.N_Num_Assure)),
                N_T_Jours_Declares = b04.Sum(a => a.N_Nbr_Jours),
                N_T_Salaire_Reel = b04.Sum(a => a.N_Sal_Reel),
                N_T_Salaire_Plaf = b04.Sum(a => a.N_Sal_Plaf),
                N_T_Ctr = b04.Sum(a => double.Parse(a.S_Ctr)).ToString(),
            };
        }

        /// <summary>
        /// Copies A01 field for field. pree.A01 must be set, which requires that the source file
        /// had an A01 line.
        /// </summary>
        internal static B_Type_2 GetB01(Preestablished pree)
        {
            return new B_Type_2
            {
                N_Num_Affilie = pree.A01.N_Num_Affilie,
                L_Periode = pree.A01.L_Periode,
                L_Raison_Sociale = pree.A01.L_Raison_Sociale,
                L_Activite = pree.A01.L_Activite,
                L_Adresse = pree.A01.L_Adresse,
                L_Ville = pree.A01.L_Ville,
                C_Code_Postal = pree.A01.C_Code_Postal,
                C_Code_Agence = pree.A01.C_Code_Agence,
                D_Date_Emission = pree.A01.D_Date_Emission,
                D_Date_Exig = pree.A01.D_Date_Exig,
            };
        }

        private static A_Type_4 GetA03(this List<string> lines)
        {
            // The first line containing the tag is used. All offsets through 64 plus 15 must fit,
            // so the line needs at least 79 characters.
            var line = lines?.FirstOrDefault(a => a.Contains("A03"));
            if (string.IsNullOrEmpty(line)) return null;
            var result = new A_Type_4()
            {
                N_Num_Affilie = line.Substring(3, 7),
                L_Periode = line.Substring(10, 6),
                N_Nbr_Salaries = line.Substring(16, 6).ToInt(),
                N_T_Enfants = line.Substring(22, 6).ToInt(),
                N_T_AF_A_Payer = line.Substring(28, 12).ToDouble(),
                N_T_AF_A_Deduire = line.Substring(40, 12).ToDouble(),
                N_T_AF_Net_A_Payer = line.Substring(52, 12).ToDouble(),
                N_T_Num_Imma = line.Substring(64, 15).ToDouble(),
            };

            return result;
        }

        /// <summary>
        /// Lines come out in this order: B00, B01, every B02, B03, every B04, B05, B06. A missing
        /// single record adds a null entry. B02 and B04 must be set, even if empty, because their
        /// builders return null otherwise and AddRange rejects null.
        /// </summary>
        public static List<string> GetBdsLines(this Bds bds)
        {
            var result = new List<string>();
            result.Add(bds.GetB00Line());
            result.Add(bds.GetB01Line());
            result.AddRange(bds.GetB02Line());
            result.Add(bds.GetB03Line());
            result.AddRange(bds.GetB04Line());
            result.Add(bds.GetB05Line());
            result.Add(bds.GetB06Line());
            return result;
        }

        /// <summary>
        /// 3 + 14 + 2 + 241 = 260 characters, the width shared by every B line, since GetString
        /// always returns exactly the requested width.
        /// </summary>
        public static string GetB00Line(this Bds bds)
        {
            if(bds.B00 == null) return null;
            var line = string.Empty;
            line += "B00";
            line += bds.B00.N_Identif_Transfert.GetString(14);
            line += "B0";
            line += string.Empty.GetString(241);
            return line;
        }

        public static string GetB01Line(this Bds bds)
        {
            // Field widths mirror the A01 offsets read in GetA01, so a parsed A01 copied through
            // GetB01 is written back at the same positions.
            if(bds.B01 == null) return null;
            var line = string.Empty;
            line += "B01";
            line += bds.B01.N_Num_Affilie.GetString(7);
            line += bds.B01.L_Periode.GetString(6);
            line += bds.B01.L_Raison_Sociale.GetString(40);
            line += bds.B01.L_Activite.GetString(40);
            line += bds.B01.L_Adresse.GetString(120);
            line += bds.B01.L_Ville.GetString(20);
            line += bds.B01.C_Code_Postal.GetString(6);
            line += bds.B01.C_Code_Agence.GetString(2);
            line += bds.B01.D_Date_Emission.GetString(8);
            line += bds.B01.D_Date_Exig.GetString(8);
            return line;
        }

        public static List<string> GetB02Line(this Bds bds)
        {
            var result = new List<string>();
            if (bds.B02 == null) return null;
            // The widths add up to 260, ending with 104 spaces of filler.
            foreach (var b02 in bds.B02)
            {
                var line = string.Empty;
                line += "B02";
                line += b02.N_Num_Affilie.GetString(7);
                line += b02.L_Periode.GetString(6);
                line += b02.N_Num_Assure.GetString(9);
                line += b02.L_Nom_Prenom.GetString(60);
                // The "00" format gives two digits for 0 to 99 (3 becomes "03"). A three-digit
                // count is cut to its first two characters by GetString, so 123 becomes "12".
                line += b02.N_Enfants.ToString("00").GetString(2);
                // Cent values from ToCentim are whole doubles, so ToString prints digits only, and
                // they are then zero-padded on the left: 1234 becomes "001234". A value wider than
                // the field keeps its leftmost digits.
                line += b02.N_AF_A_Payer.ToString().GetString(6, ZeroStr, left: true);
                line += b02.N_AF_A_Deduire.ToString().GetString(6, ZeroStr, left: true);
                line += b02.N_AF_Net_A_Payer.ToString().GetString(6, ZeroStr, left: true);
                line += b02.N_AF_A_Reverser.ToString().GetString(6, ZeroStr, left: true);
                line += b02.N_Jours_Declares.ToString("00").GetString(2);
                line += b02.N_Salaire_Reel.ToString().GetString(13, ZeroStr, left: true);
                line += b02.N_Salaire_Plaf.ToString().GetString(9, ZeroStr, left: true);
                line += b02.L_Situation.GetString(2);
                // S_Ctr is already a string and is zero-padded to 19 characters.
                line += b02.S_Ctr.GetString(19, ZeroStr, left: true);
                line += string.Empty.GetString(104);
                result.Add(line);
            }

            return result;
        }
        
        public static string GetB03Line(this Bds bds)
        {
            // The widths add up to 260, with 116 spaces of filler at the end.
            if(bds.B03 == null) return null;
            var line = string.Empty;
            line += "B03";
            line += bds.B03.N_Num_Affilie.GetString(7);
            line += bds.B03.L_Periode.GetString(6);
            line += bds.B03.N_Nbr_Salaries.ToString().GetString(6, ZeroStr, left: true);
            line += bds.B03.N_T_Enfants.ToString().GetString(6, ZeroStr, left: true);
            line += bds.B03.N_T_AF_A_Payer.ToString().GetString(12, ZeroStr, left: true);
            line += bds.B03.N_T_AF_A_Deduire.ToString().GetString(12, ZeroStr, left: true);
            line += bds.B03.N_T_AF_Net_A_Payer.ToString().GetString(12, ZeroStr, left: true);
            line += bds.B03.N_T_Num_Imma.ToString().GetString(15, ZeroStr, left: true);
            line += bds.B03.N_T_AF_A_Reverser.ToString().GetString(12, ZeroStr, left: true);
            line += bds.B03.N_T_Jours_Declares.ToString().GetString(6, ZeroStr, left: true);
            line += bds.B03.N_T_Salaire_Reel.ToString().GetString(15, ZeroStr, left: true);
            line += bds.B03.N_T_Salaire_Plaf.ToString().GetString(13, ZeroStr, left: true);
            // N_T_Ctr is already a string, so ToString returns it unchanged.
            line += bds.B03.N_T_Ctr.ToString().GetString(19, ZeroStr, left: true);
            line += string.Empty.GetString(116);
            return line;
        }

        public static List<string> GetB04Line(this Bds bds)
        {
            var result = new List<string>();
            if (bds.B04 == null) return null;
            // The widths add up to 260, with 124 spaces of filler at the end.
            foreach (var b04 in bds.B04)
            {
                var line = string.Empty;
                line += "B04";
                line += b04.N_Num_Affilie.GetString(7);
                line += b04.L_Periode.GetString(6);
                line += b04.N_Num_Assure.GetString(9);
                line += b04.L_Nom_Prenom.GetString(60);
                line += b04.L_Num_CIN.GetString(8);
                // Zero-padding to width 2 gives the same result as the "00" format used in B02: 7
                // becomes "07".
                line += b04.N_Nbr_Jours.ToString().GetString(2, ZeroStr, left: true);
                line += b04.N_Sal_Reel.ToString().GetString(13, ZeroStr, left: true);
                line += b04.N_Sal_Plaf.ToString().GetString(9, ZeroStr, left: true);
                line += b04.S_Ctr.GetString(19, ZeroStr, left: true);
                line += string.Empty.GetString(124);
                result.Add(line);
            }

            return result;
        }

        public static string GetB05Line(this Bds bds)
        {
            // B05 and B06 share one layout, and each adds 170 spaces of filler to reach 260
            // characters.
            if(bds.B05 == null) return null;
            var line = string.Empty;
            line += "B05";
            line += bds.B05.N_Num_Affilie.GetString(7);
            line += bds.B05.L_Periode.GetString(6);
            line += bds.B05.N_Nbr_Salaries.ToString().GetString(6, ZeroStr, left: true);
            line += bds.B05.N_T_Num_Imma.ToString().GetString(15, ZeroStr, left: true);
            line += bds.B05.N_T_Jours_Declares.ToString().GetString(6, ZeroStr, left: true);
            line += bds.B05.N_T_Salaire_Reel.ToString().GetString(15, ZeroStr, left: true);
            line += bds.B05.N_T_Salaire_Plaf.ToString().GetString(13, ZeroStr, left: true);
            line += bds.B05.N_T_Ctr.ToString().GetString(19, ZeroStr, left: true);
            line += string.Empty.GetString(170);
            return line;
        }

        public static string GetB06Line(this Bds bds)
        {
            // Same layout as B05, filled from the grand totals built by GetB06.
            if(bds.B06 == null) return null;
            var line = string.Empty;
            line += "B06";
            line += bds.B06.N_Num_Affilie.GetString(7);
            line += bds.B06.L_Periode.GetString(6);
            line += bds.B06.N_Nbr_Salaries.ToString().GetString(6, ZeroStr, left: true);
            line += bds.B06.N_T_Num_Imma.ToString().GetString(15, ZeroStr, left: true);
            line += bds.B06.N_T_Jours_Declares.ToString().GetString(6, ZeroStr, left: true);
            line += bds.B06.N_T_Salaire_Reel.ToString().GetString(15, ZeroStr, left: true);
            line += bds.B06.N_T_Salaire_Plaf.ToString().GetString(13, ZeroStr, left: true);
            line += bds.B06.N_T_Ctr.ToString().GetString(19, ZeroStr, left: true);
            line += string.Empty.GetString(170);
            return line;
        }

        /// <summary>
        /// Cents are truncated, not rounded: 12.345 becomes 1234. The product's floating error is
        /// rounded off first, so 5000.15 gives 500015, not 500014. The result is a whole number held
        /// in a double, so ToString prints it with no decimal point.
        /// </summary>
        private static double ToCentim(this double num)
        {
            return (int)System.Math.Round(num * 100, 4);
        }

        /// <summary>
        /// Returns exactly length characters. A null input gives all spaces, even when strRp is
        /// '0'. Equal length returns the string unchanged, longer is cut on the right, and shorter
        /// is padded. Examples: ("AB", 5) gives "AB   ", ("42", 6, '0', left) gives "000042", and
        /// ("ABCDEFG", 3) gives "ABC".
        /// </summary>
        private static string GetString(this string str, int length, char strRp = ' ', bool left = false)
        {
            if (str == null) return string.Empty.GetString(length);
            if (str.Length == length) return str;
            if (str.Length > length) return str.Substring(0, length);
            
            return left ? new string(strRp,length - str.Length) + str : str + new string(strRp,length - str.Length);
        }

        /// <summary>
        /// Collapses each run of two or more spaces into one space. Tabs are not touched and the
        /// ends are not trimmed, so "A   B " becomes "A B ". A null input makes Regex.Replace
        /// throw.
        /// </summary>
        internal static string GetTrimString(this string str)
        {
            System.Text.RegularExpressions.RegexOptions options = System.Text.RegularExpressions.RegexOptions.None;
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("[ ]{2,}", options);
            return regex.Replace(str, " ");
        }

        /// <summary>
        /// Two-letter situation code for the L_Situation field. A null or unlisted situation gives
        /// an empty string, which GetString later writes as two spaces.
        /// </summary>
        private static string GetSituation(this EmployeeSituationEnum? situation)
        {
            if (!situation.HasValue || !SitDico.ContainsKey(situation.Value)) return string.Empty;
            return SitDico[situation.Value];
        }
        
        /// <summary>
        /// Situation number added into the B02 control sum. A null or unlisted situation
        /// contributes 0.
        /// </summary>
        private static int GetSituationNumber(this EmployeeSituationEnum? situation)
        {
            if (!situation.HasValue || !SitNumDico.ContainsKey(situation.Value)) return 0;
            return SitNumDico[situation.Value];
        }

        /// <summary>
        /// Codes for the non-working situations; WORKING has no entry, since GetB02 never looks it
        /// up.
        /// </summary>
        private static readonly Dictionary<EmployeeSituationEnum,string> SitDico = new Dictionary<EmployeeSituationEnum, string>(){
            {EmployeeSituationEnum.OUTGOING, "SO"},
            {EmployeeSituationEnum.DECEASED, "DE"},
            {EmployeeSituationEnum.MATERNITY, "IT"},
            {EmployeeSituationEnum.DISEASE, "IL"},
            {EmployeeSituationEnum.WORK_ACCIDENT, "AT"},
            {EmployeeSituationEnum.MaintainedWithoutPay, "MS"},
            {EmployeeSituationEnum.OCCUPATIONAL_DISEASE, "MP"}};

        /// <summary>
        /// Keyed by the same seven situations as SitDico. The numbers run 1 to 5, then 7 and 8.
        /// </summary>
        private static readonly Dictionary<EmployeeSituationEnum,int> SitNumDico = new Dictionary<EmployeeSituationEnum, int>(){{EmployeeSituationEnum.OUTGOING, 1},
            {EmployeeSituationEnum.DECEASED, 2},
            {EmployeeSituationEnum.MATERNITY, 3},
            {EmployeeSituationEnum.DISEASE, 4},
            {EmployeeSituationEnum.WORK_ACCIDENT, 5},
            {EmployeeSituationEnum.MaintainedWithoutPay, 7},
            {EmployeeSituationEnum.OCCUPATIONAL_DISEASE, 8}};
    }
}
