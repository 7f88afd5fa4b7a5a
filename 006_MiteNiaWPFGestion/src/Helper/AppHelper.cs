/*
 * Static helpers for the WPF management screens. They build fixed, French-labelled selection lists
 * as DSelectItem text and value pairs, look up product prices for a customer's family or for a
 * supplier, and make time-stamped document numbers. They also map states, file extensions and
 * actions to colours, icon paths and history messages, check a configured URL for a newer version,
 * and keep network settings in the registry. The async helpers read through AppContext.Current.
 * OpenItem passes a loaded document's view model to the shell by storing it in AppContext.Items
 * before it runs AppContext.AppViewModel.OpenCommand.
 */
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
using MiteNia.Gestion.Service.Data;
using MiteNia.Gestion.Service.Data.Enum;
using MiteNia.WPF.Gestion.ViewModel;
using MiteNia.WPF.Gestion.Views;

namespace MiteNia.WPF.Gestion.Helper
{
    public static class AppHelper
    {
        #region Get static Data Objects Methods
        /// <summary>
        /// Each call returns a new list, so a caller can sort or edit it without affecting other
        /// callers. Values 0 to 3 follow the order =, &gt;, &lt;, &lt;&gt;.
        /// </summary>
        internal static List<DSelectItem> GetOperators()
        {
            return new List<DSelectItem>() {
                new DSelectItem(){Text="=",Value=0},
                new DSelectItem(){Text=">",Value=1},
                new DSelectItem(){Text="<",Value=2},
                new DSelectItem(){Text="<>",Value=3},
            };
        }
        /// <summary>
        /// 0 is the entry for all address kinds, ahead of billing (1) and delivery (2).
        /// </summary>
        internal static List<DSelectItem> GetAddressTypes()
        {
            return new List<DSelectItem>()
            {
                new DSelectItem() {Text = "Tout", Value = 0},
                new DSelectItem() {Text = "Facturation", Value = 1},
                new DSelectItem() {Text = "Livraison", Value = 2}
            };
        }

        internal static List<DSelectItem> GetThirdTypes()
        {
            return new List<DSelectItem>
            {
                new DSelectItem() {Text = "Client", Value = 0},
                new DSelectItem() {Text = "Sous-Client", Value = 1}
            };
        }

        /// <summary>
        /// Values 0, 1 and 2 carry the texts Edité, Accepté and Rejeté, which are also cases in
        /// GetStateColor.
        /// </summary>
        internal static List<DSelectItem> GetQuotationStatus()
        {
            return new List<DSelectItem>
            {
                new DSelectItem() {Text = "Edité", Value = 0},
                new DSelectItem() {Text = "Accepté", Value = 1},
                new DSelectItem() {Text = "Rejeté", Value = 2}
            };
        }

        /// <summary>
        /// Unlike most lists here, these values start at 1.
        /// </summary>
        internal static List<DSelectItem> GetMovementTypes()
        {
            return new List<DSelectItem>()
            {
                new DSelectItem() {Value = 1, Text = "Entrée"},
                new DSelectItem() {Value = 2, Text = "Sortie"},
                new DSelectItem() {Value = 3, Text = "Interne"},
            };
        }

        /// <summary>
        /// Appends year, month, day, hour, minute and second to the prefix, with the hour on a
        /// 24-hour clock, e.g. "F" + "240315141530".
        /// </summary>
        public static string GetNumber(this string prefix)
        {
            // Numbers made within the same second are identical.
            return prefix + DateTime.Now.ToString("yyMMddHHmmss");
        }

