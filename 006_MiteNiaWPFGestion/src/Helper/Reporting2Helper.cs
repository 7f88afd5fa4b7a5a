/*
 * Builds the rows that feed an RDLC order report and picks which report template to use. GetReport
 * takes the first company preferences record and maps its order model to a built-in template file,
 * or to a custom template fetched into the uploads folder. GetOrderData is the main entry point.
 * It first loads the shared data: logo bytes, preferences, addresses, salesperson, payment
 * condition, payment or advance, and linked document numbers. It then emits one OrderRow per item,
 * repeating the header and footer fields on every row. When there are fewer than 14 items and the
 * model is not custom, it pads with blank rows. The private helpers format addresses, the
 * amount-in-words sentence and the company summary from AppContext.Current.Company.
 */
using MiteNia.Common.Util;
using MiteNia.Gestion.Service;
using MiteNia.Gestion.Service.Data;
using MiteNia.Gestion.Service.Data.Enum;
using MiteNia.WPF.Gestion.Reporting.Data;
using MiteNia.WPF.Gestion.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using static MiteNia.WPF.Gestion.Reporting.Data.DataReport;

namespace MiteNia.WPF.Gestion.Helper
{
    /// <summary>
    /// Static helper that holds the report-building extension methods along with the two French
    /// label tables keyed by order type name.
    /// </summary>
    internal static class Reporting2Helper
    {
        /// <summary>
        /// Returns the template path together with a flag that is true only for the CUSTOM model.
        /// Any OrderModel value not matched below leaves the path as an empty string.
        /// </summary>
        public static async Task<(bool isCustomized, string path)> GetReport()
        {
            var company_perfs = (await AppContext.Current.GetCompanyPreferencessAsync())?.FirstOrDefault();

            var path = string.Empty;
            switch (company_perfs.OrderModel)
            {
                case OrderModelEnum.UP_WT_TAV:
                    path = "OrderLogoLight.rdlc";
                    break;
                case OrderModelEnum.UP_WT_TAV_TTC:
                    path = "OrderLogo.rdlc";
                    break;
                case OrderModelEnum.CUSTOM:
                    // This is awaited with the same file name and "Rapport" folder that the next
                    // line uses to build the path, so the fetch finishes before the path is
                    // returned.
                    await FileHelper.GetUploadsFileIfNotExist(company_perfs.CustomModelPath, "Rapport");
                    path = Constant.UploadsFolder + @"Rapport\" + company_perfs.CustomModelPath;
                    break;
            }
            return (isCustomized: company_perfs.OrderModel == OrderModelEnum.CUSTOM, path: path);
        }

