/*
 * Holds the program-wide constants of the management client: paging and export sizes, a URL
 * pattern, registry and service addresses, report file names, keys shared between view models,
 * French user messages, menu identifiers and Excel import column positions. Most members are
 * compile-time constants, so their values are copied into every use at build time. The static
 * properties instead are computed on each read, either from app settings through
 * SMConfigurationManager with a fallback default, or from the user profile and assembly directory.
 * The folder paths built here end with a backslash, so a file name can be appended directly.
 */
using MiteNia.Common.Log;
using MiteNia.Common.Util;
using MiteNia.Common.Configuration;
using System;

using System.Reflection;

namespace MiteNia.WPF.Gestion
{
    static class Constant
    {
        /// <summary>
        /// Project tag passed to Logger.TraceLog, as App does for startup and dispatcher errors.
        /// </summary>
        internal const LProjectEnum CurrrentProjet = LProjectEnum.GESTION_WPF;
        internal const int itemsPerPage = 14;
        internal const int PageSize = 150;
        internal const int ExportSize = 500;
        internal const string UrlRegEx = "^(http:\\/\\/www\\.|https:\\/\\/www\\.|http:\\/\\/|https:\\/\\/)?[a-z0-9]+([\\-\\.]{1}[a-z0-9]+)*\\.[a-z]{2,5}(:[0-9]{1,5})?(\\/.*)?$";
        /// <summary>
        /// File-dialog filter in description|pattern form that limits selection to .bak files;
        /// ExcelFilter below uses the same form for .xlsx.
        /// </summary>
        public const string BakcUpFilter = "Fichiers Sauvegarde (*.bak)|*.bak";

        #region  Registry back office values

        /// <summary>
        /// Form content type; WebServiceAppContent holds the same value.
        /// </summary>
        internal const string FormUrlEncoded = "application/x-www-form-urlencoded";
        /// <summary>
        /// Subkey path relative to whatever root key it is opened under; the verbatim string keeps
        /// the backslash literal.
        /// </summary>
        internal const string RegistrySubKeyPath = @"Software\MiteNia\G-Suite";
        internal const string SmartWcfAddress = "http://{0}:8940/MiteNia.Gestion.Service/all/";

        /// <summary>
        /// Registry value names, kept as plain strings; Windows compares registry value names
        /// without regard to case.
        /// </summary>
        internal const string SerialRegistryKey = "Serial";
        internal const string PUKeyRegistryKey = "PUKey";
        internal const string LicenseRegistryKey = "Licence";
        /// <summary>
        /// Path and query with three placeholders filled in the order Email, Key, UUID; a
        /// string.Format call that supplies fewer than three arguments throws FormatException.
        /// </summary>
        internal const string CheckLicenseFormat = "/Payrolls/checkkey?Email={0}&Key={1}&UUID={2}";
        internal const string WebServiceAppContent = "application/x-www-form-urlencoded";
        #endregion

        #region special messages
        /// <summary>
        /// User-facing texts are in French, matching the French culture set in App.
        /// </summary>
        public const string GabaritSavedMessage = "Votre Gabarit est bien enregistré ";
        public const string ExcelFilter = "Fichiers Excel (*.xlsx)|*.xlsx";
        #endregion

        #region  Keys

