/*
 * Supplies the payroll screens with fixed pick lists of value and text pairs, and the helpers that
 * read them back. Each list method builds a new DSelectItem list on every call. The text lookups
 * (GetFamilySituation, GetContractType, GetPaymentType, GetRaisnText) rebuild those same lists and
 * match on Value, so an enum's integer must equal a list Value to get any text. The file also
 * sorts contract types into internal, external and exemption groups, computes indemnity hours from
 * years of service, runs an update check, and reads and writes network settings in the registry,
 * where IsNetwork is the only method here that sets the registry path.
 */
namespace MiteNia.WPF.Paie.Helper
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Net;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;
    using Newtonsoft.Json;
    using MiteNia.Common.Configuration;
    using MiteNia.Common.Log;
    using MiteNia.Common.Util;
    using MiteNia.Common.WPF;
    using MiteNia.Paie.Service.Data;
    using MiteNia.Paie.Service.Data.Enum;
    using MiteNia.WPF.Paie.ViewModel;
    using MiteNia.WPF.Paie.Views;
    using Xceed.Wpf.Toolkit;

    /// <summary>
    /// Consists as an entity to manage App Helpers.
    /// </summary>
    public static class AppHelper
    {
        #region static methods

        /// <summary>
        /// Gets the list status juridique.
        /// </summary>
        /// <returns>List of select Items</returns>
        internal static List<DSelectItem> GetListStatusJuridique()
        {
            // Value is the integer stored for the legal status, and Text comes from the localized
            // Statuts resources, so labels follow the UI culture while the codes stay fixed.
            var list = new List<DSelectItem>()
            {
                new DSelectItem(){Value=1,Text = Resources.Statuts.PERSONNEPHYSQUELabel},
                new DSelectItem(){Value=2,Text = Resources.Statuts.SARLAAULabel},
                new DSelectItem(){Value=3,Text = Resources.Statuts.SARLLabel},
                new DSelectItem(){Value=4,Text = Resources.Statuts.GIELabel},
                new DSelectItem(){Value=5,Text = Resources.Statuts.SNCLabel},
                new DSelectItem(){Value=6,Text = Resources.Statuts.SASLabel},
                new DSelectItem(){Value=7,Text = Resources.Statuts.SALabel},
                new DSelectItem(){Value=8,Text = Resources.Statuts.AUTRELabel},
            };

            return list;
        }

        internal static List<DSelectItem> FamilySituationsList()
        {
            // Values 1 to 4 are the ones GetFamilySituation matches, by casting
            // FamilySituationEnum to int.
            return new List<DSelectItem>()
            {
                new DSelectItem() {Value = 1, Text = Resources.Statuts.CELIBATAIRELabel},
                new DSelectItem() {Value = 2, Text = Resources.Statuts.MARIELabel},
                new DSelectItem() {Value = 3, Text = Resources.Statuts.DEVORCELabel},
                new DSelectItem() {Value = 4, Text = Resources.Statuts.VEUFLabel},
            };
        }

        internal static List<DSelectItem> HolidaysRaisonsList()
        {
            // Display order is not value order: 7 and 8 come before 5 and 6. GetRaisnText looks
            // items up by Value, so reordering entries changes only the order shown in the UI.
            return new List<DSelectItem>()
            {
                new DSelectItem() {Value = 0, Text = "Congés payés"},
                new DSelectItem() {Value = 1, Text = "Congés payés non pris"},
                new DSelectItem() {Value = 2, Text = "Congés sans solde"},
                new DSelectItem() {Value = 3, Text = "Absence autorisé"},
                new DSelectItem() {Value = 4, Text = "Mariage"},
                new DSelectItem() {Value = 7, Text = "Naissance"},
                new DSelectItem() {Value = 8, Text = "Exceptionnel"},
                new DSelectItem() {Value = 5, Text = "Maladie"},
                new DSelectItem() {Value = 6, Text = "Autre"},
            };
        }

        internal static string GetShortName(this FamilySituationEnum? familysituation)
        {
            // A null situation gives an empty string instead of a code.
            if (!familysituation.HasValue)
                return "";
            // Any enum value without a case here falls through to the empty string below, the same
            // result as null.
            switch (familysituation)
            {
                case FamilySituationEnum.SINGLE:
                    return "C";

                case FamilySituationEnum.MARRIED:
                    return "M";
                case FamilySituationEnum.DIVORCED:
                    return "D";
                case FamilySituationEnum.WIDOWER:
                    return "V";
            }

            return "";
        }

        /// <summary>
        /// Gets the list employe categorie.. payment type
        /// </summary>
        /// <returns></returns>
        internal static List<DSelectItem> GetListEmployeCategorie()
        {
            // GetPaymentType casts PaymentTypeEnum to int and looks it up in this list, so 0 to 3
            // are the only payment codes that get a label.
            return new List<DSelectItem>()
            {
                new DSelectItem(){Value = 0, Text = "Journalier"},
                new DSelectItem(){Value=1,Text = Resources.Statuts.SEMAINELabel},
                new DSelectItem(){Value=2,Text = Resources.Statuts.QUANZAINELabel},
                new DSelectItem(){Value=3,Text = Resources.Statuts.MENSUELLabel},
            };
        }

        /// <summary>
        /// Gets the list type contrats.
        /// </summary>
        /// <returns>List of select Items</returns>
        internal static List<DSelectItem> GetListTypeContrats()
        {
            // Entries are shown in this order but identified by Value (1 to 12). GetContractType
            // finds the label by casting EmployeeContratTypeEnum to int, so these numbers have to
            // match that enum.
            return new List<DSelectItem>()
            {
                new DSelectItem(){Value = 1, Text = Resources.Statuts.PERMANENTLabel},
                new DSelectItem(){Value = 2, Text = Resources.Statuts.STAGIAIRELabel},
                new DSelectItem() {Value = 5, Text = "Anapec I"},
                new DSelectItem() {Value = 6, Text = "Anapec II"},
                new DSelectItem() {Value = 7, Text = "Anapec III"},
                new DSelectItem() {Value = 8, Text = "Tahfiz"},
                new DSelectItem(){Value = 3, Text = Resources.Statuts.OCCASIONNELLabel},
                new DSelectItem(){Value = 4, Text = Resources.Statuts.EXONERELabel},
                new DSelectItem(){Value=9,Text = Resources.Statuts.IDMAJ},
                new DSelectItem(){Value=10,Text = Resources.Statuts.IncomeTaxeExempt},
                new DSelectItem(){Value=11,Text = Resources.Statuts.TemporaryTeacher},
                new DSelectItem(){Value=12,Text = Resources.Statuts.PhdStudent},
            };
        }

        internal static List<DSelectItem> GetIndemnityBonusTypes()
        {
            // Prime is listed first with Value 2, Indémnité second with Value 1. The UI order and
            // the stored code are independent.
            return new List<DSelectItem>()
            {
                new DSelectItem(){Value = 2, Text = "Prime"},
                new DSelectItem() {Value = 1, Text = "Indémnité"},
            };
        }

        internal static List<DSelectItem> GetLoansTypes()
        {
            // Values come from LoanEnum casts, so the list stays in step with that enum if its
            // numbers change.
            return new List<DSelectItem>()
            {
                new DSelectItem(){Text="Prêt",Value=(int) LoanEnum.Loan},
                new DSelectItem(){Text="Avance",Value=(int) LoanEnum.Advance},
            };
        }

        internal static List<DSelectItem> GetHolidayTypes()
        {
            // Each Value is a HolidayTypeEnum cast, marking a full day or one half of it.
            return new List<DSelectItem>()
            {
                new DSelectItem(){Text="Journée entière",Value=(int) HolidayTypeEnum.WholeDay},
                new DSelectItem(){Text="Matin",Value=(int) HolidayTypeEnum.Morning},
                new DSelectItem(){Text="Aprés-midi",Value=(int) HolidayTypeEnum.Afternoon},
            };
        }

        internal static List<DSelectItem> GetHomeLoanTypes()
        {
            // The Non Social label maps to HomeLoanEnum.Main and Social maps to Economic.
            return new List<DSelectItem>()
            {
                new DSelectItem(){Text="Non Social ",Value=(int) HomeLoanEnum.Main},
                new DSelectItem(){Text="Social",Value=(int) HomeLoanEnum.Economic},
            };
        }

        internal static List<DSelectItem> GetRoundList()
        {
            // Only Value is stored. Text is the label shown in the selector.
            return new List<DSelectItem>()
            {
                new DSelectItem(){Text="Pas d'arrondi",Value=0},
                new DSelectItem(){Text="0.01 cts",Value=10},
                new DSelectItem(){Text="0.02 cts",Value=20},
                new DSelectItem(){Text="0.50 cts",Value=50},
                new DSelectItem(){Text="1.00 DH",Value=100},
                new DSelectItem(){Text="5.00 DH",Value=500},
            };
        }


        internal static List<DSelectItem> GetMonthsList()
        {
            // Each Text comes from GetMonthsName, so month labels follow the current culture while
            // the Value stays the MonthsEnum number.
            return new List<DSelectItem>()
            {
                new DSelectItem(){Text=GetMonthsName(MonthsEnum.January),Value=(int)MonthsEnum.January},
                new DSelectItem(){Text=GetMonthsName(MonthsEnum.February),Value=(int)MonthsEnum.February},
                new DSelectItem(){Text=GetMonthsName(MonthsEnum.March),Value=(int)MonthsEnum.March},
                new DSelectItem(){Text=GetMonthsName(MonthsEnum.April),Value=(int)MonthsEnum.April},
                new DSelectItem(){Text=GetMonthsName(MonthsEnum.May),Value=(int)MonthsEnum.May},
                new DSelectItem(){Text=GetMonthsName(MonthsEnum.June),Value=(int)MonthsEnum.June},
                new DSelectItem(){Text=GetMonthsName(MonthsEnum.July),Value=(int)MonthsEnum.July},
                new DSelectItem(){Text=GetMonthsName(MonthsEnum.August),Value=(int)MonthsEnum.August},
                new DSelectItem(){Text=GetMonthsName(MonthsEnum.September),Value=(int)MonthsEnum.September},
                new DSelectItem(){Text=GetMonthsName(MonthsEnum.October),Value=(int)MonthsEnum.October},
                new DSelectItem(){Text=GetMonthsName(MonthsEnum.November),Value=(int)MonthsEnum.November},
                new DSelectItem(){Text=GetMonthsName(MonthsEnum.December),Value=(int)MonthsEnum.December}

            };
        }

        internal static string GetMonthsName(MonthsEnum months)
        {
            // All is not a calendar month, so it gets a fixed label before any date formatting is
            // tried.
            if (months == MonthsEnum.All)
                return "Tout";

            // The enum's integer is passed as the month number. DateTimeFormatInfo.GetMonthName
            // accepts only 1 to 13 and throws outside that range. ToTitleCase capitalizes names
            // that some cultures return in lower case, for example janvier becomes Janvier under
            // French.
            return CultureInfo.CurrentCulture.TextInfo.ToTitleCase(CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName((int) months));
        }

        internal static double Percent(this double value)
        {
            // Turns a percentage into a factor, for example 15.0.Percent() gives 0.15.
            return value / 100.0;
        }


        internal static bool IsIntern(this Employee employee)
        {
            // Matches against the static InternTypes list. A null ContratTypeId is not in the
            // list, so it gives false.
            return InternTypes.Contains(employee.ContratTypeId);
        }

        internal static bool IsOccasional(this Employee employee)
        {
            // OCCASIONAL, TemporaryTeacher and PhdStudent count as external. A null contract type
            // gives false here and in IsIntern, so it belongs to neither group.
            return ExternalTypes.Contains(employee.ContratTypeId);
        }

        internal static bool IsPermanent(this Employee employee)
        {
            // Only an exact PERMANENT match passes. ANAPEC and the other internal types are false
            // here even though IsIntern returns true for them.
            return employee.ContratTypeId == EmployeeContratTypeEnum.PERMANENT;
        }

        internal static bool IsTrainee(this Employee employee)
        {
            return employee.ContratTypeId == EmployeeContratTypeEnum.TRAINEE;
        }

        /// <summary>
        /// This is a smaller set than GetEmployeeSituation. It holds only the reasons an employee
        /// stops working, with no INCOMING, WORKING or MaintainedWithoutPay entries.
        /// </summary>
        internal static List<DSelectItem> GetStopWorkingSituation() => new List<DSelectItem>()
        {
            new DSelectItem() { Value = (int)EmployeeSituationEnum.OUTGOING, Text = "Sortant" }, 
            new DSelectItem() { Value = (int)EmployeeSituationEnum.DISEASE, Text = "Maladie" }, 
            new DSelectItem() { Value = (int)EmployeeSituationEnum.MATERNITY, Text = "Maternité" }, 
            new DSelectItem() { Value = (int)EmployeeSituationEnum.WORK_ACCIDENT, Text = "Accident de travail" }, 
            new DSelectItem() { Value = (int)EmployeeSituationEnum.OCCUPATIONAL_DISEASE, Text = "Maladie professionnelle" }, 
            new DSelectItem() { Value = (int)EmployeeSituationEnum.DECEASED, Text = "Décédé" }, 
            new DSelectItem() { Value = (int)EmployeeSituationEnum.OTHER, Text = "Autre" }
        };

        /// <summary>
        /// The same EmployeeSituationEnum codes as the stop list, but most labels here read as
        /// leave types, for example DISEASE shows as Congé de maladie.
        /// </summary>
        internal static List<DSelectItem> GetEmployeeSituation() => new List<DSelectItem>()
        {
            new DSelectItem() { Value = (int)EmployeeSituationEnum.INCOMING, Text = "Entrant" },
            new DSelectItem() { Value = (int)EmployeeSituationEnum.WORKING, Text = "Actif" },
            new DSelectItem() { Value = (int)EmployeeSituationEnum.OUTGOING, Text = "Sortant" },
            new DSelectItem() { Value = (int)EmployeeSituationEnum.DISEASE, Text = "Congé de maladie" },
            new DSelectItem() { Value = (int)EmployeeSituationEnum.MATERNITY, Text = "Congé de maternité" },
            new DSelectItem() { Value = (int)EmployeeSituationEnum.WORK_ACCIDENT, Text = "Congé d'accident de travail" },
            new DSelectItem() { Value = (int)EmployeeSituationEnum.OCCUPATIONAL_DISEASE, Text = "Congé de maladie professionnelle" },
            new DSelectItem() { Value = (int)EmployeeSituationEnum.MaintainedWithoutPay, Text = "Maintenu sans salaire" },
            new DSelectItem() { Value = (int)EmployeeSituationEnum.DECEASED, Text = "Décédé" },
            new DSelectItem() { Value = (int)EmployeeSituationEnum.OTHER, Text = "Autre" }
        };

        /// <summary>
        /// Checks for update.
        /// </summary>
        /// <param name="result">if set to <c>true</c> [result].</param>
        /// <returns>true</returns>
        public static async Task<bool> CheckForUpdate(bool result = false)
        {
            // Always returns true, whether or not an update exists or the check fails. When result
            // is true and a newer version exists, it returns before the dialog is shown.
            try
            {
                // The content-type header is set before the request and sent with the download.
                var wb = new WebClient();
                wb.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";

                // The update URL comes from app settings with an empty default. Any failure here
                // or in deserialization falls to the catch block, which only logs the error.
                var json = await wb.DownloadStringTaskAsync(SMConfigurationManager.GetAppSettingsToString("MiteniaUpdateUrl", string.Empty));
                var infos = JsonConvert.DeserializeObject<UpdateInfo>(json);
                var current = SMConfigurationManager.GetAppSettingsToString("Version", "1.0.0");

                // The dialog is only considered when the published version compares as Later than
                // the configured current version. Equal or older versions skip it.
                if (Utility.CompareVersions(infos.Version, current) == VersionEnum.Later)
                {
                    if (result)
                    {
                        return true;
                    }



                    // ShowDialog is modal, so the method does not continue until the user closes
                    // the update window.
                    var diag = new AskForUpdate(infos);
                    diag.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                // Errors are logged under the payroll WPF project and then swallowed, so callers
                // never see an exception from this method.
                Logger.TraceLog(LProjectEnum.PAIE_WPF, ex);
            }

            return true;
        }

        internal static bool IsNetwork()
        {
            // The global registry path is set here before the read. SetNetwork, SetNetworkAddress,
            // SetDbServer and the getters below do not set it, so they use whatever path is
            // current.
            Registry.RegistryGlobalPath = @"Software\MiteNia\G-Suite";
            var res = Registry.GetValue<string>("IsPaieNetwork");

            // A missing value gives null and so false. Any stored text other than true, in any
            // letter case, also gives false.
            return res?.Equals("true", StringComparison.InvariantCultureIgnoreCase) ?? false;
        }

        internal static void SetNetwork(bool status)
        {
            // Writes the lowercase text true or false that IsNetwork reads back.
            Registry.SetValue("IsPaieNetwork", status ? "true" : "false");
        }

        internal static void SetNetworkAddress(string url)
        {
            // The value is stored as given, with no check that it is a valid address.
            Registry.SetValue("PaieNetworkUrl", url);
        }

        internal static void SetDbServer(string server)
        {
            Registry.SetValue("DbServer", server);
        }

        internal static string GetNetworkAddress()
        {
            // Reads the same PaieNetworkUrl name that SetNetworkAddress writes.
            return Registry.GetValue<string>("PaieNetworkUrl");
        }
        internal static string GetDbServer()
        {
            return Registry.GetValue<string>("DbServer");
        }
        #endregion
        #region FamilySituation

        /// <summary>
        /// The list holds nullable values so it can be checked directly against
        /// Employee.ContratTypeId. OCCASIONAL, TemporaryTeacher and PhdStudent are absent because
        /// they make up ExternalTypes.
        /// </summary>
        private static readonly List<EmployeeContratTypeEnum?> InternTypes =
            new List<EmployeeContratTypeEnum?>
            {
                    EmployeeContratTypeEnum.PERMANENT, EmployeeContratTypeEnum.TRAINEE, EmployeeContratTypeEnum.ANAPEC_I,
                    EmployeeContratTypeEnum.ANAPEC_II, EmployeeContratTypeEnum.ANAPEC_III, EmployeeContratTypeEnum.TAHFIZ, EmployeeContratTypeEnum.EXEMPT, EmployeeContratTypeEnum.IDMAJ, EmployeeContratTypeEnum.IncomeTaxeExempt
            };

        private static readonly List<EmployeeContratTypeEnum?> ExternalTypes = new List<EmployeeContratTypeEnum?>
            {EmployeeContratTypeEnum.OCCASIONAL, EmployeeContratTypeEnum.TemporaryTeacher, EmployeeContratTypeEnum.PhdStudent};
        internal static string GetFamilySituation(FamilySituationEnum familySituation)
        {
            // Rebuilds the family list and returns null when no item has a matching Value.
            return FamilySituationsList().FirstOrDefault(a => a.Value == (int)familySituation)?.Text;
        }
        #endregion

        #region ContratType 2015

        internal static string GetContractType(EmployeeContratTypeEnum contract)
        {
            // Returns null for a contract whose integer is not among the Values in
            // GetListTypeContrats.
            return GetListTypeContrats().FirstOrDefault(a => a.Value == (int)contract)?.Text;
        }
        #endregion

        internal static string GetPaymentType(PaymentTypeEnum type)
        {
            // A PaymentTypeEnum outside 0 to 3 finds no item and returns null.
            return GetListEmployeCategorie().FirstOrDefault(a => a.Value == (int)type)?.Text;
        }
        /// <summary>
        /// The hours per year rise with each five-year band of service: 96 for years 0 to 5, 144
        /// for 5 to 10, 192 for 10 to 15, and 240 for everything past 15.
        /// </summary>
        internal static double GetIndemintyHours(double years)
        {
            var hours = new[] {96, 144, 192, 240};
            // i is the band the last year falls in, and res is how many years lie inside that
            // band.
            var i = (int) (years/5);
            var res = years%5;
            // Past the last band, all years beyond 15 go into the 240-hour band. For 23 years this
            // gives i = 3 and res = 8.
            if (i > hours.Length - 1)
            {
                res = years - 5 * (hours.Length - 1);
                i = hours.Length - 1;
            }
            var total = 0.0;
            // Walks from the top band down. The top band counts its partial years, and every lower
            // band counts as a full 5 years. For 12 years this gives 2×192 + 5×144 + 5×96 = 1584.
            // For 23 years it gives 8×240 + 960 + 720 + 480 = 4080. Zero years gives 0.
            while (i >= 0)
            {
                total += res * hours[i--];
                res = 5;
            }

            return total;
        }

        internal static string GetRaisnText(int raison)
        {
            // Matches the raw reason code against HolidaysRaisonsList and returns null for a code
            // that is not listed.
            return HolidaysRaisonsList().FirstOrDefault(a => a.Value == raison)?.Text;
        }

        /// <summary>
        /// Value 0 means annual regularization and 1 means monthly.
        /// </summary>
        internal static List<DSelectItem> GetRegularizationTypeList()=> new List<DSelectItem>()
        {
            new DSelectItem(){Value=0,Text="Annuelle"},
            new DSelectItem(){Value=1,Text="Mensuelle"}
        };

        /// <summary>
        /// Value 0 selects a payslip with the employee share only. Value 1 adds the employer share.
        /// </summary>
        internal static List<DSelectItem> GetBulletinsModelsList() => new List<DSelectItem>()
        {
            new DSelectItem(){Value=0,Text="Part salariale"},
            new DSelectItem(){Value=1,Text="Part sal. + Part pat."}
        };

        internal static bool IsEmployerCnssPartExempt(this EmployeeContratTypeEnum? contract)
        {
            // Only TAHFIZ and IDMAJ free the employer from the CNSS share. A null contract gives
            // false.
            var types = new List<EmployeeContratTypeEnum?>() { EmployeeContratTypeEnum.TAHFIZ, EmployeeContratTypeEnum.IDMAJ };

            return types.Contains(contract);
        }

        internal static bool IsEmployerAmoPartExempt(this EmployeeContratTypeEnum? contract)
        {
            // The same two types as the CNSS employer check, kept as a separate list so the AMO
            // rule can change on its own.
            var types = new List<EmployeeContratTypeEnum?>() { EmployeeContratTypeEnum.TAHFIZ, EmployeeContratTypeEnum.IDMAJ };

            return types.Contains(contract);
        }

        internal static bool IsCNSSExempt(this EmployeeContratTypeEnum? contract)
        {
            // These are not the same as the income tax set. ANAPEC_III is CNSS-exempt here but
            // absent from IsIncomeTaxeExempt, while TAHFIZ is in that set and not in this one.
            var types = new List<EmployeeContratTypeEnum?>() { EmployeeContratTypeEnum.ANAPEC_I, EmployeeContratTypeEnum.ANAPEC_II, EmployeeContratTypeEnum.ANAPEC_III, EmployeeContratTypeEnum.TRAINEE, EmployeeContratTypeEnum.EXEMPT };

            return types.Contains(contract);
        }

        internal static bool IsIncomeTaxeExempt(this EmployeeContratTypeEnum? contract)
        {
            // IncomeTaxeExempt and TAHFIZ count here. IDMAJ and ANAPEC_III do not.
            var types = new List<EmployeeContratTypeEnum?>() { EmployeeContratTypeEnum.ANAPEC_I, EmployeeContratTypeEnum.ANAPEC_II, EmployeeContratTypeEnum.TRAINEE, EmployeeContratTypeEnum.EXEMPT, EmployeeContratTypeEnum.TAHFIZ, EmployeeContratTypeEnum.IncomeTaxeExempt };

            return types.Contains(contract);
        }

        internal static int GetRandom()
        {
            // Each call creates a new Random seeded from the clock, and Next excludes its upper
            // bound. Results therefore range from int.MinValue + 1 to int.MaxValue - 1.
            var r = new Random();

            return r.Next(int.MinValue + 1, int.MaxValue);
        }
    }
}
