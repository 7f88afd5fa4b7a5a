/*
 * Turns raw audit rows (a property name, old value, new value and type name) into French labels
 * and readable values for display. Enrich picks one of three pipelines from the entity type name.
 * Each pipeline drops excluded properties and rows where both values are empty, then swaps id
 * values for names fetched through AppContext.Current, formats booleans, numbers or dates, and
 * renames the property through its dictionary. The AuditItem objects are changed in place, and the
 * returned list is a new filtered list that holds those same objects. Renaming runs last because
 * every switch matches the raw property names.
 */
using Newtonsoft.Json;
using MiteNia.Common.Communication;
using MiteNia.Common.Util;
using MiteNia.Common.WPF;
using MiteNia.Gestion.Service.Data;
using MiteNia.Gestion.Service.Data.Enum;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace MiteNia.WPF.Gestion.Helper
{
    static class AuditEnricherHelper
    {

        /// <summary>
        /// Extension entry point: type is compared with nameof of the entity classes, so the caller
        /// passes the class name, e.g. "Customer". Supplier and Customer share the third-party
        /// pipeline, and every document type shares the item pipeline.
        /// </summary>
        internal static Task<List<AuditItem>> Enrich(this List<AuditItem> items, string type)
        {
            switch (type)
            {
                case nameof(Product):
                    return EnrichProduct(items);
                case nameof(Supplier):
                case nameof(Customer):
                    return EnrichThird(items); 
                case nameof(CustomerOrder):
                case nameof(SupplierOrder):
                case nameof(CustomerInvoice):
                case nameof(SupplierInvoice):
                case nameof(CustomerHave):
                case nameof(SupplierHave):
                case nameof(GoodDelivery):
                case nameof(GoodReceipt):
                case nameof(Quotation):
                    return EnrichThirdItem(items);
            }
            // Any other type name, including null, gets back the same list instance, unfiltered
            // and untouched, in an already completed task.
            return Task.FromResult(items);
        }

        /// <summary>
        /// Product property names whose rows are removed before enrichment; List.Contains compares
        /// them ordinally and case-sensitively, so "userId" would not be dropped.
        /// </summary>
        static readonly List<string> product_ex_props = new List<string> {
                    "UserId",
                    "ProductId",
                    "LastUpdate",
                    "Warranty",
                    "Other",
                    "CategoryId",
                    "Family",
                    "LogisticsPrice",
                    "Id",
                    "IsExempt",
                    "Date",
                    "CompanyId",
                    "SupplierId",
                };
        /// <summary>
        /// Raw product property names mapped to French display labels; a name missing here keeps
        /// its raw form after enrichment.
        /// </summary>
        static readonly Dictionary<string,string> product_trans_dic = new Dictionary<string, string>
        {
                    { "Designation", "Désignation"},
                    { "InternalReference", "Identifiant"},
                    { "FamilyId", "Famille"},
                    { "TavTaxId", "TVA"},
                    { "Type", "Type"},
                    { "BuyingPrice", "Prix d'achat HT"},
                    { "WithoutTaxPrice", "Prix de vente HT"},
                    { "Price", "Prix de vente TTC"},
                    { "Cmup", "CMUP"},
                    { "Margin", "Coefficient"},
                    { "Stock", "Stock"},
                    { "Min", "Min Stock"},
                    { "BarCode", "Code-barres"},
                    { "HasStockManagement", "Gestion de stock"},
                    { "IsEnabled", "Bloqué"},
                    { "IsPublished", "Publiable sur le web"},
                    { "IsMargin", "Le coefficient de marge"},
                    { "IsWithoutTax", "Prix de vente en HT"},
                    { "IsTTC", "Prix de vente en TTC"},
                    { "PackagingId", "Conditionnement"},
                    { "QuantityPerUnit", "Qté/Unité"},
                    { "UnitId", "Unité"},
                    { "Volume", "Volume(m3)"},
                    { "Capacity", "Capacité(lt)"},
                    { "Power", "Puissance(W)"},
                    { "Debit", "Débit(m3/s)"},
                    { "Temperature", "Temp(C°)"},
                    { "Speed", "Vitesse(m/s)"},
                    { "NetWeight", "Poid Net"},
                    { "GrossWeight", "Poid Brut"},
                    { "Length", "Longeur (m)"},
                    { "Width", "Largeur (m)"},
                    { "Height", "Hauteur (m)"},
                    { "InAccount", "Compte Achat"},
                    { "OutAccount", "Compte Vente"},
                    { "CustomerId", "Client"},
                    { "ThirdPartyId", "Famille client"},
                    { "WarehouseId", "Entrepôt"},
                    { "SupplierReference", "Réf fournisseur"},
        };

        /// <summary>
        /// Third-party property names removed before enrichment, matched case-sensitively like the
        /// product list.
        /// </summary>
        static readonly List<string> third_ex_props = new List<string> {
                    "UserId",
                    "Id",
                    "IsExempt",
                    "Date",
                    "CompanyId",
                    "CustomerId",
                    "SupplierId",
                    "CreditAvailable",
                };
        /// <summary>
        /// Display labels for customer and supplier properties, applied after the values are
        /// translated.
        /// </summary>
        static readonly Dictionary<string, string> third_trans_dic = new Dictionary<string, string>
        {
                    { "Name", "Nom"},
                    { "Number", "Identifiant"},
                    { "LegalStatusId", "Satut Jurid"},
                    { "TradeRegister", "Registre de Commerce"},
                    { "TaxIdentifier", "Identifiant fiscale"},
                    { "CNSS", "N° CNSS"},
                    { "Capital", "Capital"},
                    { "BankId", "Banque"},
                    { "Agency", "Code agence"},
                    { "Account", "Numéro du compte (RIB)"},
                    { "Domicile", "Domiciliation"},
                    { "AccountingAccount", "Compte Comptable"},
                    { "IsEnabled", "Activation"},
                    { "Phone", "Tél"},
                    { "Mobile", "Mobile"},
                    { "Fax", "Fax"},
                    { "Email", "Email"},
                    { "Observation", "Observation"},
                    { "WebSite", "Site Web"},
                    { "Patent", "N° TP"},
                    { "FamilyId", "Famille"},
                    { "GrantCredit", "Accorder un crédit"},
                    { "CreditGranted", "Crédit Accordé"},
                    { "TotalDue", "Total dûe"},
                    { "ICE", "N° ICE"},
                    { "CommercialId", "Commercial(e)"},
                    { "Function", "Fonction"},
                    { "TitleId", "Title"},
                    { "AdresseLine1", "Adresse line 1"},
                    { "AdresseLine2", "Adresse line 2"},
                    { "Zip", "Code postal"},
                    { "City", "Ville"},
                    { "Country", "Pays"},
                    { "TypeId", "Type"},
        };


        /// <summary>
        /// Names removed from document audits, mostly link ids between documents and lines, plus
        /// validation and transfer flags.
        /// </summary>
        static readonly List<string> third_item_props = new List<string> {
                    "UserId",
                    "ItemId",
                    "Id",
                    "ExerciceId",
                    "IsValidated",
                    "IsTransferred",
                    "QuotationId",
                    "OrderId",
                    "DeliveryId",
                    "InvoiceId",
                    "HaveId",
                };
        /// <summary>
        /// Labels for document headers and lines; "TTC" and "Amount" share one label, so both show
        /// under the same heading.
        /// </summary>
        static readonly Dictionary<string, string> third_item_dic = new Dictionary<string, string>
        {
                    { "Name", "Nom"},
                    { "Number", "Numéro"},
                    { "ConditionId", "Condition paiement"},
                    { "CustomerId", "Client"},
                    { "SupplierId", "Fournisseur"},
                    { "StatusId", "Etat"},
                    { "ShippingModeId", "Mode livraison"},
                    { "CommercialId", "Commercial(e)"},
                    { "Reference", "Réf"},
                    { "DeliveryTime", "Livraison (jours)"},
                    { "TavAmount", "Mnt TVA"},
                    { "TTC", "Mnt TTC"},
                    { "Amount", "Mnt TTC"},
                    { "Discount", "Remise"},
                    { "DiscountAmount", "Mnt Remise"},
                    { "WithoutTaxAmount", "Mnt HT"},
                    { "ProductId", "Produit"},
                    { "Quantity", "Quantié"},
                    { "WithoutTaxUnitPrice", "Prix U. HT"},
                    { "UnitPrice", "Prix U. TTC"},
                    { "TavId", "TVA (%)"},
                    { "AdvancePayment", "Avance"},
                    { "OtherTaxes", "Autres taxes"},
                    { "TaxeId", "Taxes"},
                    { "Value", "Montant"},
                    { "DeliveryDate", "Date de livraison"},
        };
        

        /// <summary>
        /// Reassigning items makes the loop walk the filtered copy, so the caller's list keeps its
        /// original membership. Each lookup case awaits its catalog fetch inside the loop, so it
        /// runs again for every matching row.
        /// </summary>
        static async Task<List<AuditItem>>  EnrichProduct(List<AuditItem> items)
        {
            // A row survives only if its name is not excluded and at least one value is non-empty:
            // Name "Warranty" is always dropped, and Name "Designation" with Old null and New ""
            // is dropped too.
            items = items.Where(a => !product_ex_props.Contains(a.Name) && (!string.IsNullOrEmpty(a.OldValue) || !string.IsNullOrEmpty(a.NewValue))).ToList();
            foreach (var item in items)
            {
                switch (item.Name)
                {
                    case nameof(Product.FamilyId):
                        // Ids are matched as text via $"{a.Id}", so "5" finds Id 5 but "05" finds
                        // nothing. An unmatched id becomes null, and an empty value stays empty.
                        List<ProductFamily> fams = await AppContext.Current.GetProductsFamiliesAsync();
                        item.OldValue = string.IsNullOrEmpty(item.OldValue) ? string.Empty : fams.FirstOrDefault(a => $"{a.Id}" == item.OldValue)?.Name;
                        item.NewValue = string.IsNullOrEmpty(item.NewValue) ? string.Empty : fams.FirstOrDefault(a => $"{a.Id}" == item.NewValue)?.Name;
                        break;
                    case nameof(Product.TavTaxId):
                        List<TavTax> taxes = await AppContext.Current.GetTavsTaxesAsync();
                        // A found rate is written with two decimals in the current culture plus "
                        // %", so 20 becomes "20.00 %" under invariant formatting. An unmatched id
                        // yields null + " %", which is " %".
                        item.OldValue = !string.IsNullOrEmpty(item.OldValue) ?(taxes.FirstOrDefault(a => $"{a.Id}" == item.OldValue)?.Value.ToString("N2")+" %"): string.Empty;
                        item.NewValue = !string.IsNullOrEmpty(item.NewValue) ? (taxes.FirstOrDefault(a => $"{a.Id}" == item.NewValue)?.Value.ToString("N2") + " %") : string.Empty;
                        break;
                    case nameof(Product.PackagingId):
                        List<Packaging> packages = await AppContext.Current.GetPackagingsAsync();
                        item.OldValue = string.IsNullOrEmpty(item.OldValue) ? string.Empty : packages.FirstOrDefault(a => $"{a.Id}" == item.OldValue)?.Name;
                        item.NewValue = string.IsNullOrEmpty(item.NewValue) ? string.Empty : packages.FirstOrDefault(a => $"{a.Id}" == item.NewValue)?.Name;
                        break;
                    case nameof(Product.UnitId):
                        List<Unit> units = await AppContext.Current.GetUnitsAsync();
                        item.OldValue = string.IsNullOrEmpty(item.OldValue) ? string.Empty : units.FirstOrDefault(a => $"{a.Id}" == item.OldValue)?.Name;
                        item.NewValue = string.IsNullOrEmpty(item.NewValue) ? string.Empty : units.FirstOrDefault(a => $"{a.Id}" == item.NewValue)?.Name;
                        break;
                    // Product price rows carry a customer family id, so only families of the
                    // CUSTOMER kind are searched.
                    case nameof(ProductPrice.ThirdPartyId):
                        List<ThirdPartyFamily> fams0 = await AppContext.Current.GetThirdPartyFamiliesAsync(ThirdPartyFamilyTypeEnum.CUSTOMER);
                        item.OldValue = string.IsNullOrEmpty(item.OldValue) ? string.Empty : fams0.FirstOrDefault(a => $"{a.Id}" == item.OldValue)?.Name;
                        item.NewValue = string.IsNullOrEmpty(item.NewValue) ? string.Empty : fams0.FirstOrDefault(a => $"{a.Id}" == item.NewValue)?.Name;
                        break;
                    case nameof(Product.DefaultWarehouseId):
                        List<Warehouse> warehouses = await AppContext.Current.GetWarehousesAsync();
                        item.OldValue = string.IsNullOrEmpty(item.OldValue) ? string.Empty : warehouses.FirstOrDefault(a => $"{a.Id}" == item.OldValue)?.Name;
                        item.NewValue = string.IsNullOrEmpty(item.NewValue) ? string.Empty : warehouses.FirstOrDefault(a => $"{a.Id}" == item.NewValue)?.Name;
                        break;
                    // Image contents are replaced by a phrase describing the change. Empty new
                    // means removed, otherwise empty old means added, otherwise modified; the
                    // filter has already excluded the case where both are empty.
                    case nameof(Product.Image):
                        if (string.IsNullOrEmpty(item.NewValue))
                            item.NewValue = "a été supprimée";
                        else if (string.IsNullOrEmpty(item.OldValue))
                            item.NewValue = "a été ajoutée";
                        else
                            item.NewValue = "a été modifiée";
                        // The old value is cleared so only the phrase is shown.
                        item.OldValue = string.Empty;
                        break;
                }
                // The formatters run after the switch and act only on the item's Type, so lookup
                // results are reformatted only if their Type is Boolean or Double; this pipeline
                // never formats dates.
                TranslateBoolean(item);
                TranslateDoubles(item);
                // Renaming comes last; doing it before the switch would stop every case from
                // matching.
                if (product_trans_dic.TryGetValue(item.Name,out string name))
                {
                    item.Name = name;
                }
            }
            return items;
        }
        /// <summary>
        /// Customer and supplier pipeline: same filter, id lookup and rename steps as products, but
        /// only booleans are formatted.
        /// </summary>
        static async Task<List<AuditItem>> EnrichThird(List<AuditItem> items)
        {
            // Same rule as the product filter, using the third-party exclusion list.
            items = items.Where(a => !third_ex_props.Contains(a.Name)&& (!string.IsNullOrEmpty(a.OldValue) || !string.IsNullOrEmpty(a.NewValue))).ToList();
            foreach (var item in items)
            {
                switch (item.Name)
                {
                    case nameof(Third.LegalStatusId):
                        List<LegalStatus> legals = await AppContext.Current.GetLegalStatusAsync();
                        item.OldValue = string.IsNullOrEmpty(item.OldValue) ? string.Empty : legals.FirstOrDefault(a => $"{a.Id}" == item.OldValue)?.Name;
                        item.NewValue = string.IsNullOrEmpty(item.NewValue) ? string.Empty : legals.FirstOrDefault(a => $"{a.Id}" == item.NewValue)?.Name;
                        break;
                    case nameof(Third.FamilyId):
                        // Called without a family kind, unlike the product price case that asks
                        // for CUSTOMER families.
                        List<ThirdPartyFamily> fams0 = await AppContext.Current.GetThirdPartyFamiliesAsync();
                        item.OldValue = string.IsNullOrEmpty(item.OldValue) ? string.Empty : fams0.FirstOrDefault(a => $"{a.Id}" == item.OldValue)?.Name;
                        item.NewValue = string.IsNullOrEmpty(item.NewValue) ? string.Empty : fams0.FirstOrDefault(a => $"{a.Id}" == item.NewValue)?.Name;
                        break;
                    case nameof(Third.CommercialId):
                        // Commercials are fetched one by one by id rather than from a full list.
                        await TranslateCommercial(item);
                        break;
                    case nameof(Third.BankId):
                        List<Bank> banks = await AppContext.Current.GetBanksAsync();
                        item.OldValue = string.IsNullOrEmpty(item.OldValue) ? string.Empty : banks.FirstOrDefault(a => $"{a.Id}" == item.OldValue)?.Name;
                        item.NewValue = string.IsNullOrEmpty(item.NewValue) ? string.Empty : banks.FirstOrDefault(a => $"{a.Id}" == item.NewValue)?.Name;
                        break;
                    case nameof(Contact.TitleId):
                        List<ContactTitle> titles = await AppContext.Current.GetContactsTitlesAsync();
                        item.OldValue = string.IsNullOrEmpty(item.OldValue) ? string.Empty : titles.FirstOrDefault(a => $"{a.Id}" == item.OldValue)?.Name;
                        item.NewValue = string.IsNullOrEmpty(item.NewValue) ? string.Empty : titles.FirstOrDefault(a => $"{a.Id}" == item.NewValue)?.Name;
                        break;
                    // The literal "Type" is not a key in third_trans_dic (which holds "TypeId"),
                    // so the row keeps the label "Type" after its values are decoded.
                    case "Type":
                        EnrichType(item);
                        break;
                }
                TranslateBoolean(item);
                if (third_trans_dic.TryGetValue(item.Name, out string name))
                {
                    item.Name = name;
                }
            }
            return items;
        }

        /// <summary>
        /// Only values that parse as an int greater than zero are looked up; "", "abc" or "0" stay
        /// as they are. If the fetch returns null or an empty list, the value becomes null.
        /// </summary>
        static async Task TranslateCommercial(AuditItem item)
        {
            if (int.TryParse(item.OldValue, out int oldId) && oldId > 0)
            {
                List<Commercial> olds = await AppContext.Current.GetCommercialsAsync(oldId);
                item.OldValue = olds?.FirstOrDefault()?.Name;
            }
            if (int.TryParse(item.NewValue, out int newId) && newId > 0)
            {
                List<Commercial> news = await AppContext.Current.GetCommercialsAsync(newId);
                item.NewValue = news?.FirstOrDefault()?.Name;
            }
        }

        /// <summary>
        /// Enum.TryParse takes either a member name or a numeric string. On failure it leaves the
        /// enum at its default (0), so unreadable text is shown as whatever address type has Value
        /// 0, or null if none does.
        /// </summary>
        static void EnrichAddressType(AuditItem item)
        {
            if (!string.IsNullOrEmpty(item.OldValue))
            {
                Enum.TryParse(item.OldValue, out AddressTypeEnum oldtype);
                item.OldValue = AppHelper.GetAddressTypes().FirstOrDefault(a => a.Value == (int)oldtype)?.Text;
            }
            if (!string.IsNullOrEmpty(item.NewValue))
            {
                Enum.TryParse(item.NewValue, out AddressTypeEnum newtype);
                item.NewValue = AppHelper.GetAddressTypes().FirstOrDefault(a => a.Value == (int)newtype)?.Text;
            }
        }
        /// <summary>
        /// Same decoding as the address types, but against ThirdTypeEnum and
        /// AppHelper.GetThirdTypes; an empty value is left empty.
        /// </summary>
        static void EnrichType(AuditItem item)
        {
            if (!string.IsNullOrEmpty(item.OldValue))
            {
                Enum.TryParse(item.OldValue, out ThirdTypeEnum oldtype);
                item.OldValue = AppHelper.GetThirdTypes().FirstOrDefault(a => a.Value == (int)oldtype)?.Text;
            }
            if (!string.IsNullOrEmpty(item.NewValue))
            {
                Enum.TryParse(item.NewValue, out ThirdTypeEnum newtype);
                item.NewValue = AppHelper.GetThirdTypes().FirstOrDefault(a => a.Value == (int)newtype)?.Text;
            }
        }
        
        
        /// <summary>
        /// Acts only when the recorded type name is "Boolean". bool.TryParse accepts "True" or
        /// "false" in any letter case, and values such as "1" fail and stay as written.
        /// </summary>
        static void TranslateBoolean(AuditItem item)
        {
            if (item.Type== nameof(Boolean))
            {
                if (bool.TryParse(item.OldValue, out bool old))
                {
                    item.OldValue = old ? "Oui" : "Non";
                }
                if (bool.TryParse(item.NewValue, out bool news))
                {
                    item.NewValue = news ? "Oui" : "Non";
                }
            }
        }
        /// <summary>
        /// Acts only on "DateTime" rows and rewrites parsable values as the current culture's short
        /// date, dropping the time part. Only the document pipeline calls it.
        /// </summary>
        static void TranslateDate(AuditItem item)
        {
            if (item.Type== nameof(DateTime))
            {
                if (DateTime.TryParse(item.OldValue, out DateTime old))
                {
                    item.OldValue = old.ToShortDateString();
                }
                if (DateTime.TryParse(item.NewValue, out DateTime news))
                {
                    item.NewValue = news.ToShortDateString();
                }
            }
        }
        /// <summary>
        /// Acts only on "Double" rows. Values that do not parse in the current culture are left
        /// unchanged.
        /// </summary>
        static void TranslateDoubles(AuditItem item)
        {
            if (item.Type == nameof(Double))
            {
                 // Takes the text between the first ':' and the next '}' of Constant.StringFormat,
                 // so a pattern shaped like "{0:N2}" gives "N2". The pattern must contain a colon,
                 // or indexing [1] throws.
                 string format = Constant.StringFormat.Split(':')[1].Split('}')[0];
                if (double.TryParse(item.OldValue, out double old))
                {
                    item.OldValue = old.ToString(format);
                }
                if (double.TryParse(item.NewValue, out double news))
                {
                    item.NewValue = news.ToString(format);
                }
            }
        }

        /************ THird Item ***************/
        static async Task<List<AuditItem>> EnrichThirdItem(List<AuditItem> items)
        {
            // Same filter rule as the other pipelines, using the document exclusion list.
            items = items.Where(a => !third_item_props.Contains(a.Name) && (!string.IsNullOrEmpty(a.OldValue) || !string.IsNullOrEmpty(a.NewValue))).ToList();
            foreach (var item in items)
            {
                switch (item.Name)
                {
                    // Customer ids are resolved by a single-id fetch whose result wraps a List.
                    // Non-numeric or non-positive values stay as written, and a fetch returning no
                    // match sets null.
                    case nameof(CustomerOrderBase.CustomerId):
                        if (int.TryParse(item.OldValue, out int oldid) && oldid > 0)
                        {

                            var old = await AppContext.Current.GetCustomersAsync(oldid);
                            item.OldValue = old?.List?.FirstOrDefault()?.Name;
                        }
                        if (int.TryParse(item.NewValue, out int newid) && newid > 0)
                        {

                            var news = await AppContext.Current.GetCustomersAsync(newid);
                            item.NewValue = news?.List?.FirstOrDefault()?.Name;
                        }
                        break;
                    // Same single-id resolution as customers, against the supplier fetch.
                    case nameof(SupplierOrderBase.SupplierId):
                        if (int.TryParse(item.OldValue, out int oldid0) && oldid0 > 0)
                        {

                            var old = await AppContext.Current.GetSuppliersAsync(oldid0);
                            item.OldValue = old?.List?.FirstOrDefault()?.Name;
                        }
                        if (int.TryParse(item.NewValue, out int newid0) && newid0 > 0)
                        {

                            var news = await AppContext.Current.GetSuppliersAsync(newid0);
                            item.NewValue = news?.List?.FirstOrDefault()?.Name;
                        }
                        break;
                    // Line rows show the product's Designation rather than its name; the search
                    // criteria carry only the Id.
                    case nameof(OrderItemBase.ProductId): //used in item
                        if (int.TryParse(item.OldValue, out int oldid1) && oldid1 > 0)
                        {
                            var old = await AppContext.Current.GetProductsAsync(new MiteNia.Gestion.Service.Inputs.ProductSearchCriteria { Id = oldid1 });
                            item.OldValue = old?.List?.FirstOrDefault()?.Designation;
                        }
                        if (int.TryParse(item.NewValue, out int newid1) && newid1 > 0)
                        {

                            var news = await AppContext.Current.GetProductsAsync(new MiteNia.Gestion.Service.Inputs.ProductSearchCriteria { Id = newid1 });
                            item.NewValue = news?.List?.FirstOrDefault()?.Designation;
                        }
                        break;
                    // Matched through nameof(Quotation.StatusId), which is just "StatusId", so
                    // every document type's status is decoded against the quotation status list,
                    // with the same Enum.TryParse fallback to 0 as EnrichType.
                    case nameof(Quotation.StatusId):
                        if (!string.IsNullOrEmpty(item.OldValue))
                        {
                            Enum.TryParse(item.OldValue, out QuotationStatusEnum oldtype);
                            item.OldValue = AppHelper.GetQuotationStatus().FirstOrDefault(a => a.Value == (int)oldtype)?.Text;
                        }
                        if (!string.IsNullOrEmpty(item.NewValue))
                        {
                            Enum.TryParse(item.NewValue, out QuotationStatusEnum newtype);
                            item.NewValue = AppHelper.GetQuotationStatus().FirstOrDefault(a => a.Value == (int)newtype)?.Text;
                        }
                        break;
                    // Shipping modes, payment conditions and other taxes use the same text-id
                    // lookup as the product catalogs: empty stays empty, and an unmatched id
                    // becomes null.
                    case nameof(OrderBase.ShippingModeId):
                        List<ShippingMode> shippings = await AppContext.Current.GetShippingModesAsync();
                        item.OldValue = string.IsNullOrEmpty(item.OldValue) ? string.Empty : shippings.FirstOrDefault(a => $"{a.Id}" == item.OldValue)?.Name;
                        item.NewValue = string.IsNullOrEmpty(item.NewValue) ? string.Empty : shippings.FirstOrDefault(a => $"{a.Id}" == item.NewValue)?.Name;
                        break;
                    case nameof(OrderBase.CommercialId):
                        await TranslateCommercial(item);
                        break;
                    case nameof(OrderBase.ConditionId):
                        List<PaymentCondition> conditions = await AppContext.Current.GetPaymentConditionsAsync();
                        item.OldValue = string.IsNullOrEmpty(item.OldValue) ? string.Empty : conditions.FirstOrDefault(a => $"{a.Id}" == item.OldValue)?.Name;
                        item.NewValue = string.IsNullOrEmpty(item.NewValue) ? string.Empty : conditions.FirstOrDefault(a => $"{a.Id}" == item.NewValue)?.Name;
                        break;
                    case nameof(CustomerInvoiceOtherTaxe.TaxeId):
                        List<OtherTaxe> othertaxes = await AppContext.Current.GetOtherTaxesAsync();
                        item.OldValue = string.IsNullOrEmpty(item.OldValue) ? string.Empty : othertaxes.FirstOrDefault(a => $"{a.Id}" == item.OldValue)?.Name;
                        item.NewValue = string.IsNullOrEmpty(item.NewValue) ? string.Empty : othertaxes.FirstOrDefault(a => $"{a.Id}" == item.NewValue)?.Name;
                        break;
                    // Same rate formatting as the product TavTaxId case, including the " %" result
                    // for an unmatched id.
                    case nameof(OrderItemBase.TavId):
                        List<TavTax> taxes = await AppContext.Current.GetTavsTaxesAsync();
                        item.OldValue = !string.IsNullOrEmpty(item.OldValue) ? (taxes.FirstOrDefault(a => $"{a.Id}" == item.OldValue)?.Value.ToString("N2") + " %") : string.Empty;
                        item.NewValue = !string.IsNullOrEmpty(item.NewValue) ? (taxes.FirstOrDefault(a => $"{a.Id}" == item.NewValue)?.Value.ToString("N2") + " %") : string.Empty;
                        break;
                }
                // This pipeline is the only one that applies all three formatters, since document
                // rows carry amounts and dates.
                TranslateBoolean(item);
                TranslateDoubles(item);
                TranslateDate(item);
                // Renaming last keeps the raw names matchable in the switch; names missing from
                // the dictionary are shown as they are.
                if (third_item_dic.TryGetValue(item.Name, out string name))
                {
                    item.Name = name;
                }
            }
            return items;
        }

    }
}