        /// <summary>
        /// Produces one table for a single document. The order's runtime type must be a key of
        /// orderTitles and priceTexts unless customTitle is given, because both lookups use the
        /// dictionary indexer and throw KeyNotFoundException on unknown keys. Null order or items
        /// throws ArgumentNullException. Setting hideCompanyInfo leaves the company name, address,
        /// summary and logo blank on every row.
        /// </summary>
        internal static async Task<OrderDataTable> GetOrderData(this OrderBase order, IEnumerable<OrderItemBase> items, string commissionTitle = null, bool hideCompanyInfo = false, string customTitle = null)
        {
            if (order == null)
                throw new ArgumentNullException("order");

            if (items == null)
                throw new ArgumentNullException("items");

            // Every row is created through NewOrderRow so that it matches this table's schema.
            // Item rows and padding rows end up in the same "Order" table.
            var ds = new OrderDataTable { TableName = "Order" };
            var addresses = new List<Address>();
            var orderImageMimeType = string.Empty;
            var orderImageData = (byte[])null;

            // itemRef is the 1-based position of the current item. It serves both as the fallback
            // article reference and as the counter that drives page breaks, with page starting at
            // 1.
            var itemRef = 1;
            var page = 1;
            string quotationNumber = null;
            string orderNumber = null;
            string goodDeliveryNumber = null;
            CompanyPreferences company_perfs;
            Commercial commercial;
            PaymentCondition paymentCondition;
            PaymentBase invoicePayment;
            AdvanceBase goodAdvance;

            // The logo is read once, before the loop, and the same byte array and MIME type are
            // assigned to every row later.
            if (!string.IsNullOrWhiteSpace(AppContext.Current.Company.Logo))
            {
                await FileHelper.GetUploadsFileIfNotExist(AppContext.Current.Company.Logo, "Company");
                var logoPath = Constant.UploadsFolder + @"Company\" + AppContext.Current.Company.Logo;
                orderImageData = Utility.ImageToByteArray(logoPath);
                orderImageMimeType = Utility.GetImageMimeType(logoPath);
            }
            company_perfs = (await AppContext.Current.GetCompanyPreferencessAsync())?.FirstOrDefault();
            // For an order that is neither a customer nor a supplier order, GetAdresses hands back
            // the empty list passed in, so ThirdAddress stays empty.
            addresses = await GetAdresses(order, addresses);
            // A null CommercialId or ConditionId skips the lookup. The matching row fields are
            // then simply never set.
            commercial = order.CommercialId == null ? null : (await AppContext.Current.GetCommercialsAsync(order.CommercialId)).FirstOrDefault();
            paymentCondition = order.ConditionId == null ? null : (await AppContext.Current.GetPaymentConditionsAsync(order.ConditionId)).FirstOrDefault();
            invoicePayment = await GetInvoicePaymentAsync(order);
            goodAdvance = await GetGoodAdvanceAsync(order);

            // The linked quotation, order and delivery numbers are resolved once here. Each can be
            // null, and a null number adds no line to row.Number.
            quotationNumber = await GetQuotationNumber(order);
            orderNumber = await GetOrderNumber(order);
            goodDeliveryNumber = await GetGoodNumber(order);
            foreach (var item in items)
            {
                var row = ds.NewOrderRow();
                row.Page = page;
                row.Number = "N° :           " + order.Number;
                row.OnlyNumber = order.Number;
                row.QuotationNumber = quotationNumber;
                row.OrderNumer = orderNumber;
                // When customTitle is given it overrides the type-based title. The same rule is
                // applied to the padding rows and to the sentence in SetLettrePrice.
                row.Title = customTitle ?? orderTitles[order.GetType().Name];
                // This is the same for every row and is true only above 14 items. For example,
                // 15/14 ≈ 1.07 gives true, while 14/14 = 1.0 gives false.
                row.ShowSubTotal = (1.0 * items.Count() / 14) > 1;
                row.IsCustomer = order is CustomerOrderBase;

                if (!hideCompanyInfo)
                {
                    SetCompanyAdress(row);
                    // The preference Footer flag chooses between the free-text FooterContent and
                    // the summary built from the company fields.
                    row.CompanySummary = company_perfs.Footer ? company_perfs.FooterContent : GetCompanySummary();
                }
                // Without a product internal reference, the position is formatted as a fallback.
                // For instance, 7 gives "ART-0007" and 12345 gives "ART-12345". The result is then
                // cut to 8 characters, so the latter becomes "ART-1234".
                row.ItemReference = (item.Product?.InternalReference ?? itemRef.ToString("ART-0000")).WithMaxLength(8);
                row.ItemCustomReference = item.Reference;
                row.ItemProduct = item?.Product?.Designation?.ToUpper();
                if (!string.IsNullOrEmpty(item?.Description) && company_perfs.ShowItemDetails)
                {
                    // This is shown only when the preference allows item details. Each line of the
                    // description is indented by four tabs, with a leading blank line and a
                    // trailing newline. For example, "a\nb" becomes "\n\n\t\t\t\ta\n\t\t\t\tb\n".
                    row.ItemDescription = "\n" + ("\n" + item?.Description).Replace("\n", "\n\t\t\t\t") + "\n";
                }
                row.ItemQuantity = item.Quantity;
                // The price type defaults to WithoutTaxAmount when preferences are null (see
                // GetItemPriceType). This column and the label set below must use the same test so
                // that the header matches the values.
                row.ItemWithoutTaxUnitPrice = company_perfs.GetItemPriceType() == ItemPriceTypeEnum.WithoutTaxAmount ? item.WithoutTaxUnitPrice : item.UnitPrice;
                row.ItemUnitPrice = item.UnitPrice;
                row.ItemDiscount = item.Discount;
                row.ItemDiscountAmount = item.DiscountAmount;
                row.ItemWithoutTaxAmount = item.WithoutTaxAmount;
                row.ItemTav = item.TavAmount;
                row.ItemAmount = item.Amount;

                // Only a customer invoice with a non-zero OtherExpense fills this field. It is
                // stored as an absolute value, so a negative expense prints as positive.
                if (order is CustomerInvoice && !((order as CustomerInvoice).OtherExpense == 0))
                {
                    row.OtherExpense = Math.Abs((order as CustomerInvoice).OtherExpense);
                }
                row.ItemUnitPriceLabel = company_perfs.GetItemPriceType() == ItemPriceTypeEnum.WithoutTaxAmount ? "P.U HT" : "P.U TTC";
                // The format string is passed to the report. It gives three decimals only for
                // PrecisionTypeEnum.Three and two otherwise.
                row.Precision = (company_perfs.Precision == PrecisionTypeEnum.Three ? "N3" : "N2");
                row.CommissionTitle = commissionTitle;

                if (item.Start.HasValue)
                {
                    row.ItemStartDate = item.Start.Value;
                }
                if (item.End.HasValue)
                {
                    row.ItemEndDate = item.End.Value;
                }
                if (paymentCondition != null)
                {
                    row.PaymentCondition = paymentCondition.Name;
                }
                if (commercial != null)
                {
                    row.Commercial = commercial.Name;
                    row.CommercialEmail = commercial.Email;
                }
                // The three optional lines are appended to row.Number in a fixed order: quotation,
                // then order, then delivery or receipt.
                if (!string.IsNullOrEmpty(quotationNumber))
                {
                    row.Number += "\nN° dev :     " + quotationNumber;
                }
                if (!string.IsNullOrEmpty(orderNumber))
                {
                    row.Number += "\nN° cde :     " + orderNumber;
                }
                if (!string.IsNullOrEmpty(goodDeliveryNumber))
                {
                    row.Number += "\nN° bon :     " + goodDeliveryNumber;
                }
                // The reference is taken from either invoice type. Every other order type gets
                // null.
                row.CustomerInvoiceNumber = ((order as CustomerInvoice)?.Reference ?? (order as SupplierInvoice)?.Reference);

                if (!string.IsNullOrWhiteSpace(AppContext.Current.Company.Logo) && !hideCompanyInfo)
                {
                    row.ImageData = orderImageData;
                    row.LogoMimeType = orderImageMimeType;
                }
                row.CompanyCity = AppContext.Current.Company.City;
                row.Date = order.Date;
                // The deadline date is filled with the order date itself.
                row.DeadLineDate = order.Date;
                if (order is CustomerOrderBase)
                {
                    var customerOrder = order as CustomerOrderBase;
                    row.ThirdName = customerOrder.Customer.Name;
                    // When the customer has no number, one is derived from its Id. For example, Id
                    // 42 gives "FOU-0042".
                    row.ThirdNumber = customerOrder.Customer.Number ?? customerOrder.Customer.Id.ToString("FOU-0000");
                    if (customerOrder.Customer.ParentId != null)
                    {
                        // Only an enabled parent is looked up. Its first billing or all-purpose
                        // address is rendered inline, and its legal status name falls back to an
                        // empty string.
                        var parent = (await AppContext.Current.GetCustomersAsync(customerOrder.Customer.ParentId, enabled: true))?.List?.FirstOrDefault();
                        row.ParentThirdName = parent.Name;
                        row.ParentThirdNumber = parent.Number ?? customerOrder.Customer.Id.ToString("FOU-0000");
                        var parentAdresss = (await AppContext.Current.GetAddressesAsync(customerId: parent.Id)).FirstOrDefault(a => a.TypeId == AddressTypeEnum.BILLING || a.TypeId == AddressTypeEnum.ALL);
                        row.ParentThirdAddress = GetInlineAddress(parent, parentAdresss);
                        row.ThirdStatus = parent?.LegalStatus?.Name ?? string.Empty;
                    }
                }
                else if (order is SupplierOrderBase)
                {
                    var customerOrder = order as SupplierOrderBase;
                    row.ThirdName = customerOrder.Supplier.Name;
                    row.ThirdNumber = customerOrder.Supplier.Number ?? customerOrder.Supplier.Id.ToString("FOU-0000");
                }

                // A payment found on a paid invoice takes precedence over an advance on a delivery
                // or receipt, field by field.
                if (invoicePayment != null || goodAdvance != null)
                {
                    row.PaymentMode = invoicePayment?.PaymentMode?.Name ?? goodAdvance?.PaymentMode?.Name;
                    row.PaymentReference = invoicePayment?.Reference ?? goodAdvance?.Reference;
                }
                row.WithoutTaxAmount = order.WithoutTaxAmount;
                row.TavAmount = order.TavAmount;
                row.TTC = order.TTC;
                row.Discount = order.Discount;
                // Only the two invoice types carry other taxes. Every other order type prints 0.
                row.OtherTaxe = (order as CustomerInvoice)?.OtherTaxes ?? (order as SupplierInvoice)?.OtherTaxes ?? 0;
                SetLettrePrice(order, row, customTitle);

                // The address is reset for each row and then rebuilt from the first billing or
                // all-purpose address. If none matches, GetInlineAddress receives null and returns
                // only the ICE line, or an empty string.
                row.ThirdAddress = string.Empty;
                if (addresses != null && addresses.Any())
                {
                    var adresss = addresses.FirstOrDefault(a => a.TypeId == AddressTypeEnum.BILLING || a.TypeId == AddressTypeEnum.ALL);
                    var third = (order is CustomerOrderBase) ? (Third)(order as CustomerOrderBase)?.Customer : (order as SupplierOrderBase)?.Supplier;
                    row.ThirdAddress = GetInlineAddress(third, adresss);
                }
                // row.Page was already assigned at the top of the loop, so the item that triggers
                // the increment stays on the earlier page. Tracing the modulus, item 14 moves page
                // 1 to 2, item 42 moves page 2 to 3 (modulus 42), and item 56 moves page 3 to 4
                // (modulus 56).
                if (itemRef % (page == 1 ? 14 : ((page + 1) * 14)) == 0)
                {
                    page++;
                }
                ds.Rows.Add(row);
                itemRef++;
            }
            // Because items.Count() is below 14 here, rest equals 14 minus the count. For example,
            // 5 items add 9 blank rows and 0 items add 14. The blank rows carry only Page, an
            // empty product, Title and Number.
            if (items.Count() < 14 && company_perfs.OrderModel != OrderModelEnum.CUSTOM)
            {
                var rest = 14 - items.Count() % 14;
                while (rest-- > 0)
                {
                    var row = ds.NewOrderRow();
                    row.Page = page;
                    row.ItemProduct = string.Empty;
                    row.Title = customTitle ?? orderTitles[order.GetType().Name];
                    row.Number = "N° :           " + order.Number;
                    ds.Rows.Add(row);
                }
            }
            return ds;
        }

