/*
 * Holds the application-wide values in one place: exact-text keys, menu identifiers, user
 * messages, report file names, dialog filters, spreadsheet column positions and fixed GUIDs.
 * Members written with => are computed on each access. So the settings read through
 * SMConfigurationManager (version, feature flag, network mode, base URL) reflect the configuration
 * at the moment of each read, not at startup. Icome_Taxe_Deduction_Amount also depends on the
 * exercice held by AppContext.Current, so its value can change when another exercice is opened.
 */
using System;
using System.Reflection;
using MiteNia.Common.Configuration;
using MiteNia.Common.Log;
using MiteNia.Common.Util;
using MiteNia.WPF.Paie.Helper;

namespace MiteNia.WPF.Paie
{
    internal static class Constant
    {
        /// <summary>
        /// Identifies this application to Logger.TraceLog, as App does for each exception it logs.
        /// </summary>
        internal static LProjectEnum Project => LProjectEnum.PAIE_WPF;
        /// <summary>
        /// The false argument is the default used when the Feature.CredsAutoSet.enabled setting is
        /// absent.
        /// </summary>
        internal static bool FeatureCredsAutoSetEnabled => SMConfigurationManager.GetAppSettingsToBool("Feature.CredsAutoSet.enabled", false);
        /// <summary>
        /// Readers of these key strings compare them as exact text. Changing a value, not just the
        /// constant's name, breaks any pairing made with the old text.
        /// </summary>
        internal const string Image_Viewer_SelectedPathKey = "ImageViewerSelectedPath";
        internal const string SelectedUserKey = "SelectedUser";
        public const string GestionPaieTitle = "MiteNia gestion de la paie";
        /// <summary>
        /// Falls back to 1.0.0 when the Version setting is missing. AboutDialog shows this value
        /// after the word Version.
        /// </summary>
        public static string GestionPaieVersion => SMConfigurationManager.GetAppSettingsToString("Version", "1.0.0");
        /// <summary>
        /// A string.Format item in which N2 gives two decimals with group separators. For example,
        /// 1234.5 becomes 1,234.50 under a culture that groups with commas. Being a static field
        /// rather than a const, any assignment changes the format for every later reader.
        /// </summary>
        public static string StringFormat = "{0:N2}";
        /// <summary>
        /// A relative subkey path. The registry hive it is opened under is chosen by whoever uses
        /// it.
        /// </summary>
        internal const string RegistrySubKeyPath = @"Software\MiteNia\G-Suite";
        /// <summary>
        /// A composite format in which {0} is replaced by a host name. The port and service path
        /// stay fixed.
        /// </summary>
        internal const string SmartWcfAddress = "http://{0}:8939/MiteNia.Paie.Service/all/";
        internal const string AllTitle = "Tout";
        internal const string AppViewModelKey = "AppViewModel";
        internal const string SelectedEmployeeKey = "SelectedEmployee";
        internal const string SelectedStopWrokingKey = "SelectedStopWroking";
        internal const string SelectedHolidayKey = "SelectedHoliday";
        internal const string SelectedEmployeeForBulletinKey = "SelectedEmployeeForBulletin";
        internal const string SelectedEmployeeForSimulationKey = "SelectedEmployeeForSimulation";
        internal const string SelectedEmployeeBulletinKey = "SelectedEmployeeBulletin";
        internal const string SelectedEmployeeExerciceHolidayKey = "SelectedEmployeeExerciceHoliday";
        internal const string CallBackKey = "CallBack";
        /// <summary>
        /// User-facing French texts shown as written. The emoji prefixes are part of each string.
        /// </summary>
        internal const string SaveSuccessMessage = "💾 Vos informations ont été enregistrées avec succès.";
        internal const string SaveErrorMessage = "⚠️ L'opération n'a pas réussi, contacter l'administrateur svp !!!";
        internal const string OperationSuccessMessage = "✅ Votre operation a bien réussi";
        internal const string TechnicalErrorMessage = "🧑🏻‍💻 Un problème technique empêche actuellement le bon fonctionnement de votre application, Merci de contactez votre administrateur.";
        internal const string ActionCommandKey = "ActionCommand";
        /// <summary>
        /// This is the name of the setting that IsANetworkApplication reads, not a flag in itself.
        /// </summary>
        internal const string IsANetworkApplicationType = "IsANetworkApplicationType";
        internal const string MiteNiaPaieServiceEndPoint = "BasicHttpBinding_IMiteNiaPaieService";
        internal const double Icome_Taxe_Deduction_Max = 6;
        /// <summary>
        /// Returns 41.666… when the current exercice starts on or after a fixed cutoff date, and
        /// otherwise OccationnelsIncomeTaxRate, 30.0. If AppContext.Current or its Exercice is
        /// null, the lifted comparison with null is false, so 30.0 is returned.
        /// </summary>
        internal static double Icome_Taxe_Deduction_Amount => AppContext.Current?.Exercice?.StartDate >= new DateTime(2024, 12, 31) ? 41.66666666666666666666666667 : OccationnelsIncomeTaxRate;
        internal const int NumberOfMonths = 12;
        internal const string ReportViewerViewModelKey = "ReportViewerViewModel";
        /// <summary>
        /// Report file names in the form prefix.name.rdlc. The prefix groups them as Bulletin,
        /// Divers, States or Certificate.
        /// </summary>
        internal const string BulletinReport_Model_01 = "Bulletin.bulletin_model_01.rdlc";
        internal const string BulletinReport_Model_02 = "Bulletin.bulletin_model_02.rdlc";
        internal const string BulletinReport_Model_03 = "Bulletin.bulletin_model_03.rdlc";
        internal const string SimulationReport_Model_01 = "Divers.simulation_01.rdlc";
        internal const string AccountBalance_Model_01 = "Bulletin.bt_account_balance_01.rdlc";
        internal const string PayRollReport_Model_01 = "States.st_payroll_model_01.rdlc";
        internal const string CnssReportSlip = "States.state_cnss_slip.rdlc";
        internal const string CnssReportPaymentSlip_Model_01 = "States.st_cnss_payment_slip_model_01.rdlc";
        internal const string AmoReportPaymentSlip_Model_01 = "States.st_amo_payment_slip_model_01.rdlc";
        internal const string CnssReportDeclarationSlip_comes_Model_01 = "States.st_cnss_declaration_comes_slip_model_01.rdlc";
        internal const string PaymentReport_Model_01 = "States.st_payment_state_Model_01.rdlc";
        internal const string HolidaysStateReport_Model_01 = "States.st_holiday_Model_01.rdlc";
        internal const string PayeStateReport_Model_01 = "States.st_paye_model_01.rdlc";
        internal const string JournalStateReport_Model_01 = "States.st_account_journal_01.rdlc";
        internal const string OrganizationStateReport_Model_01 = "States.st_organization_state_01.rdlc";
        internal const string PayrollJournalStateReport_Model_01 = "States.st_payroll_journal_01.rdlc";
        internal const string CerificateReport_Model_01 = "Certificate.cr_certificate_model_01.rdlc";
        internal const string CreateNewCompnayKey = "CreateNewCompnay";
        internal const string CompnayAcessKey = "CompnayAcess";
        internal const string OpenFolderOperationSourceKey = "OpenFolderOperationSource";
        /// <summary>
        /// Tab item names matched as exact text.
        /// </summary>
        internal const string OptionsTabItem = "Options";
        internal const string SavingsTabItem = "Savings";
        /// <summary>
        /// Each menu value equals its constant's name without the Menu prefix, e.g. MenuPayRoll
        /// holds "PayRoll". Keeping that pattern makes mismatches easy to spot.
        /// </summary>
        internal const string MenuBulletinList = "BulletinList";
        internal const string MenuBulletin = "Bulletin";
        internal const string MenuEmployeeList = "EmployeeList";
        internal const string MenuEmployee = "Employee";
        internal const string MenuCompanyCard = "CompanyCard";
        internal const string MenuGlobalSetting = "GlobalSetting";
        internal const string MenuShowReportViewer = "ShowReportViewer";
        internal const string MenuDamancom = "Damancom";
        internal const string MenuSimplIR = "SimplIR";
        internal const string MenuReceipt = "Receipt";
        internal const string MenuCnssState = "CnssState";
        internal const string MenuIRState = "IRState";
        internal const string MenuPayRoll = "PayRoll";
        internal const string MenuPayRollJournalExport = "PayRollJournalExport";
        internal const string MenuSimulation = "Simulation";
        internal const string MenuOrgnizaionsState = "OrgnizaionsState";
        internal const string MenuPayeState = "PayeState";
        internal const string MenuNewExercice = "NewExercice";
        internal const string MenuOpenExercice = "OpenExercice";
        internal const string MenuNewFolder = "NewFolder";
        internal const string MenuOpenFolder = "OpenFolder";
        internal const string MenuPayment = "Payment";
        internal const string MenuHolidayState = "HolidayState";
        internal const string MenuAccountBalance = "AccountBalance";
        internal const string MenuExit = "Exit";
        internal const string MenuUserList = "UserList";
        internal const string MenuUser = "User";
        internal const string MenuPassword = "Password";
        internal const string MenuAbout = "About";
        internal const string MenuHolidays = "Holidays";
        internal const string MenuBackUp = "BackUp";
        internal const string MenuSingleBackUp = "SingleBackUp";
        internal const string MenuRestore = "Restore";
        internal const string MenuSingleRestore = "SingleRestore";
        internal const string MenuStopWorking = "StopWorking";
        internal const string MenuAccountingJournal = "AccountingJournal";
        internal const string MenuPayRollJournal = "PayRollJournal";
        internal const string MenuTags = "Tags";
        /// <summary>
        /// Also the value Icome_Taxe_Deduction_Amount returns before the cutoff or when no exercice
        /// is loaded.
        /// </summary>
        internal const double OccationnelsIncomeTaxRate = 30.0;
        internal const double TemporaryTeacherIncomeTaxRate = 17.0;