        /// <summary>
        /// Lookup keys shared between parts of the program; the string value, not the constant
        /// name, is what has to match on both sides.
        /// </summary>
        internal const string ReloadProductWarehouseDelegate_key = "ReloadProductWarehouseDelegate";
        internal const string StockManage_SelectedProduct_key = "StockManage_SelectedProduct";
        internal const string SelectedStockMovment_key = "SelectedStockMovment";
        public const string SaveInfosMessage = "Voulez-vous enregister les modifications ?";
        //RDLC Report files
        internal const string OrderLogoReport = "OrderLogo.rdlc";
        internal const string OrderLogoLightReport = "OrderLogoLight.rdlc";
        internal const string OrderOutReceiptReport = "OrderOutReceipt.rdlc";
        //Custom Report files
        internal const string LuxeOrderLogoReport = "Custom.luxe_radio_order.rdlc";
        internal const string OrderStateReport = "OrderState.rdlc";
        internal const string ProductMarginReport = "ProductMarginState.rdlc";
        internal const string ProductStaticsStateReport = "ProductStaticsState.rdlc";
        internal const string PayDeadlineStateReport = "PayDeadlineState.rdlc";
        internal const string SituationStateReport = "SituationState.rdlc";
        internal const string SituationStateBalanceReport = "SituationStateBalance.rdlc";
        internal const string TradeCommissionsStateReport = "TradeCommissionsState.rdlc";
        internal const string TradeCommissionsStateAllReport = "TradeCommissionsStateAll.rdlc";
        internal const string StockMvtsStateReport = "StockMvtsState.rdlc";
        internal const string StockStateReport = "StockState.rdlc";
        internal const string InvoiceStateReport = "InvoiceState.rdlc";
        internal const string PaymentStateReport = "PaymentState.rdlc";
        internal const string HaveStateReport = "HaveState.rdlc";
        internal const string SalesStateReport = "SalesState.rdlc";

        internal const string ReportViewerViewModelKey = "ReportViewerViewModel";
        internal const string CreateNewCompnayKey = "CreateNewCompnay";
        #region  Mitenia specific keys

        internal const string OpenFolderOperationSourceKey = "OpenFolderOperationSource";
        internal const string AppViewModelKey = "AppViewModelKey";
        internal const int Default_Page_Id = 0;
        internal const string CallBackKey = "CallBackKey"; 
        #region  Tabitem Selected Caption

        /// <summary>
        /// These keys follow an Area.Item pattern naming the selected document of a tab.
        /// </summary>
        internal const string Sales_SelectedQuation_key = "Sales.SelectedQuotation";
        internal const string Sales_SelectedCustomerOrder_key = "Sales.SelectedCustomerOrder";
        internal const string Sales_SelectedGoodDelivery_key = "Sales.SelectedGoodDelivery";
        internal const string Sales_SelectedPayment_key = "Sales.SelectedPayment";
        internal const string Sales_SelectedCustomerInvoice_key = "Sales.SelectedCustomerInvoice";
        internal const string Sales_SelectedCustomerHave_key = "Sales.SelectedCustomerHave";
        internal const string Purchases_SelectedSupplierHave_key = "Sales.SelectedSupplierHave";

        internal const string Purchases_SelectedOrder_key = "Purchases.SelectedOrder";
        internal const string Purchases_SelectedInvoice_key = "Purchases.SelectedInvoice";
        internal const string Purchases_SelectedReceipt_key = "Purchases.SelectedReceipt";

        #endregion   
        #endregion

        /// <summary>
        /// Messages shown to users; SaveErrorMessage and TechnicalErrorMessage send the user to an
        /// administrator instead of showing technical detail.
        /// </summary>
        internal const string SaveSuccessMessage = "vos informations sont bien enregistrés";
        internal const string OperationSuccessMessage = "votre operation a bien réussi";
        internal const string SaveErrorMessage = "L'operation n'a pas réussi, Merci de contactez l'administrateur svp !!!";
        internal const string InvalidStockStateErrorMessage = "L'état du stock ne permet pas de dévalider cette pièce";
        internal const string TechnicalErrorMessage = "Un problème technique empêche actuellement le bon fonctionnement de votre application, Merci de contactez votre administrateur.";
        #endregion

        internal const string ActionCommandKey = "ActionCommandKey";
        /// <summary>
        /// App-setting key read by IsANetworkApplication below; the setting defaults to false when
        /// absent.
        /// </summary>
        internal const string IsANetworkApplicationType = "IsANetworkApplicationType";
        /// <summary>
        /// Name of a client endpoint configuration for a basic HTTP binding.
        /// </summary>
        internal const string MiteNiaGestionServiceEndPoint = "BasicHttpBinding_IMiteNiaGestionService";