        /// <summary>
        /// A payment is fetched only for a customer or supplier invoice whose Status is true, and
        /// only the first payment returned is kept. Every other case returns null.
        /// </summary>
        private static async Task<PaymentBase> GetInvoicePaymentAsync(OrderBase order)
        {
            PaymentBase invoicePayment = null;
            if (order is CustomerInvoice customerInvoice && customerInvoice.Status)
            {
                var invoice_payments = await AppContext.Current.GetCustomerPaymentsAsync(invoiceId: order.Id);
                invoicePayment = invoice_payments?.List?.FirstOrDefault();
            }
            else if (order is SupplierInvoice supplierInvoice && supplierInvoice.Status)
            {
                var invoice_payments = await AppContext.Current.GetSupplierPaymentsAsync(invoiceId: order.Id);
                invoicePayment = invoice_payments?.List?.FirstOrDefault();
            }

            return invoicePayment;
        }

        /// <summary>
        /// An advance is looked up only when a delivery or receipt has a positive AdvancePayment,
        /// and only the first advance returned is used.
        /// </summary>
        private static async Task<AdvanceBase> GetGoodAdvanceAsync(OrderBase order)
        {
            AdvanceBase goodAdvance = null;
            if (order is GoodDelivery goodDeliveryOrder && goodDeliveryOrder.AdvancePayment > 0)
            {
                var advances = await AppContext.Current.GetCustomerAdvancesAsync(deliveryId: goodDeliveryOrder.Id);
                goodAdvance = advances?.List?.FirstOrDefault();
            }
            else if (order is GoodReceipt goodReceiptOrder && goodReceiptOrder.AdvancePayment > 0)
            {
                var advances = await AppContext.Current.GetSupplierAdvancesAsync(receiptId: goodReceiptOrder.Id);
                goodAdvance = advances?.List?.FirstOrDefault();
            }

            return goodAdvance;
        }