        public const string SaveInfosMessage = "Voulez-vous enregister les modifications ?";
        /// <summary>
        /// Filters use the file-dialog form description|pattern. Several filters can be joined with
        /// a further | separator.
        /// </summary>
        public const string ExcelFilter = "Fichiers Excel (*.xlsx)|*.xlsx";
        public const string PdfFilter = "Fichiers Pdf (*.pdf)|*.pdf";
        public const string ZipFilter = "Fichiers Zip (*.zip)|*.zip";
        public const string TxtFilter = "Fichiers Text (*.txt)|*.txt";
        /// <summary>
        /// The two backup kinds use different extensions: .bak here and .smlb for the single
        /// backup.
        /// </summary>
        public const string BakcUpFilter = "Fichiers Sauvegarde (*.bak)|*.bak";
        public const string SingleBakcUpFilter = "Fichiers Sauvegarde mitenia (*.smlb)|*.smlb";
        public const string GabaritSavedMessage = "Votre Gabarit est bien enregistré";
        public const string BackupSavedMessage = "Votre Sauvegarde est bien enregistrée";

        /// <summary>
        /// Column positions for the payroll spreadsheet, running consecutively from 2 to 28. No
        /// constant here names column 1. Inserting a column means renumbering every later value.
        /// </summary>
        internal class PayRollExport
        {
            internal const int NumberExcelColumnName = 2;
            internal const int NameExcelColumnName = 3;
            internal const int AddressExcelColumnName = 4;
            internal const int BirthDateExcelColumnName = 5;
            internal const int FamilySitExcelColumnName = 6;
            internal const int DeductionNumExcelColumnName = 7;
            internal const int CINExcelColumnName = 8;
            internal const int CNSSExcelColumnName = 9;
            internal const int EntryDateExcelColumnName = 10;
            internal const int FunctionExcelColumnName = 11;
            internal const int DepartmentExcelColumnName = 12;
            internal const int PayeTypeExcelColumnName = 13;
            internal const int DaysNumberExcelColumnName = 14;
            internal const int SeniorityExcelColumnName = 15;
            internal const int CNSSAmountExcelColumnName = 16;
            internal const int RecoveriesExcelColumnName = 17;
            internal const int GrossSalaryExcelColumnName = 18;
            internal const int BaseSalaryExcelColumnName = 19;
            internal const int NoticeIndemExcelColumnName = 20;
            internal const int IncomeTaxeExcelColumnName = 21;
            internal const int AmoExcelColumnName = 22;
            internal const int AdditionalHoursExcelColumnName = 23;
            internal const int TaxableGrossSalaryExcelColumnName = 24;
            internal const int ProfessionalAbatementFeeExcelColumnName = 25;
            internal const int DeductionsExcelColumnName = 26;
            internal const int TaxableNetSalaryExcelColumnName = 27;
            internal const int NetSalaryExcelColumnName = 28;
        }
        /// <summary>
        /// Read through reflection on each access. It gives the simple name of the assembly that
        /// contains Constant.
        /// </summary>
        internal static string AssmblyName => Assembly.GetExecutingAssembly().GetName().Name;
        /// <summary>
        /// A WPF pack-style relative URI for Images/noimage.png compiled into this assembly, e.g.
        /// /SomeAssembly;component/Images/noimage.png.
        /// </summary>
        internal static string NoImagePath => "/" + AssmblyName + ";component/Images/noimage.png";
        /// <summary>
        /// Reads the setting named by IsANetworkApplicationType, defaulting to false when it is
        /// absent.
        /// </summary>
        internal static bool IsANetworkApplication => SMConfigurationManager.GetAppSettingsToBool(IsANetworkApplicationType, false);
        /// <summary>
        /// The path ends with a backslash so a file name can be appended directly, e.g.
        /// "&lt;profile&gt;\Mitenia\Uploads\Paie\photo.png".
        /// </summary>
        public static string UploadsFolder => Environment.GetFolderPath(Environment.SpecialFolder.UserProfile) + "\\Mitenia\\Uploads\\Paie\\";
        /// <summary>
        /// Built by plain string concatenation under a Gabarit folder in the directory returned by
        /// Utility.GetAssemblyDirectory.
        /// </summary>
        internal static string EmployeeGabarit => Utility.GetAssemblyDirectory() + "\\Gabarit\\fl_employee_import.xlsx";
        /// <summary>
        /// Holds two runs of positions: 1 to 5, ending with the version column, then a second run
        /// from 2 to 10. The values overlap, so they do not form one column sequence.
        /// </summary>
        internal class BulletinInit
        {
            internal const int CompanyExcelColumnName = 1;
            internal const int PeriodExcelColumnName = 2;
            internal const int PaymentTypeExcelColumnName = 3;
            internal const int OrderExcelColumnName = 4;
            internal const int VersionExcelColumnName = 5;
            /// <summary>
            /// Despite its name, this holds a version text, not a column position.
            /// </summary>
            internal const string CurrentVersionExcelColumnName = "3.0.1";
            internal const int NumberExcelColumnName = 2;
            internal const int NameExcelColumnName = 3;
            internal const int NumberOfDaysExcelColumnName = 4;
            internal const int UnkownHolidaysExcelColumnName = 5;
            internal const int UnkownAbsencesExcelColumnName = 6;
            internal const int AddHours25ExcelColumnName = 7;
            internal const int AddHours50ExcelColumnName = 8;
            internal const int AddHours100ExcelColumnName = 9;
            internal const int WorkedHolidaysExcelColumnName = 10;
        }
        /// <summary>
        /// Employee sheet positions, consecutive from 2 to 26. Some names also appear in
        /// PayRollExport, but the values differ: CINExcelColumnName is 8 there and 18 here. Always
        /// qualify which layout is meant.
        /// </summary>
        internal const int NumberExcelColumnName = 2;
        internal const int LastNameExcelColumnName = 3;
        internal const int FirstNameExcelColumnName = 4;
        internal const int SexeExcelColumnName = 5;
        internal const int BirthDateExcelColumnName = 6;
        internal const int FamSituationExcelColumnName = 7;
        internal const int ChildsNumberExcelColumnName = 8;
        internal const int DeductionNumberExcelColumnName = 9;
        internal const int FunctionExcelColumnName = 10;
        internal const int DepartementExcelColumnName = 11;
        internal const int EntryDateExcelColumnName = 12;
        internal const int ContractExcelColumnName = 13;
        internal const int BaseSalaryExcelColumnName = 14;
        internal const int CategogryExcelColumnName = 15;
        internal const int FeeRateExcelColumnName = 16;
        internal const int TaxeIdentifierExcelColumnName = 17;
        internal const int CINExcelColumnName = 18;
        internal const int CNSSExcelColumnName = 19;
        internal const int AddrrLine1ExcelColumnName = 20;
        internal const int AddrrLine2ExcelColumnName = 21;
        internal const int MunicipalityExcelColumnName = 22;
        internal const int ZipExcelColumnName = 23;
        internal const int AccountNumberExcelColumnName = 24;
        internal const int HolidaysBalanceExcelColumnName = 25;
        internal const int EmailExcelColumnName = 26;