        /// <summary>
        /// Builds an unsaved warehouse from the current company's details. The two address lines
        /// are joined with one space, and a null second line counts as empty, so "1 rue X" plus
        /// null gives "1 rue X ". It reads AppContext.Current.Company without a null check, so the
        /// company must be loaded first.
        /// </summary>
        public static Warehouse GetDefaultWarehouse()
        {
            return new Warehouse
            {
                IsDefault = true,
                Name = "Magasin Principal",
                AddressLine1 = AppContext.Current.Company.AdresseLine1 + " " + AppContext.Current.Company.AdresseLine2,
                City = AppContext.Current.Company.City,
                Email = AppContext.Current.Company.Email,
                Mobile = AppContext.Current.Company.Mobile,
                Zip = AppContext.Current.Company.Zip,
            };
        }
        /// <summary>
        /// The default is the product's price before tax. It is replaced only when offers exist,
        /// the customer is found and at least one offer matches the customer's FamilyId with a
        /// minimum Quantity no higher than the one requested.
        /// </summary>
        public static async Task<double> GetCustomerPrice(this Product product, int? customerId, double quantity = 1)
        {
            var price = product.WithoutTaxPrice;
            var offers = await AppContext.Current.GetProductPricesAsync(product.Id);
            var ret = await AppContext.Current.GetCustomersAsync(customerId, null, true);
            var customer = ret.List.FirstOrDefault();
            if (offers != null && offers.Any() && customer != null)
            {
                // The tier with the largest qualifying Quantity wins. With tiers of 1 at 10, 10 at
                // 9 and 50 at 8, a request for 20 keeps tiers 1 and 10, and the price is 9. A
                // request for 0.5 keeps none, so the product price stays.
                var bestPrice = offers?.Where(a => a.Quantity <= quantity && a.ThirdPartyId == customer.FamilyId).ToList();
                if (bestPrice != null && bestPrice.Any())
                    price = bestPrice.OrderByDescending(a => a.Quantity).FirstOrDefault().Price;
            }
            return price;
        }
        /// <summary>
        /// Uses the buying price from the first product-supplier link whose SupplierId equals
        /// supplierId. If there is no such link, or its price is zero or negative, the product's
        /// own BuyingPrice is returned.
        /// </summary>
        public static async Task<double> GetSupplierPrice(this Product product, int? supplierId)
        {
            var price = product.BuyingPrice;

            var spList = await AppContext.Current.GetProductSuppliersAsync(product.Id);
            var sp = spList.FirstOrDefault(a => a.SupplierId == supplierId);

            if (sp != null && sp.BuyingPrice > 0)
            {
                price = sp.BuyingPrice;
            }
            return price;
        }
        internal static List<DSelectItem> GetTradeItems()
        {
            return new List<DSelectItem>
            {
                new DSelectItem() {Text = "Facturation", Value = 8},
                new DSelectItem() {Text = "Règlement", Value = 12}
            };
        }