        /// <summary>
        /// Builds a multi-line address with each part added only when non-empty. For example, L1
        /// "A", L2 "B", city "C", zip "Z" and phone "P" give "A B\nC, Z\nTél: P". An ICE line is
        /// appended only when the third party is a Customer or a Supplier. A null address yields
        /// just that line, or an empty string.
        /// </summary>
        private static string GetInlineAddress(Third third, Address address)
        {
            var result = string.Empty;
            if (address != null)
            {
                result = address.AdresseLine1 + " " + address.AdresseLine2;
                if (!string.IsNullOrEmpty(address.City))
                {
                    result += ("\n" + address.City);
                }
                if (!string.IsNullOrEmpty(address.Zip))
                {
                    result += ((", " + address.Zip));
                }
                if (!string.IsNullOrEmpty(address.Phone))
                {
                    result += ("\nTél: " + address.Phone);
                }
            }

            if (third is Customer)
            {
                if (!string.IsNullOrEmpty(third?.ICE))
                {
                    result += ("\nICE: " + third?.ICE);
                }
            }
            else if (third is Supplier)
            {
                if (!string.IsNullOrEmpty(third?.ICE))
                {
                    result += ("\nICE: " + third?.ICE);
                }
            }

            return result;
        }

        /// <summary>
        /// These are keyed by the C# type names obtained via nameof, so they match
        /// order.GetType().Name. They supply the document phrase used in the amount-in-words
        /// sentence.
        /// </summary>
        private static readonly Dictionary<string, string> priceTexts = new Dictionary<string, string>
        {
            {nameof(Quotation),"le présent devis" },
            {nameof(CustomerOrder),"la présente commande" },
            {nameof(SupplierOrder),"la présente commande" },
            {nameof(CustomerInvoice),"la présente facture" },
            {nameof(SupplierInvoice),"la présente facture" },
            {nameof(GoodDelivery),"le présent bon de livraison" },
            {nameof(GoodReceipt),"le présent bon de réception" },
            {nameof(CustomerHave),"le présent avoir" },
            {nameof(SupplierHave),"le présent avoir" }
        };