        /// <summary>
        /// This address is used when the MiteniaBaseUrl setting is absent.
        /// </summary>
        internal static string SmartBaseUrl => SMConfigurationManager.GetAppSettingsToString("MiteniaBaseUrl", "http://www.payroll-portal.example");

        internal static Guid Default_Page_Id = Guid.Empty;
        /// <summary>
        /// These identifiers are parsed when Constant is initialized. Malformed text would throw
        /// during type initialization, so the first access to any Constant member would fail with a
        /// TypeInitializationException.
        /// </summary>
        internal static Guid CnssState_Page_Id = new Guid("b08b3c5a-3737-4566-a6e5-95a9226dbf6f");
        internal static Guid IRState_Page_Id = new Guid("8cf24745-4723-4997-90d9-4e1617205bd9");
        internal static Guid PayRollState_Page_Id = new Guid("ba0266e1-699a-4859-b521-eacd6f0527b5");
        internal static Guid AdditionalHours25TypeId = Guid.Parse("7e80fdbc-5d54-4c6d-a120-ed67c067aa57");
        internal static Guid AdditionalHours50TypeId = Guid.Parse("82b9567b-551b-4c67-89f5-6b9385008db4");
        internal static Guid AdditionalHours100TypeId = Guid.Parse("d31a2575-ea4c-4159-9fd0-58df737bd2da");
        internal static Guid TransferPaymentMethodId = Guid.Parse("57420a62-3406-4207-9531-ea1c342778ce");

        /// <summary>
        /// Holds two format items. Calling string.Format with fewer arguments throws
        /// FormatException.
        /// </summary>
        internal const string PaymentStateObject = "Salaires du Mois de {0} {1}";
        /// <summary>
        /// A relative path whose query placeholders take, in order, the email, the key and the
        /// UUID.
        /// </summary>
        internal const string CheckLicenseFormat = "/Payrolls/checkkey?Email={0}&Key={1}&UUID={2}";
        /// <summary>
        /// The standard MIME type for form-encoded request bodies.
        /// </summary>
        internal const string WebServiceAppContent = "application/x-www-form-urlencoded";
        /// <summary>
        /// Registry value names that must match exactly what was written earlier, including the
        /// spelling Licence.
        /// </summary>
        internal const string SerialRegistryKey = "Serial";
        internal const string PUKeyRegistryKey = "PUKey";
        internal const string LicenseRegistryKey = "Licence";
        /// <summary>
        /// Singular and plural forms of one word, chosen by count, e.g. 1 ligne versus 3 lignes.
        /// </summary>
        internal const string SingleLine = "ligne";
        internal const string MultiLine = "lignes";
        internal const double HomeLoanDeductionRate = 0.1;
    }
}