        internal static List<DSelectItem> GetTradeTypes()
        {
            return new List<DSelectItem>
            {
                new DSelectItem() {Text = "En permanence", Value = 0},
                new DSelectItem() {Text = "Période", Value = 1}
            };
        }
        /// <summary>
        /// With result set to true, a newer version only makes the method return true, and no
        /// dialog is shown. Otherwise a newer version opens the modal AskForUpdate dialog, and the
        /// method still returns false once it closes. Any failure is logged and gives false,
        /// including a bad URL, no network, bad JSON or a null UpdateInfo.
        /// </summary>
        public static async Task<bool> CheckForUpdate(bool result = false)
        {
            try
            {
                using (var client = new WebClient())
                {
                    client.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
                    // An empty default is used when the setting is missing. The download then
                    // throws, the exception is caught below, and the method returns false.
                    var url = SMConfigurationManager.GetAppSettingsToString("MiteniaUpdateUrl", string.Empty);
                    // The download is awaited, so the calling thread stays free until the server
                    // answers.
                    var res = await client.DownloadStringTaskAsync(url);

                    var infos = JsonConvert.DeserializeObject<UpdateInfo>(res);
                    // If the app has no Version setting it counts as "1.0.0", so any published
                    // version that CompareVersions ranks as Later will offer the update.
                    var current = SMConfigurationManager.GetAppSettingsToString("Version", "1.0.0");
                    var d = Utility.CompareVersions(infos.Version, current);
                    if (d == VersionEnum.Later)
                    {
                        if (result) return true;
                        var diag = new AskForUpdate(infos);
                        diag.ShowDialog();
                    }
                }

            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex, null);
            }
            return false;
        }
        /// <summary>
        /// This is the only method here that assigns Registry.RegistryGlobalPath. SetNetwork,
        /// SetNetworkAddress and GetNetworkAddress use whatever path is current at the time, so
        /// they act on this key only after IsNetwork has run.
        /// </summary>
        internal static bool IsNetwork()
        {
            Registry.RegistryGlobalPath = "Software\\MiteNia\\G-Suite";
            var state = MiteNia.Common.Util.Registry.GetValue<string>("IsGestionNetwork");

            // The flag is stored as text. "True" or "TRUE" count as on, while a missing value
            // (null) or any other text counts as off.
            return state?.Equals("true", StringComparison.InvariantCultureIgnoreCase) ?? false;
        }
        internal static void SetNetwork(bool status)
        {
            // Writes the same "true"/"false" text that IsNetwork reads back.
            Registry.SetValue("IsGestionNetwork", status ? "true" : "false");
        }
        internal static void SetNetworkAddress(string url)
        {
            Registry.SetValue("GestionNetworkUrl", url);
        }
        internal static string GetNetworkAddress()
        {
            return Registry.GetValue<string>("GestionNetworkUrl");
        }
        internal static List<DSelectItem> GetCategoriesList()
        {
            return new List<DSelectItem>()
           {
                new DSelectItem(){Text="Standard",Value=0},
                new DSelectItem(){Text="Personnalisé",Value=1}
           };
        }
        /// <summary>
        /// Display order differs from value order: "Non géré" (3) comes first, then 0, 1 and 2.
        /// </summary>
        internal static List<DSelectItem> GetStockStatesList()
        {
            return new List<DSelectItem>()
           {
                new DSelectItem(){Text="Non géré",Value=3},
                new DSelectItem(){Text="Normal",Value=0},
                new DSelectItem(){Text="Alerte",Value=1},
                new DSelectItem(){Text="< Min",Value=2},
           };
        }
        /// <summary>
        /// Matching is by substring, and the first test that matches wins. "xlsx" matches at "xls",
        /// and any string containing "doc", such as ".docx", gets the Word icon. An unknown
        /// extension gets the generic New_Icon. A null ext throws a NullReferenceException at the
        /// first Contains.
        /// </summary>
        internal static string GetFileIcon(string ext)
        {
            // The returned string is a pack-style resource path into the assembly named by
            // Constant.AssmblyName, for use as a WPF image source.
            if (ext.Contains("xls") || ext.Contains("xlsm") || ext.Contains("xlsx") || ext.Contains("xltx"))
                return "/" + Constant.AssmblyName + ";component/Icons/Excel_Icon.png";
            else if (ext.Contains("doc") || ext.Contains("docx") || ext.Contains("docm") || ext.Contains("dotx") || ext.Contains("dotm"))
                return "/" + Constant.AssmblyName + ";component/Icons/Word_Icon.png";
            else if (ext.Contains("ppt") || ext.Contains("pptx"))
                return "/" + Constant.AssmblyName + ";component/Icons/PowerPoint_Icon.png";
            else if (ext.Contains("png") || ext.Contains("jpg") || ext.Contains("jpeg"))
                return "/" + Constant.AssmblyName + ";component/Icons/PictureIcon.png";
            else if (ext.Contains("pdf"))
                return "/" + Constant.AssmblyName + ";component/Icons/Pdf_Icon.png";
            else if (ext.Contains("mp4"))
                return "/" + Constant.AssmblyName + ";component/Icons/Video_Icon.png";
            else
                return "/" + Constant.AssmblyName + ";component/Icons/New_Icon.png";
        }
        /// <summary>
        /// The icon file name comes from the action text with nothing checked, e.g. "Add" gives
        /// ".../Icons/Action_Add_Icon.png". The resource must exist for that exact action name.
        /// </summary>
        internal static string GetActionIcon(string act)
        {
            return "/" + Constant.AssmblyName + ";component/Icons/Action_" + act + "_Icon.png";
        }
        /// <summary>
        /// Maps each action key to the French phrase shown after a user's name in a document's
        /// history. Keys use the default comparer, so lookups are case-sensitive.
        /// </summary>
        static readonly Dictionary<string, string> act_message_dico = new Dictionary<string, string>() {
            {"Add","a fait la création" },
            {"Update","a effectué une modification" },
            {"Validate","a validé cette pièce" },
            {"Devalidate","a dévalidé cette pièce" },
            {"Transfer","a transferé cette pièce" },
            {"Print","a effectué une impression" },
            {"ContactAdd","a ajouté un contact" },
            {"ContactUpdate","a modifié un contact" },
            {"ContactDelete","a supprimé un contact" },
            {"AddressAdd","a ajouté une adresse" },
            {"AddressUpdate","a modifié une adresse" },
            {"AddressDelete","a supprimé une adresse" },
            {"PriceAdd","a ajouté une tarif" },
            {"PriceUpdate","a modifié une tarif" },
            {"PriceDelete","a supprimé une tarif" },
            {"SupplierAdd","a ajouté un fournisseur" },
            {"SupplierUpdate","a modifié un fournisseur" },
            {"SupplierDelete","a supprimé un fournisseur" },
            {"WarehouseAdd","a ajouté un entrepôt" },
            {"WarehouseUpdate","a modifié un entrepôt" },
            {"WarehouseDelete","a supprimé un entrepôt" },
            {"ItemAdd","a ajouté une ligne" },
            {"ItemUpdate","a modifié une ligne" },
            {"ItemDelete","a supprimé une ligne" },
            {"TaxAdd","a ajouté une taxe" },
            {"TaxUpdate","a modifié une taxe" },
            {"TaxDelete","a supprimé une taxe" }
        };
        /// <summary>
        /// Any key not in the table gets the generic "a effectué une action". A null act throws an
        /// ArgumentNullException from TryGetValue.
        /// </summary>
        internal static string GetActionMessage(string act)
        {
            if (act_message_dico.TryGetValue(act, out var message))
            {
                return message;
            }
            return "a effectué une action";
        }
        /// <summary>
        /// The values are the ItemsEnum members cast to int, so they stay in step with the enum if
        /// its numbers change.
        /// </summary>
        internal static List<DSelectItem> GetItemTypesList()
        {
            return new List<DSelectItem>()
            {
                new DSelectItem(){Value=(int)ItemsEnum.Commercial,Text="Commercial" },
                new DSelectItem(){Value=(int)ItemsEnum.Customer,Text="Client" },
                new DSelectItem(){Value=(int)ItemsEnum.Supplier,Text="Fournisseur" },
                new DSelectItem(){Value=(int)ItemsEnum.Product,Text="Produit" },
                new DSelectItem(){Value=(int)ItemsEnum.Quotation,Text="Devis" },
                new DSelectItem(){Value=(int)ItemsEnum.CustomerOrder,Text="Commande client" },
                new DSelectItem(){Value=(int)ItemsEnum.SupplierOrder,Text="Commande fournisseur" },
                new DSelectItem(){Value=(int)ItemsEnum.CustomerInvoice,Text="Facture client" },
                new DSelectItem(){Value=(int)ItemsEnum.SupplierInvoice,Text="Facture fournisseur" },
                new DSelectItem(){Value=(int)ItemsEnum.GoodDelivery,Text="Bon de livraison" },
                new DSelectItem(){Value=(int)ItemsEnum.GoodReceipt,Text="Bon de réception" },
                new DSelectItem(){Value=(int)ItemsEnum.CustomerHave,Text="Avoir client" },
                new DSelectItem(){Value=(int)ItemsEnum.SupplierHave,Text="Avoir fournisseur" },
                new DSelectItem(){Value=(int)ItemsEnum.CustomerDeposite,Text="Avance client" },
                new DSelectItem(){Value=(int)ItemsEnum.SupplierDeposite,Text="Avance fournisseur" },
                new DSelectItem(){Value=(int)ItemsEnum.CustomerRegulation,Text="Paiement client" },
                new DSelectItem(){Value=(int)ItemsEnum.SupplierRegulation,Text="Paiement fournisseur" },
                new DSelectItem(){Value=(int)ItemsEnum.StockMouvment,Text="Mouvement de stock" }
            };
        }
        /// <summary>
        /// The value is an index, not the number of decimals: 0 stands for 2 places and 1 for 3.
        /// </summary>
        internal static List<DSelectItem> GetPrecisionList()
        {
            return new List<DSelectItem>()
            {
                new DSelectItem(){Text="2",Value=0},
                new DSelectItem(){Text="3",Value=1}
            };
        }
        /// <summary>
        /// 0 means prices before tax (HT) and 1 means prices including tax (TTC).
        /// </summary>
        internal static List<DSelectItem> GetPriceTypes()
        {
            return new List<DSelectItem>
            {
                new DSelectItem() {Text = "HT", Value = 0},
                new DSelectItem() {Text = "TTC", Value = 1}
            };
        }
        /// <summary>
        /// Return the color name associated to an order state.
        /// </summary>
        /// <param name="state">the string value of the state.</param>
        public static string GetStateColor(this string state)
        {
            // Matching is exact and case-sensitive. The masculine and feminine forms of the same
            // state share a colour, and any other text, including null, falls through to "White".
            switch (state)
            {
                case "Edité":
                    return "DeepSkyBlue";
                case "Accepté":
                    return "BlueViolet";
                case "Réglée":
                    return "Crimson";
                case "Remboursé":
                    return "Crimson";
                case "Validé":
                    return "Green";
                case "Validée":
                    return "Green";
                case "Transferé":
                    return "DimGray";
                case "Transferée":
                    return "DimGray";
                case "Rejeté":
                    return "Red";
                case "Brouillon":
                    return "Peru";
            }
            return "White";
        }
        public static List<DSelectItem> GetItemStatus()
        {
            return new List<DSelectItem>
            {
                new DSelectItem {Text = "Brouillon", Value = (int) ItemStatusEnum.Draft},
                new DSelectItem {Text = "Validé(e)", Value = (int) ItemStatusEnum.Validated},
                new DSelectItem {Text = "Edité", Value = (int) ItemStatusEnum.Edited},
                new DSelectItem {Text = "Rejeté", Value = (int) ItemStatusEnum.Refused},
                new DSelectItem {Text = "Accepté", Value = (int) ItemStatusEnum.Accepted},
                new DSelectItem {Text = "Réglée", Value = (int) ItemStatusEnum.Paid},
                new DSelectItem {Text = "Transferé(e)", Value = (int) ItemStatusEnum.Transferred},
                new DSelectItem {Text = "Remboursé", Value = (int) ItemStatusEnum.Refunded}
            };
        }