        /// <summary>
        /// Uses the same keys as priceTexts. Customer and supplier variants share a title except
        /// for the two credit-note types.
        /// </summary>
        private static readonly Dictionary<string, string> orderTitles = new Dictionary<string, string>
        {
            {nameof(Quotation),"Devis" },
            {nameof(CustomerOrder),"Bon de commande" },
            {nameof(SupplierOrder),"Bon de commande" },
            {nameof(CustomerInvoice),"Facture" },
            {nameof(SupplierInvoice),"Facture" },
            {nameof(GoodDelivery),"Bon de livraison" },
            {nameof(GoodReceipt),"Bon de réception" },
            {nameof(CustomerHave),"Avoir client" },
            {nameof(SupplierHave),"Avoir fournisseur" }
        };

        /// <summary>
        /// The whole amount is written out in words via ToLettres, with the currency name appended
        /// directly after it and an "s" added when TTC exceeds 1. The fractional part is rounded to
        /// two decimals and added as centimes. For example, 1250.75 gives a fraction of 0.75 and a
        /// val of 75, which appends " et " plus 75 in words plus "centimes".
        /// </summary>
        private static void SetLettrePrice(OrderBase order, OrderRow row, string customTitle = null)
        {
            row.PriceLetter = "Arrêté " + (customTitle ?? priceTexts[order.GetType().Name]) + " à la somme de " + order.TTC.ToLettres();
            row.PriceLetter += AppContext.Current.Currency.Name;
            row.PriceLetter += order.TTC > 1 ? "s" : string.Empty;
            // Rounding to two decimals means a tiny remainder such as 10.004 yields 0.00, so no
            // centimes clause is added.
            if (Math.Round(order.TTC - (int)order.TTC, 2) > 0.0)
            {
                var val = Math.Round(order.TTC - (int)order.TTC, 2) * 100;
                row.PriceLetter += (" et " + val.ToLettres() + (val > 1 ? "centimes" : "centime"));
            }
            // The " TTC" suffix is added only when no custom title replaced the document phrase.
            if (string.IsNullOrEmpty(customTitle))
            {
                row.PriceLetter += " TTC";
            }
        }