        /// <summary>
        /// Keys with an Update prefix; like the other keys, they are matched by string value.
        /// </summary>
        internal const string UpdateContactTitlesKey = "UpdateContactTitles";
        internal const string UpdateLegalStatusKey = "UpdateLegalStatus";
        internal const string UpdateCustomersListKey = "UpdateCustomersList";
        internal const string UpdatePurchasesListKey = "UpdatePurchasesList";
        internal const string UpdateSuppliersListKey = "UpdateSuppliersList";
        internal const string UpdateProductsListKey = "UpdateProductsList";
        #region ComboAddNew
        /// <summary>
        /// Text and value of a combo-box add-new entry, per the region name; the value -1 is
        /// negative, so it stays distinct from any zero or positive value in the same list.
        /// </summary>
        internal const string AddNewItemText = "<Ajouter>";
        internal const int AddNewItemValue = -1;
        #endregion

        internal const string Image_Viewer_SelectedPathKey = "ImageViewerSelectedPath";


        #region   Menu Parameters

        /// <summary>
        /// Menu identifiers as plain strings; most constant names add a Menu prefix that the values
        /// lack, so a lookup must use the value.
        /// </summary>
        internal const string MenuPassword = "Password";
        internal const string MenuOtherTaxe = "OtherTaxe";
        internal const string MenuGlobalSetting = "GlobalSetting";
        internal const string MenuTradeCommissionList = "TradeCommissionList";
        internal const string MenuTradeCommissionState = "TradeCommissionState";
        internal const string MenuStockRegularization = "StockRegularization";
        internal const string MenuOtherExpenseList = "OtherExpenseList";


        internal const string MenuBackUp = "BackUp";
        internal const string MenuRestore = "Restore";
        internal const string MenuPaymentState = "PaymentState";
        internal const string ProductMarginState = "ProductMarginState";
        internal const string MenuShowReportViewer = "ShowReportViewer";
        internal const string MenuThirdPartyFamily = "ThirdPartyFamily";
        internal const string MenuCommercialsList = "CommercialsList";
        internal const string MenuConditionList = "ConditionList";
        internal const string MenuPaymentModesList = "PaymentModesList";
        internal const string MenuShippingModesList = "ShippingModesList";
        internal const string MenuUnitList = "UnitList";
        internal const string MenuPackagingList = "PackagingList";
        internal const string MenuProductsFamiliesList = "ProductsFamiliesList";
        internal const string MenuBanksList = "BanksList";
        internal const string MenuCompanyCard = "CompanyCard";
        internal const string MenuNewExercice = "NewExercice";
        internal const string MenuOpenExercice = "OpenExercice";
        internal const string MenuGoodDelivery = "GoodDelivery";
        internal const string MenuCustomerHave = "CustomerHave";
        internal const string MenuSupplierHave = "SupplierHave";
        internal const string MenuStockMovement = "StockMovement";
        internal const string MenuWarehouses = "Warehouses";
        internal const string MenuSalesState = "SalesState";
        internal const string MenuTavTaxList = "TavTaxList";
        internal const string MenuLegalStatusList = "LegalStatusList";
        internal const string MenuAbout = "About";
        internal const string MenuOrderState = "OrderState";
        internal const string MenuSituationState = "SituationState";
        internal const string MenuInvoiceState = "InvoiceState";
        internal const string MenuUserList = "UserList";
        internal const string MenuUser = "User";
        internal const string MenuCutomerItem = "Customer";
        internal const string MenuCustomersList = "CustomersList";
        internal const string MenuSuppliersListItem = "SuppliersList";
        internal const string MenuSupplierItem = "Supplier";
        internal const string MenuProductItem = "Product";
        internal const string MenuProductsListItem = "ProductsList";
        internal const string MenuPurchases = "Purchases";
        internal const string MenuSales = "Sales";
        internal const string MenuSupplierOrder = "SupplierOrder";
        internal const string MenuSupplierInvoice = "SupplierInvoice";
        internal const string MenuGoodReceipt = "GoodReceipt";
        internal const string MenuQuotation = "Quotation";
        internal const string MenuCustomerOrder = "CustomerOrder";
        internal const string MenuCustomerInvoice = "CustomerInvoice";
        #endregion

