/*
 * Turns worksheets already read into a DataSet into domain objects for import: customer invoices,
 * products, customers or suppliers, and stock-count lines. It also writes customers or suppliers
 * back into a worksheet for export. Each import reads only the first table, skips a fixed block of
 * leading header rows and reads cells by fixed column positions. Names and references are resolved
 * against lists or searches fetched through AppContext.Current. The invoice import gathers
 * problems into one message and throws, while the product and third-party imports return an
 * ImportResult holding both the built list and per-row errors. Customer imports need
 * CheckParentDataAsync called afterwards to attach parent customers, and WriteLines fills cells
 * one column to the right of the import's zero-based indexes, so exported rows follow the import
 * layout.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using MiteNia.Gestion.Service.Data;
using MiteNia.Gestion.Service.Data.Enum;
using MiteNia.WPF.Gestion.ViewModel;
using MiteNia.WPF.Gestion.ViewModel.Import;
using OfficeOpenXml;

namespace MiteNia.WPF.Gestion.Helper
{
    /// <summary>
    /// Extension methods on DataSet, DataRow, ImportResult and ExcelWorksheet; the class has no
    /// fields, so nothing is kept between calls and every lookup goes through AppContext.Current.
    /// </summary>
    internal static class ExcelHelper
    {

        /// <summary>
        /// Builds invoices from rows grouped by the invoice number in column 1. The first row seen
        /// for a number creates the invoice and reads its header columns (date, customer names,
        /// advance payment, status), and every row, that first one included, adds one line item.
        /// Returns null for a null DataSet; otherwise returns the full list, or throws an
        /// OperationCanceledException whose message lists every problem found, so callers never
        /// receive a partly checked list.
        /// </summary>
        internal static async Task<List<CustomerInvoice>> GetCustomerInvoices(this DataSet dataset)
        {
            if (dataset != null)
            {
                // Problems are appended here as French lines instead of being thrown at once, so
                // one pass reports every unknown customer, unknown product, duplicate number and
                // stock shortfall in the file.
                string errors = string.Empty;
                var customerInvoices = new List<CustomerInvoice>();
                // Products already met in this import; later rows reuse the same instance, so
                // stock deducted for one row is what the next row of that product is checked
                // against.
                var usedProducts = new List<Product>();

                // Tax rates are fetched once and matched in memory for every line.
                var tavs = await AppContext.Current.GetTavsTaxesAsync();

                var dt_orders = dataset.Tables[0];
                foreach (DataRow row in dt_orders.Rows)
                {
                    // Rows at positions 0 through 7 are the sheet's header and are skipped. Rows
                    // whose invoice-number cell is empty, or is not a string, are ignored wherever
                    // they appear.
                    if (dt_orders.Rows.IndexOf(row) > 7 && !string.IsNullOrEmpty(row[1] as string))
                    {

                        // Grouping uses exact, case-sensitive comparison and does not need the
                        // rows to be adjacent, so "F1" and "f1" become two invoices while two
                        // scattered "F1" rows share one.
                        var customerInvoice = customerInvoices.FirstOrDefault(a => a.Number == row[1] as string);
                        if (customerInvoice == null)
                        {
                            // A number already stored in the database is reported, but the invoice
                            // is still built so the rest of its rows get checked too.
                            var existingMsg = await AppContext.Current.GetCustomerInvoicesAsync(null, row[1] as string);
                            var existing = existingMsg?.List?.FirstOrDefault();
                            if (existing != null)
                            {
                                errors = $"{errors}- Une facture avec le numéro: '{row[1] as string}' existe déjà dans la base de données.\n";
                            }

                            customerInvoice = new CustomerInvoice { Number = row[1] as string };
                            var firstName = row[3] as string;
                            var lastName = row[4] as string;
                            // The customer is searched by the first-name column first and, only if
                            // that finds nothing, by the last-name column; the first result of the
                            // search is taken.
                            var customerMsg = await AppContext.Current.GetCustomersAsync(null, firstName, true);
                            var cutomer = customerMsg?.List?.FirstOrDefault();
                            if (cutomer == null)
                            {
                                customerMsg = await AppContext.Current.GetCustomersAsync(null, lastName, true);
                                cutomer = customerMsg?.List?.FirstOrDefault();
                            }

                            if (cutomer != null)
                            {
                                customerInvoice.CustomerId = cutomer.Id;
                                customerInvoice.Customer = cutomer;
                            }
                            else
                            {
                                errors = $"{errors}- Le client '{firstName} {lastName}' n'est pas reconnu.\n";
                            }

                            // Parsed with the current culture; an unreadable date leaves Date at
                            // its default.
                            if (DateTime.TryParse(row[2].ToString(), out var date))
                            {
                                customerInvoice.Date = date;
                            }

                            // Read only from the invoice's first row, because this block runs only
                            // when the invoice is created; text such as "150.5" fails int.TryParse
                            // and adds nothing.
                            if (int.TryParse(row[14].ToString(), out int advancePayment))
                            {
                                customerInvoice.AdvancePayment += advancePayment;
                            }

                            var status = row[15] as string;
                            // The status text must match exactly; any other value, empty included,
                            // leaves the invoice as a draft. The statuses build on each other:
                            // settled also sets validated, and transferred sets all three flags.
                            switch (status)
                            {
                                case "Brouillon":
                                    //Nothing to do
                                    break;
                                case "Validée":
                                    customerInvoice.IsValidated = true;
                                    break;
                                case "Réglée":
                                    customerInvoice.Status = customerInvoice.IsValidated = true;
                                    break;
                                case "Transferée":
                                    customerInvoice.IsTransferred = customerInvoice.Status = customerInvoice.IsValidated = true;
                                    break;
                            }

                            customerInvoices.Add(customerInvoice);
                        }

                        // Every row yields a line even when its product or figures could not be
                        // resolved; those problems are already in errors, and the method throws
                        // before returning.
                        var item = new CustomerInvoiceItem
                        {
                            InvoiceId = customerInvoice.Id
                        };

                        var productInternalReference = row[5] as string;
                        // Looked up by keyword search on column 5, taking the first result without
                        // comparing references exactly.
                        var productMsg = await AppContext.Current.GetProductsAsync(new MiteNia.Gestion.Service.Inputs.ProductSearchCriteria { Keyword = productInternalReference });
                        var product = productMsg?.List?.FirstOrDefault();
                        if (product != null)
                        {
                            var knownProduct = usedProducts.FirstOrDefault(a => a.Id == product.Id);
                            if (knownProduct != null) product = knownProduct;
                            else usedProducts.Add(product);
                            item.ProductId = product.Id;
                        }
                        else
                        {
                            errors = $"{errors}- L'article '{productInternalReference}' n'est pas reconnu.\n";
                        }

                        if (int.TryParse(row[6].ToString(), out int quantity))
                        {
                            item.Quantity = quantity;
                            // Stock counts only for stock-managed products on invoices that are
                            // validated but not transferred. Example: stock 10 and two rows of 6
                            // for that product. The first row lowers the shared stock to 4, so the
                            // second row's 6 exceeds it and is reported.
                            if (product != null && product.HasStockManagement && quantity > product.Stock && customerInvoice.IsValidated && !customerInvoice.IsTransferred)
                            {
                                errors = $"{errors}La quantité commandée de produit '{product.Designation}' n'est pas disponible en stock";
                            }
                            else if (product != null && product.HasStockManagement && customerInvoice.IsValidated && !customerInvoice.IsTransferred)
                            {
                                // This changes the product object shared by all rows of the same
                                // product, and only when the quantity is available.
                                product.Stock -= quantity;
                            }
                        }

                        // Only whole numbers are accepted; anything else leaves the line's
                        // Discount unset.
                        if (int.TryParse(row[8].ToString(), out int discount))
                        {
                            item.Discount = discount;
                        }

                        // Récupérer la tav
                        var strTav = row[9].ToString();
                        TavTax tavTax = null;
                        // The cell holds a fraction, and '.' is replaced by ',' before parsing, so
                        // "0.2" reads as 0.2 under a culture whose decimal separator is a comma.
                        // The value is scaled to a percentage in decimal arithmetic so that 0.2
                        // becomes exactly 20 and can equal a stored rate with ==. A rate with no
                        // match leaves TavId unset and adds no error.
                        if (!string.IsNullOrEmpty(strTav) && double.TryParse(strTav.Replace('.', ','), out double tav))
                        {
                            tav = (double)((decimal)tav * 100);
                            tavTax = tavs.FirstOrDefault(a => a.Value == tav);
                            if (tavTax != null) item.TavId = tavTax.Id;
                        }

                        // The unit price adds the matched rate to the pre-tax price; with no
                        // matched rate it equals the pre-tax price.
                        if (double.TryParse(row[7].ToString(), out double priceWithoutTax))
                        {
                            item.WithoutTaxUnitPrice = priceWithoutTax;
                            item.UnitPrice = priceWithoutTax * (1 + (tavTax?.Value ?? 0) / 100);
                        }


                        // Columns 10 to 13 are taken as written in the sheet, not recomputed from
                        // quantity, price and rate, and they feed the invoice totals below.
                        if (double.TryParse(row[10].ToString(), out double withoutTaxAmount))
                        {
                            item.WithoutTaxAmount = withoutTaxAmount;
                        }

                        if (double.TryParse(row[11].ToString(), out double discountAmount))
                        {
                            item.DiscountAmount = discountAmount;
                        }

                        if (double.TryParse(row[12].ToString(), out double tavAmount))
                        {
                            item.TavAmount = tavAmount;
                        }

                        if (double.TryParse(row[13].ToString(), out double amount))
                        {
                            item.Amount = amount;
                        }

                        // The items list is created on the invoice's first line.
                        if (customerInvoice.Items == null) customerInvoice.Items = new List<CustomerInvoiceItem>();
                        customerInvoice.Items.Add(item);
                    }
                }
                // Thrown only after every row was read, so the message covers the whole file and
                // no invoice is returned.
                if (!string.IsNullOrEmpty(errors)) throw new OperationCanceledException(errors);

                // Invoice totals are sums over the lines. Example: lines with pre-tax 100 and 50
                // and tax 20 and 10 give WithoutTaxAmount 150, TavAmount 30 and TTC 180.
                customerInvoices.ForEach(inv =>
                {
                    inv.Discount = inv.Items.Sum(a => a.DiscountAmount);
                    inv.WithoutTaxAmount = inv.Items.Sum(a => a.WithoutTaxAmount);
                    inv.TavAmount = inv.Items.Sum(a => a.TavAmount);
                    inv.TTC = inv.TavAmount + inv.WithoutTaxAmount;
                });

                return customerInvoices;
            }

            return null;
        }

        /// <summary>
        /// Builds or updates one product per row whose designation in column 2 is non-empty. A
        /// stored product whose internal reference equals column 1, ignoring case, is updated in
        /// place; otherwise a new enabled product is created. Problems become ImportError entries
        /// and the product is still added, so callers must inspect Errors before saving. Returns
        /// null for a null DataSet.
        /// </summary>
        internal static async Task<ImportResult<Product>> GetPorducts(this DataSet dataset)
        {
            if (dataset != null)
            {
                var result = new ImportResult<Product>
                {
                    List = new List<Product>(),
                    Errors = new List<ImportError>()
                };

                // Reference lists are loaded once before the loop and searched in memory for every
                // row.
                var tavs = await AppContext.Current.GetTavsTaxesAsync();
                var families = await AppContext.Current.GetProductsFamiliesAsync();
                var warehouses = await AppContext.Current.GetWarehousesAsync();
                var units = await AppContext.Current.GetUnitsAsync();
                var packagings = await AppContext.Current.GetPackagingsAsync();

                var dt_products = dataset.Tables[0];
                foreach (DataRow row in dt_products.Rows)
                {
                    if (dt_products.Rows.IndexOf(row) > 7 && !string.IsNullOrEmpty(row[2] as string))
                    {
                        // One-based position in the table, header rows included, used only in
                        // error texts.
                        int index = dt_products.Rows.IndexOf(row) + 1;
                        string refrence = row[1] as string;
                        var productMsg = await AppContext.Current.GetProductsAsync(new MiteNia.Gestion.Service.Inputs.ProductSearchCriteria { Keyword = refrence });
                        // Of the search results, only one whose reference equals the cell text
                        // ignoring case counts as the same product.
                        var product = productMsg?.List?.FirstOrDefault(a => a.InternalReference.Equals(refrence, StringComparison.InvariantCultureIgnoreCase));
                        if (product == null) product = new Product { IsEnabled = true };

                        // These fields are overwritten on stored products too, so every update
                        // resets Date and LastUpdate to today and the company to the current one.
                        product.Date = DateTime.Today;
                        product.CompanyId = AppContext.Current.Company.Id;
                        product.IsWithoutTax = true;
                        product.LastUpdate = DateTime.Today;
                        product.InternalReference = refrence;
                        product.Designation = row[2] as string;
                        product.BarCode = row[6] as string;
                        product.HasStockManagement = (row[7] as string) == "Oui";
                        product.InAccount = row[15] as string;
                        product.OutAccount = row[16] as string;
                        // Only the exact text "Personnalisé" maps to the customized category; every
                        // other value maps to the standard category.
                        product.CategoryId = (row[4] as string) == "Personnalisé" ? 
                            ProductCategoryEnum.Customized : 
                            ProductCategoryEnum.Standard;
                        // Duplicates are checked only against earlier rows of this file, not the
                        // database, and the duplicate row is still added to the list.
                        if (result.List.Any(a => !string.IsNullOrEmpty(a.InternalReference) && a.InternalReference.Equals(product.InternalReference, StringComparison.InvariantCultureIgnoreCase)))
                        {
                            result.Errors.Add(new ImportError
                            {
                                Name = "Numéro",
                                Description = $"Le numéro '{product.InternalReference}' est déjà utilisé dans le même fichier d'import, ligne {index}",
                            });
                        }

                        if (result.List.Any(a => !string.IsNullOrEmpty(a.Designation) && a.Designation.Equals(product.Designation, StringComparison.InvariantCultureIgnoreCase)))
                        {
                            result.Errors.Add(new ImportError
                            {
                                Name = "Désignation",
                                Description = $"La désignation '{product.Designation}' est déjà utilisée dans le même fichier d'import, ligne {index}",
                            });
                        }

                        // Search family
                        if (!string.IsNullOrEmpty(row[3] as string))
                        {
                            // Family names must match exactly, including case, unlike warehouses,
                            // units and packagings, which ignore case.
                            var family = families.FirstOrDefault(a => a.Name == row[3] as string);
                            if (family != null)
                            {
                                product.FamilyId = family.Id;
                            }
                            else
                            {
                                result.Errors.Add(new ImportError
                                {
                                    Name = "Famille",
                                    Description = $"La famille '{row[3]}' n'existe pas dans le système, ligne {index}",
                                });
                            }
                        }

                        if (!string.IsNullOrEmpty(row[5] as string))
                        {
                            // The customer is resolved by a name search on column 5, taking the
                            // first result.
                            var custMsg = await AppContext.Current.GetCustomersAsync(null, row[5] as string, true);
                            var cust = custMsg.List.FirstOrDefault();
                            if (cust != null)
                            {
                                product.CustomerId = cust.Id;
                            }
                            else
                            {
                                result.Errors.Add(new ImportError
                                {
                                    Name = "Client",
                                    Description = $"Le client '{row[5]}' n'existe pas dans le système, ligne {index}",
                                });
                            }

                        }

                        // The purchase price always updates BuyingPrice but seeds Cmup only for a
                        // product with Id 0, the one created above, so a stored product keeps its
                        // Cmup.
                        if (double.TryParse(row[8].ToString(), out double dPurchaseValue))
                        {
                            product.BuyingPrice = dPurchaseValue;
                            if (product.Id == 0) product.Cmup = dPurchaseValue;
                        }

                        if (double.TryParse(row[9].ToString(), out double priceWithoutTax))
                        {
                            // Price starts equal to the pre-tax price and is raised below when a
                            // rate matches; if column 9 does not parse, a stored product keeps its
                            // prices.
                            product.Price = product.WithoutTaxPrice = priceWithoutTax;
                        }

                        // Search Tav
                        string tavValue = row[10].ToString();
                        // Only fractions below 1 are accepted. The first attempt turns '.' into
                        // ','; if that fails or gives 1 or more, the else branch retries with ','
                        // turned into '.'. Which branch handles "0.2" or "0,2" therefore depends
                        // on the current culture. Either way 0.2 becomes 20 and a pre-tax price of
                        // 100 becomes 120. A whole percentage such as 20 passes neither branch and
                        // is skipped without an error.
                        if (!string.IsNullOrEmpty(tavValue) && double.TryParse(tavValue.Replace('.', ','), out double dTavValue) && dTavValue < 1)
                        {
                            dTavValue = (double)((decimal)dTavValue * 100);
                            var tav = tavs.FirstOrDefault(a => a.Value == dTavValue);
                            if (tav != null)
                            {
                                product.TavTaxId = tav.Id;
                                product.Price = (1 + dTavValue / 100) * product.WithoutTaxPrice;
                            }
                            else
                            {
                                result.Errors.Add(new ImportError
                                {
                                    Name = "TVA",
                                    Description = $"La Tva '{dTavValue}%' n'existe pas dans le système, ligne {index}",
                                });
                            }
                        }
                        else
                        {
                            // Cas 0,200 or 0,2
                            if (!string.IsNullOrEmpty(tavValue) && double.TryParse(tavValue.Replace(',', '.'), out double pValue) && pValue < 1)
                            {
                                // Same decimal scaling and matching as the first branch.
                                pValue = (double)((decimal)pValue * 100);
                                var tav = tavs.FirstOrDefault(a => a.Value == pValue);
                                if (tav != null)
                                {
                                    product.TavTaxId = tav.Id;
                                    product.Price = (1 + pValue / 100) * product.WithoutTaxPrice;
                                }
                                else
                                {
                                    result.Errors.Add(new ImportError
                                    {
                                        Name = "TVA",
                                        Description = $"La Tva '{pValue}%' n'existe pas dans le système, ligne {index}",
                                    });
                                }
                            }
                        }

                        // Initial stock applies only to new products; the import never changes a
                        // stored product's stock.
                        if (double.TryParse(row[11].ToString(), out double initialStock) && product.Id == 0)
                        {
                            product.Stock = initialStock;
                        }

                        // Min and Max are overwritten whenever their cells parse, on new and
                        // stored products alike.
                        if (double.TryParse(row[12].ToString(), out double min))
                        {
                            product.Min = min;
                        }

                        if (double.TryParse(row[13].ToString(), out double max))
                        {
                            product.Max = max;
                        }

                        // Search Warehouse
                        if (!string.IsNullOrEmpty(row[14] as string))
                        {
                            // Warehouse names are matched ignoring case; an unknown name is
                            // reported and leaves the previous default warehouse in place.
                            var warehouse = warehouses.FirstOrDefault(a => a.Name.Equals(row[14] as string, StringComparison.InvariantCultureIgnoreCase));
                            if (warehouse != null)
                            {
                                product.DefaultWarehouseId = warehouse.Id;
                            }
                            else
                            {
                                result.Errors.Add(new ImportError
                                {
                                    Name = "Entrepôt",
                                    Description = $"L'entrepôt '{row[14]}' n'existe pas dans le système, ligne {index}",
                                });
                            }

                        }

                        // Search Unit
                        if (!string.IsNullOrEmpty(row[17] as string))
                        {
                            var unit = units.FirstOrDefault(a => a.Name.Equals(row[17] as string, StringComparison.InvariantCultureIgnoreCase));
                            if (unit != null)
                            {
                                product.UnitId = unit.Id;
                            }
                            else
                            {
                                result.Errors.Add(new ImportError
                                {
                                    Name = "Unité",
                                    Description = $"L'unité '{row[17]}' n'existe pas dans le système, ligne {index}",
                                });
                            }
                        }

                        // Search Packaging
                        if (!string.IsNullOrEmpty(row[18] as string))
                        {
                            var pack = packagings.FirstOrDefault(a => a.Name.Equals(row[18] as string, StringComparison.InvariantCultureIgnoreCase));
                            if (pack != null)
                            {
                                product.PackagingId = pack.Id;
                            }
                            else
                            {
                                result.Errors.Add(new ImportError
                                {
                                    Name = "Conditionnement",
                                    Description = $"Le conditionnement '{row[18]}' n'existe pas dans le système, ligne {index}",
                                });
                            }
                        }

                        // Only whole numbers are accepted for QuantityPerUnit.
                        if (int.TryParse(row[19].ToString(), out int quantityPerUnit))
                        {
                            product.QuantityPerUnit = quantityPerUnit;
                        }

                        // Added even when errors were recorded for this row.
                        result.List.Add(product);
                    }

                }

                return result;
            }

            return null;
        }

        /// <summary>
        /// Builds customers or suppliers depending on T: Customer gives customers with parent and
        /// commercial columns, and any other T builds Supplier objects. Each row with a non-empty
        /// name in column 2 becomes a new, enabled object dated today; nothing here looks up stored
        /// records by number. Errors are collected per row and returned with the list. Parent links
        /// for sub-customers are left to CheckParentDataAsync.
        /// </summary>
        internal static async Task<ImportResult<T>> GetThirds<T>(this DataSet dataset) where T : Third
        {
            if (dataset != null)
            {
                ThirdPartyFamilyTypeEnum type = typeof(T) == typeof(Customer) ? ThirdPartyFamilyTypeEnum.CUSTOMER : ThirdPartyFamilyTypeEnum.SUPPLIER;
                var result = new ImportResult<T>
                {
                    List = new List<T>(),
                    Errors = new List<ImportError>()
                };

                // Stays empty for suppliers, since commercials are only read for customers.
                var commercials = new List<Commercial>();

                var status = await AppContext.Current.GetLegalStatusAsync();
                // Families are fetched for the chosen party type only.
                var famillies = await AppContext.Current.GetThirdPartyFamiliesAsync(type);
                if (type == ThirdPartyFamilyTypeEnum.CUSTOMER)
                {
                    commercials = await AppContext.Current.GetCommercialsAsync();
                }

                var dt_customers = dataset.Tables[0];
                foreach (DataRow row in dt_customers.Rows)
                {
                    if (dt_customers.Rows.IndexOf(row) > 7 && !string.IsNullOrEmpty(row[2] as string))
                    {
                        int index = dt_customers.Rows.IndexOf(row) + 1;

                        // Built as Third so the shared fields can be set once, and cast to T when
                        // added.
                        Third third = type != ThirdPartyFamilyTypeEnum.CUSTOMER ?
                            new Supplier() :
                            new Customer();

                        third.Date = DateTime.Today;
                        third.CompanyId = AppContext.Current.Company.Id;
                        third.Number = row[1] as string;
                        third.Name = row[2] as string;
                        third.Phone = row[5] as string;
                        third.Fax = row[6] as string;
                        third.Email = row[7] as string;
                        third.ICE = row[8] as string;
                        third.TaxIdentifier = row[9] as string;
                        third.IsEnabled = true;

                        // Compared ignoring case against earlier rows only; rows with an empty
                        // number are never counted as duplicates of each other.
                        if (result.List.Any(a => !string.IsNullOrEmpty(a.Number) && a.Number.Equals(third.Number, StringComparison.InvariantCultureIgnoreCase)))
                        {
                            result.Errors.Add(new ImportError
                            {
                                Name = "Numéro",
                                Description = $"Le numéro {third.Number} est déjà utilisé dans le même fichier d'import, ligne {index}",
                            });
                        }

                        // Names are compared ignoring case against earlier rows of the file.
                        if (result.List.Any(a => a.Name.Equals(third.Name, StringComparison.InvariantCultureIgnoreCase)))
                        {
                            result.Errors.Add(new ImportError
                            {
                                Name = "Nom / Raison sociale",
                                Description = $"Le Nom / Raison sociale {third.Name} est déjà utilisé dans le même fichier d'import, ligne {index}",
                            });
                        }

                        if (string.IsNullOrEmpty(third.Name))
                        {
                            result.Errors.Add(new ImportError
                            {
                                Name = "Nom / Raison sociale",
                                Description = $"Le Nom / Raison sociale ne peut pas être vide, ligne {index}",
                            });
                        }

                        // Add adresses
                        third.Addresses = new List<Address> { row.GetAddress() };

                        if (!string.IsNullOrEmpty(row[3] as string))
                        {
                            // An unknown legal status leaves LegalStatus null without an error,
                            // unlike an unknown commercial.
                            third.LegalStatus = status?.FirstOrDefault(a => a.Name.Equals(row[3] as string, StringComparison.InvariantCultureIgnoreCase));
                            if (third.LegalStatus != null)
                            {
                                third.LegalStatusId = third.LegalStatus.Id;
                            }

                        }

                        // Search and set family
                        if (!string.IsNullOrEmpty(row[4] as string))
                        {
                            // An unknown family leaves FamilyId null without an error; the
                            // null-conditional operators tolerate a null list and null family
                            // names.
                            third.FamilyId = famillies?.FirstOrDefault(a => a?.Name?.Equals(row[4] as string, StringComparison.InvariantCultureIgnoreCase) == true)?.Id;
                        }

                        // Customer
                        if (type == ThirdPartyFamilyTypeEnum.CUSTOMER)
                        {
                            // A non-empty column 15 marks a sub-customer and stores only the
                            // parent's name; the Parent object is set later by
                            // CheckParentDataAsync. The self-parent check ignores case.
                            if (!string.IsNullOrEmpty(row[15] as string))
                            {
                                ((Customer)third).Type = ThirdTypeEnum.Sub;
                                ((Customer)third).ParentName = row[15] as string;
                                if (((Customer)third).ParentName.Equals(third.Name, StringComparison.InvariantCultureIgnoreCase))
                                {
                                    result.Errors.Add(new ImportError
                                    {
                                        Name = "Parent",
                                        Description = $"Le client {third.Name} ne peut pas être son propros parent, ligne {index}",
                                    });
                                }
                            }
                            else
                            {
                                ((Customer)third).Type = ThirdTypeEnum.Root;
                            }

                            if (!string.IsNullOrEmpty(row[16] as string))
                            {
                                // The commercial name must match ignoring case; otherwise an error
                                // is recorded and CommercialId stays unset.
                                Commercial commercial = commercials?.FirstOrDefault(a => a.Name.Equals(row[16] as string, StringComparison.InvariantCultureIgnoreCase));
                                if (commercial != null)
                                    third.CommercialId = commercial.Id;
                                else
                                {
                                    string name = row[16] as string;
                                    result.Errors.Add(new ImportError
                                    {
                                        Name = "Commercial(e)",
                                        Description = $"Le Commercial(e) {name} n'existe pas dans le système, ligne {index}",
                                    });
                                }
                            }

                        }

                        // The cast to T succeeds when T is the class built above.
                        result.List.Add((T)third);
                    }

                }

                return result;
            }

            return null;
        }

        /// <summary>
        /// Reads the billing address from columns 10 to 14, the same columns WriteLines fills one
        /// cell further right; a null row gives null.
        /// </summary>
        internal static Address GetAddress(this DataRow row)
        {
            return row == null ?
                null :
                new Address()
                {
                    TypeId = AddressTypeEnum.BILLING,
                    AdresseLine1 = row[10] as string,
                    AdresseLine2 = row[11] as string,
                    Zip = row[12] as string,
                    City = row[13] as string,
                    Country = row[14] as string,
                };
        }

        /// <summary>
        /// Runs after GetThirds&lt;Customer&gt;. For each sub-customer, the parent is first
        /// searched among the imported customers by name ignoring case, then through the customer
        /// search. A parent in the same file wins over a stored one, so both can be linked before
        /// either is saved. A missing parent adds an error without a row number. Returns at once
        /// when the result, its list or its sub-customers are empty.
        /// </summary>
        internal static async Task CheckParentDataAsync(this ImportResult<Customer> result)
        {
            var customers = result?.List?.Where(a => a.Type == ThirdTypeEnum.Sub);
            if (customers == null || !customers.Any()) return;

            foreach (var customer in customers)
            {
                var cust = result?.List?.FirstOrDefault(a => a.Name.Equals(customer.ParentName, StringComparison.InvariantCultureIgnoreCase)); ;
                var parent = cust ?? (await AppContext.Current.GetCustomersAsync(null, customer.ParentName, true))?.List?.FirstOrDefault();

                if (parent != null)
                {
                    customer.Parent = parent;
                }
                else
                {
                    result.Errors.Add(new ImportError
                    {
                        Name = "Parent",
                        Description = $"Le client {customer.ParentName} n'existe pas ni dans le fichier ni dans le système",
                    });
                }
            }
        }

        /// <summary>
        /// Builds stock-count lines, skipping positions 0 through 8, one header row more than the
        /// other imports. An unknown reference still yields a line with Exist false, Id 0 and the
        /// file's reference, designation and family.
        /// </summary>
        internal static async Task<List<ProductStockItem>> GetPorductStockItems(this DataSet dataset)
        {
            if (dataset != null)
            {
                var productStockItems = new List<ProductStockItem>();

                var dt_products = dataset.Tables[0];
                foreach (DataRow row in dt_products.Rows)
                {
                    if (dt_products.Rows.IndexOf(row) > 8 && !string.IsNullOrEmpty(row[1] as string))
                    {
                        string refrence = row[1] as string;

                        var productMsg = await AppContext.Current.GetProductsAsync(new MiteNia.Gestion.Service.Inputs.ProductSearchCriteria { Keyword = refrence?.Trim() });
                        // Only a result whose reference equals the cell text ignoring case counts
                        // as a known product.
                        var product = productMsg?.List?.FirstOrDefault(a => a.InternalReference.Equals(refrence, StringComparison.InvariantCultureIgnoreCase)); ;

                        productStockItems.Add(
                            new ProductStockItem
                            {
                                Exist = product != null,
                                Id = product?.Id ?? 0,
                                InternalReference = product?.InternalReference ?? row[1] as string,
                                Designation = product?.Designation ?? row[2] as string,
                                FamilyName = product?.Family?.Name ?? row[3] as string,
                                Observation = row[6] as string,
                                Cmup = product?.Cmup ?? 0,
                                WithoutTaxUnitPrice = product?.WithoutTaxPrice ?? 0
                            });

                        // The line just added above, completed with stock figures below.
                        ProductStockItem productStockItem = productStockItems.Last();

                        // PermanentStock
                        if (double.TryParse(row[4].ToString(), out double permanentStock))
                        {
                            // For a known product, its system stock wins over column 4; the file's
                            // permanent figure is used only for unknown references. Example:
                            // system stock 12, file permanent 10 and real 9 give PermanentStock 12
                            // and ReelStock 9.
                            productStockItem.PermanentStock = product?.Stock ?? permanentStock;
                        }
                        else
                        {
                            productStockItem.PermanentStock = product?.Stock ?? 0;
                        }

                        // ReelStock
                        if (double.TryParse(row[5].ToString(), out double reelStock))
                        {
                            // The counted stock from column 5 wins; a blank or unreadable cell
                            // falls back to the system stock, or 0 for an unknown product.
                            productStockItem.ReelStock = reelStock;
                        }
                        else
                        {
                            productStockItem.ReelStock = product?.Stock ?? 0;
                        }

                    }
                }

                return productStockItems;
            }

            return null;
        }

        /// <summary>
        /// Writes one worksheet row per third, starting at row start and moving down; start is a
        /// copy, so the caller's variable does not advance. Columns 2 to 17 mirror the import
        /// layout. Each third costs an address query and, for customers with a parent or
        /// commercial, further queries, all awaited one after another.
        /// </summary>
        internal static async Task WriteLines(this ExcelWorksheet worksheet, IEnumerable<Third> exportResult, IEnumerable<ThirdPartyFamily> families, int start)
        {
            foreach (var third in exportResult)
            {
                worksheet.Cells[start, 2].Value = third.Number;
                worksheet.Cells[start, 3].Value = third.Name;
                worksheet.Cells[start, 6].Value = third.Phone;
                worksheet.Cells[start, 7].Value = third.Fax;
                worksheet.Cells[start, 8].Value = third.Email;
                worksheet.Cells[start, 9].Value = third.ICE;
                worksheet.Cells[start, 10].Value = third.TaxIdentifier;
                worksheet.Cells[start, 4].Value = third?.LegalStatus?.Name;
                // The family name is resolved by id from the list passed in; the cell stays empty
                // if nothing matches.
                worksheet.Cells[start, 5].Value = families?.FirstOrDefault(a => a.Id == third.FamilyId)?.Name;

                // Exact type comparison, which chooses whether addresses are queried by customer
                // id or supplier id.
                bool isCustomer = typeof(Customer) == third.GetType();
                var addresses = await AppContext.Current.GetAddressesAsync(customerId: isCustomer ? (int?)third.Id : null, supplierId: !isCustomer ? (int?)third.Id : null);
                // Takes the first billing or all-purpose address; with none, the address columns
                // stay empty.
                var adress = addresses?.FirstOrDefault(a => a.TypeId == AddressTypeEnum.BILLING || a.TypeId == AddressTypeEnum.ALL);
                if (adress != null)
                {
                    worksheet.Cells[start, 11].Value = adress.AdresseLine1;
                    worksheet.Cells[start, 12].Value = adress.AdresseLine2;
                    worksheet.Cells[start, 13].Value = adress.Zip;
                    worksheet.Cells[start, 14].Value = adress.City;
                    worksheet.Cells[start, 15].Value = adress.Country;
                }

                if (third as Customer != null && ((Customer)third)?.ParentId != null)
                {
                    // The parent's name is fetched by its id, leaving the cell empty if the search
                    // returns nothing.
                    var parentMsg = await AppContext.Current.GetCustomersAsync(((Customer)third)?.ParentId, null, true);
                    var parent = parentMsg?.List?.FirstOrDefault();
                    worksheet.Cells[start, 16].Value = parent?.Name;
                }

                if (third as Customer != null && ((Third)third as Customer)?.CommercialId != null)
                {
                    // The commercial is fetched by id and the first result's name is written.
                    var commercialMsg = await AppContext.Current.GetCommercialsAsync((((Third)third as Customer))?.CommercialId);
                    var commercial = commercialMsg?.FirstOrDefault();
                    worksheet.Cells[start, 17].Value = commercial?.Name;
                }

                // Moves to the next worksheet row for the next third.
                start++;
            }

        }
    }

}