        /// <summary>
        /// Fills the company name and a multi-line address from the current company, using the same
        /// part ordering as GetInlineAddress plus an Email line.
        /// </summary>
        private static void SetCompanyAdress(OrderRow row)
        {
            row.CompanyName = AppContext.Current.Company.Name;
            row.CompanyAddress = AppContext.Current.Company.AdresseLine1 + " " + AppContext.Current.Company.AdresseLine2;
            if (!string.IsNullOrEmpty(AppContext.Current.Company.City))
            {
                row.CompanyAddress += (("\n" + AppContext.Current.Company.City));
            }
            if (!string.IsNullOrEmpty(AppContext.Current.Company.Zip))
            {
                row.CompanyAddress += ((", " + AppContext.Current.Company.Zip));
            }
            if (!string.IsNullOrEmpty(AppContext.Current.Company.Phone))
            {
                row.CompanyAddress += ("\nTél: " + AppContext.Current.Company.Phone);
            }
            if (!string.IsNullOrEmpty(AppContext.Current.Company.Email))
            {
                row.CompanyAddress += ("\nEmail: " + AppContext.Current.Company.Email);
            }
        }

        /// <summary>
        /// Takes the first non-null QuotationId from a customer order, a customer invoice or a
        /// delivery, in that order. Every other type returns null without querying.
        /// </summary>
        private static async Task<string> GetQuotationNumber(OrderBase order)
        {
            int? quotationID = (order as CustomerOrder)?.QuotationId ?? (order as CustomerInvoice)?.QuotationId ?? (order as GoodDelivery)?.QuotationId;
            if (quotationID != null)
            {
                var quotations = await AppContext.Current.GetQuotationsAsync(id: quotationID);
                return quotations?.List.FirstOrDefault()?.Number;
            }

            return null;
        }

        /// <summary>
        /// On the customer side, only an invoice or a delivery carries an OrderId, and on the
        /// supplier side only an invoice or a receipt. A bare customer or supplier order therefore
        /// resolves to null.
        /// </summary>
        private static async Task<string> GetOrderNumber(OrderBase order)
        {
            int? orderID = null;

            if (order is CustomerOrderBase customstomerOrder)
            {
                orderID = (order as CustomerInvoice)?.OrderId ?? (order as GoodDelivery)?.OrderId;

                if (orderID != null)
                {
                    var orders = await AppContext.Current.GetCustomerOrdersAsync(id: orderID);
                    return orders?.List.FirstOrDefault()?.Number;
                }
            }
            else if (order is SupplierOrderBase supplierOrder)
            {
                orderID = (order as SupplierInvoice)?.OrderId ?? (order as GoodReceipt)?.OrderId;

                if (orderID != null)
                {
                    var orders = await AppContext.Current.GetSupplierOrdersAsync(id: orderID);
                    return orders?.List.FirstOrDefault()?.Number;
                }
            }

            return null;
        }

        /// <summary>
        /// Only an invoice links to a delivery (customer side) or a receipt (supplier side). Every
        /// other type yields null.
        /// </summary>
        private static async Task<string> GetGoodNumber(OrderBase order)
        {
            int? deliveryId = null;

            if (order is CustomerOrderBase customstomerOrder)
            {
                deliveryId = (order as CustomerInvoice)?.DeliveryId;

                if (deliveryId != null)
                {
                    var orders = await AppContext.Current.GetGoodDeliverysAsync(id: deliveryId);
                    return orders?.List.FirstOrDefault()?.Number;
                }
            }
            else if (order is SupplierOrderBase supplierOrder)
            {
                deliveryId = (order as SupplierInvoice)?.ReceiptId;

                if (deliveryId != null)
                {
                    var orders = await AppContext.Current.GetGoodReceiptsAsync(id: deliveryId);
                    return orders?.List.FirstOrDefault()?.Number;
                }
            }

            return null;
        }