        /// <summary>
        /// The four quarters use 1 to 4, and the yearly option uses 0 even though it is listed
        /// last.
        /// </summary>
        public static List<DSelectItem> GetPayDeadlinePeriodes()
        {
            return new List<DSelectItem>
            {
                new DSelectItem {Text = "Trimestre 1", Value = 1},
                new DSelectItem {Text = "Trimestre 2", Value = 2},
                new DSelectItem {Text = "Trimestre 3", Value = 3},
                new DSelectItem {Text = "Trimestre 4", Value = 4},
                new DSelectItem {Text = "Annuelle", Value = 0}
            };
        }
        #endregion

        #region Global Static Methods
        /// <summary>
        /// Declared async void, so callers cannot await it; an exception from the loads or view
        /// models is logged.
        /// </summary>
        internal static async void OpenItem(string itemId, ItemsEnum target)
        {
            try
            {
                // A non-numeric id does nothing, and so does a target without a case below, such
                // as Customer or Product.
                if (int.TryParse(itemId, out var id))
                {
                    switch (target)
                    {
                        case ItemsEnum.SupplierOrder:
                            {
                                // A missing record is not filtered out: FirstOrDefault then yields
                                // null, and that null order is passed to the view model
                                // constructor.
                                var orders = await AppContext.Current.GetSupplierOrdersAsync(id);
                                var order = orders?.List?.FirstOrDefault();
                                // The view model is stored under its key before OpenCommand runs.
                                // Utility.Set has therefore finished when the named view is
                                // opened.
                                Utility.Set(AppContext.Items, "Purchases.SelectedOrder", new SupplierOrderViewModel(order));
                                AppContext.AppViewModel.OpenCommand.Execute("SupplierOrder");
                                break;
                            }
                        case ItemsEnum.SupplierInvoice:
                            {
                                var orders = await AppContext.Current.GetSupplierInvoicesAsync(id);
                                var order = orders?.List?.FirstOrDefault();
                                Utility.Set(AppContext.Items, "Purchases.SelectedInvoice", new SupplierInvoiceViewModel(order));
                                AppContext.AppViewModel.OpenCommand.Execute("SupplierInvoice");
                                break;
                            }
                        case ItemsEnum.GoodReceipt:
                            {
                                var orders = await AppContext.Current.GetGoodReceiptsAsync(id);
                                var order = orders?.List?.FirstOrDefault();
                                Utility.Set(AppContext.Items, "Purchases.SelectedReceipt", new GoodReceiptViewModel(order));
                                AppContext.AppViewModel.OpenCommand.Execute("GoodReceipt");
                                break;
                            }
                        case ItemsEnum.SupplierHave:
                            {
                                var orders = await AppContext.Current.GetSupplierHavesAsync(id);
                                var order = orders?.List?.FirstOrDefault();
                                // This purchase-side document is stored under a "Sales." key, and
                                // that exact key is what gets written.
                                Utility.Set(AppContext.Items, "Sales.SelectedSupplierHave", new SupplierHaveViewModel(order));
                                AppContext.AppViewModel.OpenCommand.Execute("SupplierHave");
                                break;
                            }
                        case ItemsEnum.Quotation:
                            {
                                var orders = await AppContext.Current.GetQuotationsAsync(id);
                                var order = orders?.List?.FirstOrDefault();
                                Utility.Set(AppContext.Items, "Sales.SelectedQuotation", new QuotationViewModel(order));
                                AppContext.AppViewModel.OpenCommand.Execute("Quotation");
                                break;
                            }
                        case ItemsEnum.CustomerOrder:
                            {
                                var orders = await AppContext.Current.GetCustomerOrdersAsync(id);
                                var order = orders?.List?.FirstOrDefault();
                                Utility.Set(AppContext.Items, "Sales.SelectedCustomerOrder", new CustomerOrderViewModel(order));
                                AppContext.AppViewModel.OpenCommand.Execute("CustomerOrder");
                                break;
                            }
                        case ItemsEnum.CustomerInvoice:
                            {
                                var orders = await AppContext.Current.GetCustomerInvoicesAsync(id);
                                var order = orders?.List?.FirstOrDefault();
                                Utility.Set(AppContext.Items, "Sales.SelectedCustomerInvoice", new CustomerInvoiceViewModel(order));
                                AppContext.AppViewModel.OpenCommand.Execute("CustomerInvoice");
                                break;
                            }
                        case ItemsEnum.GoodDelivery:
                            {
                                var orders = await AppContext.Current.GetGoodDeliverysAsync(id);
                                var order = orders?.List?.FirstOrDefault();
                                Utility.Set(AppContext.Items, "Sales.SelectedGoodDelivery", new GoodDeliveryViewModel(order));
                                AppContext.AppViewModel.OpenCommand.Execute("GoodDelivery");
                                break;
                            }
                        case ItemsEnum.CustomerHave:
                            {
                                var orders = await AppContext.Current.GetCustomerHavesAsync(id);
                                var order = orders?.List?.FirstOrDefault();
                                Utility.Set(AppContext.Items, "Sales.SelectedCustomerHave", new CustomerHaveViewModel(order));
                                AppContext.AppViewModel.OpenCommand.Execute("CustomerHave");
                                break;
                            }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex, null);
            }
        }
        /// <summary>
        /// 0 and 1 are fixed column layouts for unit price, pre-tax amount, VAT and optionally
        /// total with tax. 2 is the custom layout.
        /// </summary>
        internal static List<DSelectItem> GetOrderModelList()
        {
            return new List<DSelectItem>()
            {
                 new DSelectItem(){Value=0,Text=$"P.U | HT | TVA" },
                  new DSelectItem(){Value=1,Text= $"P.U | HT | TVA | TTC"},
                    new DSelectItem(){Value=2,Text=$"Personnalisé" }
            };
        }

        /// <summary>
        /// A null Company, or a null or empty Logo, both give false.
        /// </summary>
        public static bool HasLogo() => !string.IsNullOrEmpty(AppContext.Current.Company?.Logo);

        /// <summary>
        /// 0 gives "Tout". Otherwise the current culture's month name is title-cased, so 3 under
        /// French gives "Mars". Values outside 1 to 13 make GetMonthName throw.
        /// </summary>
        internal static string GetMonthsName(this int months) => months == 0 ? "Tout" : CultureInfo.CurrentCulture.TextInfo.ToTitleCase(CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(months));

        /// <summary>
        /// The lookup uses the exact runtime type, so a type that derives from a mapped class, or
        /// one that is not mapped, gets default(ItemsEnum), the enum's zero value.
        /// </summary>
        internal static ItemsEnum GetItemType(this OrderBase order)
        {
            OrderTypes.TryGetValue(order.GetType(), out var type);
            return type;
        }
        /// <summary>
        /// This public, mutable static table maps each concrete order class to its ItemsEnum for
        /// GetItemType. It holds the same nine document kinds that OpenItem can open.
        /// </summary>
        public static Dictionary<Type, ItemsEnum> OrderTypes = new Dictionary<Type, ItemsEnum>
        {
          {typeof(Quotation),ItemsEnum.Quotation },
          {typeof(CustomerOrder),ItemsEnum.CustomerOrder },
          {typeof(CustomerInvoice),ItemsEnum.CustomerInvoice },
          {typeof(GoodDelivery),ItemsEnum.GoodDelivery },
          {typeof(CustomerHave),ItemsEnum.CustomerHave },
          {typeof(SupplierOrder),ItemsEnum.SupplierOrder },
          {typeof(SupplierInvoice),ItemsEnum.SupplierInvoice },
          {typeof(GoodReceipt),ItemsEnum.GoodReceipt },
          {typeof(SupplierHave),ItemsEnum.SupplierHave},
        };
        #endregion
    }
}