        /// <summary>
        /// French singular and plural of line; for example, a count of 1 pairs with ligne and 3
        /// with lignes.
        /// </summary>
        internal const string SingleLine = "ligne";
        internal const string MultiLine = "lignes";
        internal const string SelectedCustomerKey = "SelectedCustomer";
        internal const string SelectedCustomerForSuggestionKey = "SelectedCustomerForSuggestion";

        internal const string SelectedCommercialKey = "SelectedCommercial";
        internal const string SelectedCommissionKey = "SelectedCommission";
        internal const string SelectedUserKey = "SelectedUser";
        internal const string SelectedWarehouseKey = "electedWarehouse";
        internal const string SelectedSupplierKey = "SelectedSupplier";
        internal const string SelectedProductKey = "SelectedProduct";
        public const string GestionCommercialeTitle = "MiteNia gestion commerciale";
        #region Universal Constants



        /// <summary>
        /// Read on each access, falling back to the built-in address when the MiteniaBaseUrl
        /// setting is absent.
        /// </summary>
        internal static string SmartBaseUrl { get { return SMConfigurationManager.GetAppSettingsToString("MiteniaBaseUrl", "http://www.vendor.example"); } }
        /// <summary>
        /// Name of the assembly holding this code, read by reflection on each access; NoImagePath
        /// builds on it.
        /// </summary>
        internal static string AssmblyName { get { return Assembly.GetExecutingAssembly().GetName().Name; } }
        internal static string _basePath { get { return Environment.GetFolderPath(Environment.SpecialFolder.UserProfile) + @"\Mitenia\Images\"; } }
        /// <summary>
        /// Same user-profile base as _basePath but under Uploads\Gestion\, also ending with a
        /// backslash.
        /// </summary>
        public static string UploadsFolder { get { return (Environment.GetFolderPath(Environment.SpecialFolder.UserProfile) + @"\Mitenia\Uploads\Gestion\"); } }
        /// <summary>
        /// Pack-style relative URI to an image compiled into this assembly; for an assembly named X
        /// it yields /X;component/Asset/noimage.png.
        /// </summary>
        internal static string NoImagePath { get { return "/" + AssmblyName + ";component/Asset/noimage.png"; } }
        internal static string Paie_Image_Folder { get { return Constant._basePath + "Gestion\\"; } }
        /// <summary>
        /// Reads the IsANetworkApplicationType setting on every access and gives false when it is
        /// absent.
        /// </summary>
        internal static bool IsANetworkApplication { get { return SMConfigurationManager.GetAppSettingsToBool(Constant.IsANetworkApplicationType, false); } }

        #endregion


        #region Excel Constants


        //thirds
        internal const int NumberExcelColumnName = 1;
        /// <summary>
        /// Together with NumberExcelColumnName above, these are positions 1 to 16 of the
        /// third-party sheet; the product set (1 to 19) and the invoice set (1 to 15) reuse the
        /// same numbers, so each set only fits its own layout.
        /// </summary>
        internal const int NameExcelColumnName = 2;
        internal const int StatusExcelColumnName = 3;
        internal const int FamilyExcelColumnName = 4;
        internal const int PhoneExcelColumnName = 5;
        internal const int FaxExcelColumnName = 6;
        internal const int EmailExcelColumnName = 7;
        internal const int ICEExcelColumnName = 8;
        internal const int TaxIdExcelColumnName = 9;
        internal const int AddL1ExcelColumnName = 10;
        internal const int AddL2ExcelColumnName = 11;
        internal const int ZipExcelColumnName = 12;
        internal const int CityExcelColumnName = 13;
        internal const int CountryExcelColumnName = 14;
        internal const int ParentExcelColumnName = 15;
        internal const int CommercialExcelColumnName = 16;


        //products
        internal const int RefExcelColumnName = 1;
        /// <summary>
        /// Product sheet positions continue from RefExcelColumnName at 1, set just above, up to 19.
        /// </summary>
        internal const int ProductNameExcelColumnName = 2;
        internal const int ProductFamilyExcelColumnName = 3;
        internal const int TypeExcelColumnName = 4;
        internal const int CustomerExcelColumnName = 5;
        internal const int BarCodeExcelColumnName = 6;
        internal const int HasStockExcelColumnName = 7;
        internal const int BuyingPriceExcelColumnName = 8;
        internal const int PriceExcelColumnName = 9;
        internal const int TavExcelColumnName = 10;
        internal const int StockExcelColumnName = 11;
        internal const int MinStockExcelColumnName = 12;
        internal const int MaxStockExcelColumnName = 13;
        internal const int WarehouseExcelColumnName = 14;
        internal const int InAcountExcelColumnName = 15;
        internal const int OutAcountExcelColumnName = 16;
        internal const int UnitExcelColumnName = 17;
        internal const int PackagingExcelColumnName = 18;
        internal const int QteParUniteExcelColumnName = 19;


        //invoices 
        internal const int InvoiceNumerExcelColumnName = 1;
        /// <summary>
        /// Invoice sheet positions run from 1, set just above, to 15.
        /// </summary>
        internal const int InvoiceDateExcelColumnName = 2;
        internal const int InvoiceThirdNumberExcelColumnName = 3;
        internal const int InvoiceThirdNameExcelColumnName = 4;
        internal const int InvoiceProductNameExcelColumnName = 5;
        internal const int InvoiceProductQuantityExcelColumnName = 6;
        internal const int InvoiceProductUnitPriceExcelColumnName = 7;
        internal const int InvoiceDiscountExcelColumnName = 8;
        internal const int InvoiceTavRateExcelColumnName = 9;
        internal const int InvoiceWithoutTaxExcelColumnName = 10;
        internal const int InvoiceDiscountAmountExcelColumnName = 11;
        internal const int InvoiceTavExcelColumnName = 12;
        internal const int InvoiceAmoutExcelColumnName = 13;
        internal const int InvoiceAdvanceExcelColumnName = 14;
        internal const int InvoiceStateExcelColumnName = 15;
        #endregion

        /// <summary>
        /// Import templates are looked up in a Gabarit folder under the directory that
        /// Utility.GetAssemblyDirectory returns, so that folder must be present there at run time.
        /// </summary>
        internal static string ThirdPartyGabarit { get { return Utility.GetAssemblyDirectory() + "\\Gabarit\\fl_tier_import.xlsx"; } }
        internal static string ProductGabarit { get { return Utility.GetAssemblyDirectory() + "\\Gabarit\\fl_article_import.xlsx"; } }
        internal static string InvoiceGabarit { get { return Utility.GetAssemblyDirectory() + "\\Gabarit\\fl_invoice_import.xlsx"; } }

        public static string GestionCommercialeVersion { get { return SMConfigurationManager.GetAppSettingsToString("Version", "1.0.0"); } }
        /// <summary>
        /// Feature flag read from settings on each access, off unless the setting is true.
        /// </summary>
        internal static bool FeatureCredsAutoSetEnabled { get { return SMConfigurationManager.GetAppSettingsToBool("Feature.CredsAutoSet.enabled", false); } }
        /// <summary>
        /// Composite format with two decimals and group separators; under a French culture, 1234.5
        /// shows as 1 234,50. Because it is a static field rather than a const, it can be
        /// reassigned at run time.
        /// </summary>
        public static string StringFormat = "{0:N2}";
    }

}