        /// <summary>
        /// Replaces the given list with the third party's addresses. For any other order type, the
        /// list passed in is returned as is.
        /// </summary>
        private static async Task<List<Address>> GetAdresses(OrderBase order, List<Address> addresses)
        {
            if (order is CustomerOrderBase orderCustomer)
            {
                addresses = await AppContext.Current.GetAddressesAsync(customerId: orderCustomer.CustomerId);
            }
            else if (order is SupplierOrderBase orderSupplier)
            {
                addresses = await AppContext.Current.GetAddressesAsync(supplierId: orderSupplier.SupplierId);
            }

            return addresses;
        }

        /// <summary>
        /// Truncates to at most maxLength characters and keeps null as null. For example,
        /// "ABCDEFGHIJ" with 8 gives "ABCDEFGH", and a shorter string is returned unchanged.
        /// </summary>
        public static string WithMaxLength(this string value, int maxLength)
        {
            return value?.Substring(0, Math.Min(value.Length, maxLength));
        }

        /// <summary>
        /// Null preferences fall back to WithoutTaxAmount, so the price column and its label still
        /// agree when no preferences exist.
        /// </summary>
        internal static ItemPriceTypeEnum GetItemPriceType(this CompanyPreferences companyPreferences)
        {
            return companyPreferences == null ? ItemPriceTypeEnum.WithoutTaxAmount : companyPreferences.PriceItemTypeId;
        }

        /// <summary>
        /// Builds a single-line legal footer from the company fields, adding each labelled segment
        /// only when it is non-empty. If Company is null, every ?. yields null, and the result is
        /// just "Siège social : " followed by a space.
        /// </summary>
        public static string GetCompanySummary()
        {
            var result = string.Empty;
            result += "Siège social : " + AppContext.Current.Company?.AdresseLine1 + " " + AppContext.Current.Company?.AdresseLine2;
            if (!string.IsNullOrEmpty(AppContext.Current.Company?.City))
            {
                result += (", " + AppContext.Current.Company?.City + " ");
            }
            if (!string.IsNullOrEmpty(AppContext.Current.Company?.TradeRegister))
            {
                result += ("- RC : " + AppContext.Current.Company?.TradeRegister + " ");
            }
            if (!string.IsNullOrEmpty(AppContext.Current.Company?.PatentNumber))
            {
                result += ("- Patente  n°: " + AppContext.Current.Company?.PatentNumber + " ");
            }
            if (!string.IsNullOrEmpty(AppContext.Current.Company?.TaxIdentifier))
            {
                result += (" I.F : " + AppContext.Current.Company?.TaxIdentifier + " ");
            }
            if (!string.IsNullOrEmpty(AppContext.Current.Company?.CNSS))
            {
                result += ("- Affiliation CNSS : " + AppContext.Current.Company?.CNSS + " ");
            }
            if (!string.IsNullOrEmpty(AppContext.Current.Company?.ICE))
            {
                result += ("- I.C.E : " + AppContext.Current.Company?.ICE + " ");
            }
            if (!string.IsNullOrEmpty(AppContext.Current.Company?.Phone))
            {
                result += ("- Tél : " + AppContext.Current.Company?.Phone + " ");
            }
            if (!string.IsNullOrEmpty(AppContext.Current.Company?.Fax))
            {
                result += ("- Fax : " + AppContext.Current.Company?.Fax + " ");
            }
            if (!string.IsNullOrEmpty(AppContext.Current.Company?.Email))
            {
                result += ("- Email : " + AppContext.Current.Company?.Email + " ");
            }
            if (!string.IsNullOrEmpty(AppContext.Current.Company?.WebSite))
            {
                result += ("- Site web : " + AppContext.Current.Company?.WebSite + " ");
            }

            return result;
        }
    }
}
