/*
 * Drives the product list screen: it loads the user's rights and filter choices, runs paged
 * product searches, and offers delete, stock movement, margin, CMUP recalculation, stock report
 * and Excel template, import and export actions. Initialize builds the commands and starts
 * LoadDataAsync. That method replaces the default FeatureRight, fills the filter lists and family
 * tree, runs the first search, and only then subscribes to pagination and product change events.
 * Every filter (keywords, family, category, customer, stock state) flows through
 * GetSearchCriteria, so search, export and CMUP recalculation all use the same criteria. Data for
 * other views is passed through keys in AppContext.Items before those views open.
 */
using ExcelDataReader;
using Microsoft.Reporting.WinForms;
using MiteNia.Common.Communication;
using MiteNia.Common.Events;
using MiteNia.Common.Pattern;
using MiteNia.Common.Util;
using MiteNia.Common.WPF;
using MiteNia.Gestion.Service.Data;
using MiteNia.Gestion.Service.Data.Enum;
using MiteNia.WPF.Gestion.ViewModel.Enum;
using MiteNia.Gestion.Service.Inputs;
using MiteNia.WPF.Gestion.Helper;
using MiteNia.WPF.Gestion.Reporting.Data;
using MiteNia.WPF.Gestion.ViewModel.Import;
using MiteNia.WPF.Gestion.Views;
using MiteNia.WPF.Gestion.Views.Dialog;
using MiteNia.WPF.Gestion.ViewModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Resources;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;

namespace MiteNia.WPF.Gestion.ViewModel
{
    /// <summary>
    /// Nothing is loaded and no command exists until Initialize is called; the constructor only
    /// creates an empty list, so LinesSummary can read a Count.
    /// </summary>
    class ProductListViewModel : ViewModelBase
    {
        #region Private Attributes

        private ObservableCollection<ProductViewModel> _productsList;
        private string keywods;
        private List<Customer> _customerList;
        private List<DSelectItem> _categoriesList;
        private List<DSelectItem> _stockStatesList;
        private List<ProductFamily> ProductfamilliesList;
        private ObservableCollection<FamilyTreeViewModel> _productsFamiliesTreeList;
        private ProductViewModel _selectedProduct;
        private FamilyTreeViewModel _familyTree;
        private Customer _selectedCustomer;
        private string _familyName;
        private Visibility _customerVisibility;
        /// <summary>
        /// Starts as a default FeatureRight and is replaced in LoadDataAsync; the command
        /// predicates read this field each time they are evaluated, so they pick up the loaded
        /// rights.
        /// </summary>
        private FeatureRight _right = new FeatureRight();

        private string _searchClient;
        /// <summary>
        /// Category filter value: 0 clears the customer, 1 shows the customer picker, and 2 is the
        /// "Tout" entry added in LoadDataAsync, which GetSearchCriteria turns into no filter.
        /// </summary>
        private int? _categoryId;
        private bool _isCustomerPopUpOpen;
        private bool _isOpen;
        private bool _enableMultiple;
        private bool _familyButton = false;

        #endregion

        #region Commands

        public RelayCommand NewCommand { get; set; }
        public RelayCommand EditCommand { get; set; }
        public RelayCommand AddCommand { get; set; }
        public RelayCommand SearchCommand { get; set; }
        public RelayCommand RemoveCommand { get; set; }
        public RelayCommand ImportExportCommand { get; set; }
        public RelayCommand StockMovementCommand { get; set; }
        public RelayCommand ClosePopUpCommand { get; set; }
        public RelayCommand StateCommand { get; set; }
        public RelayCommand OpenCommand { get; set; }
        public RelayCommand CmupReCalculateCommand { get; set; }
        public RelayCommand ProductMarginCommand { get; set; }
        #endregion

        #region ViewModel Attributes
        public PaginationViewModel Pagination { get; set; }
        /// <summary>
        /// Header "select all" flag; setting it checks or unchecks every row on the current page.
        /// A_PropertyChanged writes the backing field directly, so a single row change does not
        /// push a value back to all rows.
        /// </summary>
        public bool EnableMultiple
        {
            get => _enableMultiple;
            set
            {
                _enableMultiple = value;
                ProductsList?.ToList().ForEach(a => a.IsSelected = value);
                RaisePropertyChanged();
            }
        }
        public ProductViewModel SelectedProduct
        {
            get => _selectedProduct;
            set
            {
                _selectedProduct = value;
                RaisePropertyChanged();

            }
        }

        /// <summary>
        /// Stock state filter; -1 is the "Tout" entry added in LoadDataAsync and means no stock
        /// state filter.
        /// </summary>
        public int? SelectedStockState
        {
            get;
            set;
        }

        /// <summary>
        /// Typing opens the customer popup and starts a customer lookup; clearing the text also
        /// clears the chosen Customer.
        /// </summary>
        public string SearchClient
        {
            get => _searchClient;
            set
            {
                _searchClient = value;
                IsCustomerPopUpOpen = true;
                RaisePropertyChanged();
                if (string.IsNullOrWhiteSpace(_searchClient))
                {
                    // Customer's setter writes _searchClient directly rather than through this
                    // property, which avoids starting another lookup and reopening the popup.
                    Customer = null;
                }
                else
                {
                    SearchThirdsAsync();
                }
            }
        }

        public bool IsCustomerPopUpOpen
        {
            get => _isCustomerPopUpOpen;
            set
            {
                _isCustomerPopUpOpen = value;
                RaisePropertyChanged();
            }
        }

        public int? SelectedCategory
        {
            get => _categoryId;
            set
            {
                _categoryId = value;
                // Category 0 drops any chosen customer and empties the search box, raising
                // SearchClient so the bound text box clears.
                if (_categoryId == 0)
                {
                    Customer = null;
                    _searchClient = string.Empty;
                    RaisePropertyChanged("SearchClient");
                }
                // Only category 1 shows the customer selector; for example 0, 2 or null all
                // collapse it.
                CustomerVisibility = _categoryId == 1 ? Visibility.Visible : Visibility.Collapsed;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Choosing a customer puts its name in the search box and closes the popup; null leaves an
        /// empty string. Only SearchClient is raised here, not Customer.
        /// </summary>
        public Customer Customer
        {
            get => _selectedCustomer;
            set
            {
                _selectedCustomer = value;
                _searchClient = _selectedCustomer?.Name ?? string.Empty;
                IsCustomerPopUpOpen = false;
                RaisePropertyChanged("SearchClient");
            }
        }

        public List<Customer> CustomersList
        {
            get => _customerList;
            set
            {
                _customerList = value;
                RaisePropertyChanged();
            }
        }

        public Visibility CustomerVisibility
        {
            get => _customerVisibility;
            set
            {
                _customerVisibility = value;
                RaisePropertyChanged();
            }
        }

        public string FamilyName
        {
            get => _familyName;
            set
            {
                _familyName = value;
                RaisePropertyChanged();
            }
        }

        public FamilyTreeViewModel FamilyTree
        {
            get => _familyTree;
            set
            {
                _familyTree = value;
                // FamilyName follows the selected tree node and falls back to an empty string when
                // the selection is cleared.
                FamilyName = _familyTree?.Name ?? string.Empty;
                RaisePropertyChanged();
            }
        }

        public bool IsOpen
        {
            get => _isOpen;
            set
            {
                _isOpen = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Toggling the family button opens or closes the family popup through IsOpen.
        /// </summary>
        public bool FamilyButton
        {
            get => _familyButton;
            set
            {
                _familyButton = value;
                IsOpen = _familyButton;
                RaisePropertyChanged();
            }
        }

        public ObservableCollection<FamilyTreeViewModel> ProductsFamiliesTreeList
        {
            get => _productsFamiliesTreeList;
            set
            {
                _productsFamiliesTreeList = value;
                RaisePropertyChanged();
            }
        }

        public List<DSelectItem> CategoriesList
        {
            get => _categoriesList;
            set
            {
                _categoriesList = value;
                RaisePropertyChanged();
            }
        }

        public List<DSelectItem> StockStatesList
        {
            get => _stockStatesList;
            set
            {
                _stockStatesList = value;
                RaisePropertyChanged();
            }
        }
        public string KeyWords
        {
            get => keywods;
            set
            {
                keywods = value;
                RaisePropertyChanged();
            }
        }

        public ObservableCollection<ProductViewModel> ProductsList
        {
            get => _productsList;
            set
            {
                _productsList = value;
                RaisePropertyChanged();
            }
        }

        public string LinesSummary
        {
            // Singular or plural label for the current page count, for example 1 gives " 1 ligne"
            // and 3 gives " 3 lignes".
            get => string.Format(" {0} ", ProductsList.Count) + (ProductsList.Count == 1 ? "ligne" : "lignes");
        }


        #endregion

        #region Constructor


        public ProductListViewModel()
        {
            ProductsList = new ObservableCollection<ProductViewModel>();
        }

        #endregion

        #region ViewModelBase

        /// <summary>
        /// Builds every command, then starts LoadDataAsync without awaiting it, so this returns
        /// before rights and data are loaded. Until then the predicates see the default
        /// FeatureRight.
        /// </summary>
        public override object Initialize(Dictionary<string, object> items = null)
        {

            AddCommand = new RelayCommand(AddNew, op => _right.Edit);
            EditCommand = new RelayCommand(Edit, op => SelectedProduct != null && _right.Details);
            SearchCommand = new RelayCommand(ProductSearch, op => _right.Read);
            RemoveCommand = new RelayCommand(Remove, CanRemove);
            // "Import" needs Edit rights and "Export" needs Details rights, while "Gabarit" (the
            // empty template) is always allowed; any other parameter disables the command.
            ImportExportCommand = new RelayCommand(ImportExport, op => ((op as string == "Import" && _right.Edit) || (op as string == "Export" && _right.Details)) || (op as string == "Gabarit"));
            // Pagination must exist before LoadDataAsync runs, because that method subscribes to
            // it and SearchAsync reads its Page and Size.
            Pagination = new PaginationViewModel().Initialize() as PaginationViewModel;
            StockMovementCommand = new RelayCommand(StockMovements, op => SelectedProduct != null && SelectedProduct.HasStockManagement && _right.Edit);
            ClosePopUpCommand = new RelayCommand(ClosePopUp);
            StateCommand = new RelayCommand(StateExport, op => ProductsList != null && ProductsList.Any());
            OpenCommand = new RelayCommand(op => AppContext.AppViewModel?.OpenCommand?.Execute(op));
            CmupReCalculateCommand = new RelayCommand(CmupReCalculate, op => ProductsList != null && ProductsList.Any());
            ProductMarginCommand = new RelayCommand(ShowProductMargin);
            CustomerVisibility = Visibility.Collapsed;
            LoadDataAsync();
            return this;
        }

        /// <summary>
        /// Wraps the margin dialog in the modal overlay; HideModal runs after the try/catch, so the
        /// overlay is removed even when the dialog throws.
        /// </summary>
        private void ShowProductMargin(object obj)
        {
            try
            {
                ShowModal();
                var view = new MarginStateDialog();

                view.ShowDialog();
            }
            catch (Exception ex)
            {
                MiteNia.Common.Log.Logger.TraceLog(MiteNia.Common.Log.LProjectEnum.GESTION_WPF, ex);
            }
            HideModal();
        }

        /// <summary>
        /// After confirmation, sends the current filters as page 1 with size int.MaxValue, so the
        /// request covers every matching product in one page rather than just the visible one.
        /// Failures are logged and reported, and loading always ends.
        /// </summary>
        private async void CmupReCalculate(object obj)
        {
            StartLoading();
            try
            {
                if (Utility.AlerteQuestion("êtes-vous sûr de vouloir recalculer le CMUP pour ces produits ?"))
                {
                    await AppContext.Current.RecalculateCmupAsync(GetSearchCriteria(1, int.MaxValue));
                    Utility.AlerteSuccess("votre operation a bien réussi");
                }
            }
            catch (Exception ex)
            {
                MiteNia.Common.Log.Logger.TraceLog(MiteNia.Common.Log.LProjectEnum.GESTION_WPF, ex);
                Utility.AlerteError("Un problème technique empêche actuellement le bon fonctionnement de votre application, Merci de contactez votre administrateur.");
            }
            EndLoading();
        }

        /// <summary>
        /// Only the "Stock" parameter does anything. It builds a report viewer model from a company
        /// table and stock data that use the same sentinel mapping as GetSearchCriteria (category
        /// above 1 and stock state -1 become null). It then stores that model in AppContext.Items
        /// under "ReportViewerViewModel" before opening the viewer.
        /// </summary>
        private async void StateExport(object name)
        {
            try
            {
                StartLoading();
                string type = name as string;
                if (type == "Stock")
                {
                    var p = AppContext.Items;
                    var reportView = new ReportViewerViewModel()
                    {
                        Title = "Aperçu - état de stock",
                        TypeId = (int)ReportEnum.Stock,
                        EmbeddedResourceName = "StockState.rdlc",
                        ReportDataTableList = new List<DataTable>()
                        {
                            ReportingHelper.GetCompany(),
                            await StockReportHelper.GetReportDataAsync(KeyWords, FamilyTree?.Id,
                                SelectedCategory > 1 ? null : SelectedCategory,
                                Customer?.Id,
                                SelectedStockState == -1 ? null : SelectedStockState)
                        }
                    };
                    Utility.Set(p, "ReportViewerViewModel", reportView);
                    AppContext.AppViewModel?.OpenCommand?.Execute("ShowReportViewer");
                }
            }
            catch (Exception ex)
            {
                MiteNia.Common.Log.Logger.TraceLog(MiteNia.Common.Log.LProjectEnum.GESTION_WPF, ex);
            }
            EndLoading();

        }


        /// <summary>
        /// Deleting needs either a current row or at least one checked row, plus the Delete right.
        /// </summary>
        private bool CanRemove(object obj)
        {
            return ((SelectedProduct != null || ProductsList.Any(a => a.IsSelected)) && _right.Delete);
        }

        /// <summary>
        /// The parameter names which popup to close; any other value is ignored.
        /// </summary>
        private void ClosePopUp(object param)
        {
            switch (param as string)
            {
                case "Customer":
                    IsCustomerPopUpOpen = false;
                    break;
                case "Family":
                    IsOpen = false;
                    break;
            }
        }

        /// <summary>
        /// Hands the selected product to the movement dialog through AppContext.Items; the command
        /// predicate already guarantees a selected product that has stock management.
        /// </summary>
        private void StockMovements(object obj)
        {
            try
            {
                ShowModal();
                Utility.Set(AppContext.Items, "StockManage_SelectedProduct", SelectedProduct.Product);
                var view = new MovementViewDialog();
                view.ShowDialog();
            }
            catch (Exception ex)
            {
                MiteNia.Common.Log.Logger.TraceLog(MiteNia.Common.Log.LProjectEnum.GESTION_WPF, ex);
            }
            HideModal();
        }

        /// <summary>
        /// "Reset" clears every filter first; setting Customer to null also empties the customer
        /// search text. Returning to page 1 is how the search is triggered, through
        /// Pagination_Changed.
        /// </summary>
        private void ProductSearch(object param)
        {
            if (param as string == "Reset")
            {
                KeyWords = string.Empty;
                FamilyTree = null;
                SelectedCategory = null;
                SelectedStockState = null;
                Customer = null;
            }
            Pagination.Page = 1;
        }

        /// <summary>
        /// Dispatches the three file actions. ImportProducts and ExportProducts are async void, so
        /// control comes back here at their first await and the EndLoading below runs then; both
        /// methods catch their own errors and end loading themselves.
        /// </summary>
        private void ImportExport(object name)
        {
            try
            {
                switch (name as string)
                {
                    case "Gabarit":
                        SaveFileDialog saveFileDialog = new SaveFileDialog
                        {
                            Filter = "Fichiers Excel (*.xlsx)|*.xlsx"
                        };
                        saveFileDialog.ShowDialog();
                        if (!string.IsNullOrEmpty(saveFileDialog.FileName))
                        {
                            // Overwrites an existing file at the chosen path with the template,
                            // then opens the copy with the default program for .xlsx.
                            File.Copy(Constant.ProductGabarit, saveFileDialog.FileName, true);
                            Utility.AlerteSuccess("Votre Gabarit est bien enregistré ");
                            Process.Start(saveFileDialog.FileName);
                        }
                        break;
                    case "Import":
                        ImportProducts();
                        break;
                    case "Export":
                        ExportProducts();
                        break;
                }
            }
            catch (IOException)
            {
                Utility.AlerteError("Mitenia ne peut pas accéder au fichier sélectionné, car il est en cours d'utilisation par un autre logiciel.");
            }
            catch (Exception ex)
            {
                MiteNia.Common.Log.Logger.TraceLog(MiteNia.Common.Log.LProjectEnum.GESTION_WPF, ex);
                Utility.AlerteError("L'operation n'a pas réussi, Merci de contactez l'administrateur svp !!!");
            }
            EndLoading();
        }

        /// <summary>
        /// The dialog is shown before loading starts; a cancelled dialog leaves FileName empty and
        /// nothing is read. The file is read through ExcelDataReader into a DataSet and parsed by
        /// ExcelHelper. If the parse reports any error, nothing is saved.
        /// </summary>
        private async void ImportProducts()
        {
            OpenFileDialog dialog = new OpenFileDialog
            {
                Filter = "Fichiers Excel (*.xlsx)|*.xlsx"
            };
            dialog.ShowDialog();
            try
            {
                StartLoading();
                if (!string.IsNullOrEmpty(dialog.FileName))
                {
                    using (var stream = File.Open(dialog.FileName, FileMode.Open, FileAccess.Read))
                    using (var reader = ExcelReaderFactory.CreateReader(stream))
                    {
                        var result = await ExcelHelper.GetPorducts(reader.AsDataSet());
                        if (result.Errors.Any())
                        {
                            // This return leaves the try block and skips the EndLoading at the end
                            // of the method, so loading is ended here first.
                            reader.Close();
                            ShowErrorsDialog(result);
                            EndLoading();
                            return;
                        }
                        // The user confirms the parsed count. Products are then saved one at a
                        // time, and each id the server returns is copied back onto the parsed
                        // object; a null result leaves that product's id unchanged.
                        if (Utility.AlerteQuestion(string.Format("{0} produits sont importés, voulez-vous les enregistrer", result?.List?.Count())))
                        {
                            foreach (Product p in result.List)
                            {
                                var product = await AppContext.Current.SaveProductAsync(p);
                                if (product != null)
                                {
                                    p.Id = product.Id;
                                }
                            }
                            Utility.AlerteSuccess("vos informations sont bien enregistrés");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MiteNia.Common.Log.Logger.TraceLog(MiteNia.Common.Log.LProjectEnum.GESTION_WPF, ex);
                Utility.AlerteError(ex.Message);
            }
            EndLoading();
        }

        /// <summary>
        /// Shows the parse errors in a modal dialog and blocks until it is closed.
        /// </summary>
        private void ShowErrorsDialog(ImportResult<Product> result)
        {
            ShowModal();
            var view = new Views.Import.ImportErrorDialog(result);
            view.ShowDialog();
            HideModal();
        }

        /// <summary>
        /// Fills the embedded import template with every product that matches the current filters,
        /// then saves it to the chosen path; both a non-empty name and an OK result are required.
        /// Products are fetched 500 per page and written from row 9, stopping at the first null or
        /// empty page. For example, 1200 products fill rows 9 to 508, 509 to 1008 and 1009 to 1208,
        /// then page 4 comes back empty and the loop ends.
        /// </summary>
        private async void ExportProducts()
        {
            try
            {
                StartLoading();
                SaveFileDialog saveFileDialog = new SaveFileDialog
                {
                    Filter = "Fichiers Excel (*.xlsx)|*.xlsx"
                };
                DialogResult rest = saveFileDialog.ShowDialog();
                if (!string.IsNullOrEmpty(saveFileDialog.FileName) && rest == DialogResult.OK)
                {
                    var fileName = "Gabarit.fl_article_import.xlsx";
                    using (var package = new OfficeOpenXml.ExcelPackage(FileHelper.GetFileFormRessoureces(fileName)))
                    {
                        var worksheet = package.Workbook.Worksheets.First();
                        var page = 1;
                        List<Product> exportResult = new List<Product>();
                        int start = 9;
                        do
                        {
                            var result = await AppContext.Current.GetProductsAsync(GetSearchCriteria(page, 500));
                            exportResult = result?.List;
                            if (exportResult != null && exportResult.Any())
                            {
                                await WriteLines(worksheet, exportResult, start);
                                start += exportResult.Count();
                            }
                            page++;
                        } while (exportResult != null && exportResult.Any());
                        var excelFile = new FileInfo(saveFileDialog.FileName);
                        package.SaveAs(excelFile);
                        Utility.AlerteSuccess("Les produits sont exportés avec succès");
                    }
                }
            }
            catch (Exception ex)
            {
                MiteNia.Common.Log.Logger.TraceLog(MiteNia.Common.Log.LProjectEnum.GESTION_WPF, ex);
                Utility.AlerteError(ex.Message);
            }
            EndLoading();
        }

        /// <summary>
        /// Turns the "Tout" entries into "no filter": category 2 (anything above 1) and stock state
        /// -1 become null. OnlyCustomers is true exactly when a customer is chosen. For example,
        /// category 2, state -1 and no customer give CategoryId null, StockState null and
        /// OnlyCustomers false.
        /// </summary>
        private ProductSearchCriteria GetSearchCriteria(int page, int size)
        {
            return new ProductSearchCriteria()
            {
                Keyword = KeyWords,
                FamilyId = FamilyTree?.Id,
                CategoryId = SelectedCategory > 1 ? default(int?) : SelectedCategory,
                CustomerId = Customer?.Id,
                OnlyCustomers = Customer != null,
                StockState = SelectedStockState == -1 ? default(int?) : SelectedStockState,
                Page = page,
                Size = size
            };
        }

        /// <summary>
        /// Writes one worksheet row per product from row start, with columns matching the import
        /// template; column 15 is not written. The start parameter is a copy, so the caller
        /// advances its own row counter by the list count.
        /// </summary>
        private async Task WriteLines(OfficeOpenXml.ExcelWorksheet worksheet, List<Product> exportResult, int start)
        {
            foreach (Product p in exportResult)
            {
                // Without an internal reference, the id is formatted with the custom numeric
                // pattern "PRD-0000.".
                worksheet.Cells[start, 2].Value = !string.IsNullOrEmpty(p.InternalReference) ? p.InternalReference : p.Id.ToString("PRD-0000.");
                worksheet.Cells[start, 3].Value = p.Designation;
                worksheet.Cells[start, 4].Value = p.Family?.Name;
                worksheet.Cells[start, 5].Value = p.CategoryId == ProductCategoryEnum.Standard ? "Standard" : "Personnalisé";
                worksheet.Cells[start, 7].Value = p.BarCode;
                worksheet.Cells[start, 8].Value = p.HasStockManagement ? "Oui" : "Non";
                worksheet.Cells[start, 9].Value = p.BuyingPrice;
                worksheet.Cells[start, 10].Value = p.WithoutTaxPrice;
                // A missing tax or tax value counts as 0.
                worksheet.Cells[start, 11].Value = (p?.TavTax?.Value ?? 0) / 100;
                worksheet.Cells[start, 12].Value = p.Stock;
                worksheet.Cells[start, 13].Value = p.Min;
                worksheet.Cells[start, 14].Value = p.Max;
                worksheet.Cells[start, 16].Value = p.InAccount;
                worksheet.Cells[start, 17].Value = p.OutAccount;
                // Column 6 holds the customer name, filled only for customized products linked to
                // a customer; each such row costs one customer lookup by id, and the first match's
                // name is used.
                if (p.CustomerId.HasValue && p.CategoryId == ProductCategoryEnum.Customized)
                {
                    var ligne = worksheet.Cells[start, 6];
                    var customerList = await AppContext.Current.GetCustomersAsync(p.CustomerId, null, true, null, null, 1, 150);
                    ligne.Value = customerList?.List?.FirstOrDefault()?.Name;
                }
                start++;
            }
        }
        /// <summary>
        /// Deletes the checked rows, or the current row when none is checked. Each product is
        /// deleted separately: a refusal shows an error naming the product and keeps its row, and a
        /// success removes it from the list at once. A fresh search and the success message happen
        /// only when every deletion succeeded.
        /// </summary>
        private async void Remove(object obj)
        {
            try
            {
                StartLoading();
                if (Utility.AlerteQuestion("êtes-vous sûr pour supprimer ce(s) produit(s) ?"))
                {
                    var operationSuccess = true;
                    // Where never returns null, so selecteditems is always a list, possibly empty.
                    var selecteditems = ProductsList.Where(a => a.IsSelected)?.ToList() ?? null;
                    if (selecteditems != null && selecteditems.Count == 0 && SelectedProduct != null)
                    {
                        selecteditems.Add(SelectedProduct);
                    }
                    foreach (ProductViewModel product in selecteditems)
                    {
                        if (!await AppContext.Current.DeleteProductAsync(product.Id))
                        {
                            operationSuccess = false;
                            Utility.AlerteError("le produit " + product.Designation + " est liée à des piéces, impossible du supprimer !!!");
                        }
                        else
                        {
                            ProductsList.Remove(product);
                        }
                    }
                    if (operationSuccess)
                    {
                        SearchAsync();
                        Utility.AlerteSuccess("vos informations sont bien enregistrés");
                    }
                }
            }
            catch (Exception ex)
            {
                MiteNia.Common.Log.Logger.TraceLog(MiteNia.Common.Log.LProjectEnum.GESTION_WPF, ex);
                Utility.AlerteError("L'operation n'a pas réussi, Merci de contactez l'administrateur svp !!!");
            }
            EndLoading();
        }

        /// <summary>
        /// Edit stores a clone of the current product under "SelectedProduct" (only when that key
        /// is not already set), then opens the same "Product" view as AddNew. AddNew opens it
        /// without setting the key.
        /// </summary>
        private void Edit(object obj)
        {
            if (!Utility.Existe(AppContext.Items, "SelectedProduct"))
            {
                Utility.Set(AppContext.Items, "SelectedProduct", SelectedProduct.Clone());
            }

            AddNew();
        }

        private void AddNew(object name = null)
        {
            AppContext.AppViewModel.OpenCommand.Execute("Product");
        }

        #endregion

        #region Events

        /// <summary>
        /// Loads the "ProductsList" rights. Without Read, nothing is loaded and no events are
        /// subscribed, and Search stays disabled. With Read, a "Tout" entry is added at the top of
        /// the category list (value 2) and the stock state list (value -1), families are loaded
        /// into a tree, the first page is searched, and the pagination and product events are
        /// hooked up.
        /// </summary>
        private async void LoadDataAsync()
        {
            StartLoading();
            _right = AppContext.Current.GetFeatureRight("ProductsList");
            if (_right.Read)
            {
                CategoriesList = AppHelper.GetCategoriesList();
                CategoriesList.Insert(0, new DSelectItem() { Value = 2, Text = "Tout" });
                StockStatesList = AppHelper.GetStockStatesList();
                StockStatesList.Insert(0, new DSelectItem() { Value = -1, Text = "Tout" });
                ProductfamilliesList = await AppContext.Current.GetProductsFamiliesAsync();
                // OnAPropertyChanged is passed to the tree builder so that node selections can
                // update the family filter.
                ProductsFamiliesTreeList = ProductHelper.ToTreeView(ProductfamilliesList, OnAPropertyChanged);
                SearchAsync();
                Pagination.PropertyChanged += Pagination_Changed;
                SPropertyInstanceManager<EventDispatcher<Product>>.Instance.OnItemChanged += OnProductChanged;
                HasChanged = false;
            }
            EndLoading();
        }

        /// <summary>
        /// When a tree node reports IsSelected and the shared FamilyTreeViewModel.SelectedItem is
        /// set, that node becomes the family filter, which also updates FamilyName.
        /// </summary>
        private void OnAPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsSelected" && FamilyTreeViewModel.SelectedItem != null)
            {
                FamilyTree = (FamilyTreeViewModel)FamilyTreeViewModel.SelectedItem;
            }
        }

        /// <summary>
        /// Only a page change re-runs the search; other pagination properties are ignored.
        /// </summary>
        private void Pagination_Changed(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Page")
            {
                SearchAsync();
            }
        }

        /// <summary>
        /// Keeps the displayed page in step with product events raised elsewhere in the
        /// application. A null model is ignored; added products are appended, while updates and
        /// deletions are matched by Id and ignored when the product is not on this page.
        /// </summary>
        private void OnProductChanged(object sender, EventArg<Product> e)
        {
            if (e.Model == null) return;

            if (e.Action == MiteNia.Common.Events.EventAction.Added)
            {
                ProductsList.Add(new ProductViewModel(e.Model));
            }
            else if (e.Action == MiteNia.Common.Events.EventAction.Updated)
            {
                var lLine = ProductsList.FirstOrDefault(c => c.Id == e.Model.Id);
                if (lLine != null)
                    lLine.Product = e.Model;
            }
            else if (e.Action == MiteNia.Common.Events.EventAction.Deleted)
            {
                var lLine = ProductsList.FirstOrDefault(c => c.Id == e.Model.Id);
                if (lLine != null)
                    ProductsList.Remove(lLine);
            }
        }

        /// <summary>
        /// Fetches the current page with the current filters and replaces the whole collection; a
        /// null list gives an empty page. Each new row is subscribed to A_PropertyChanged so the
        /// header checkbox tracks it. On an exception the error is only logged and the previous
        /// list stays.
        /// </summary>
        private async void SearchAsync()
        {
            StartLoading();
            try
            {
                var result = await AppContext.Current.GetProductsAsync(GetSearchCriteria(Pagination.Page, Pagination.Size));
                ProductsList = new ObservableCollection<ProductViewModel>(result.List?.ConvertAll(a => new ProductViewModel(a)) ?? new List<ProductViewModel>());
                Pagination.Pagination = result.Pagination;
                ProductsList?.ToList()?.ForEach(a => a.PropertyChanged += A_PropertyChanged);
            }
            catch (Exception ex)
            {
                MiteNia.Common.Log.Logger.TraceLog(MiteNia.Common.Log.LProjectEnum.GESTION_WPF, ex);
            }
            EndLoading();
        }

        /// <summary>
        /// The header checkbox is true only when every row on the page is checked; for example,
        /// three rows with one unchecked give false. The field is written directly so the setter
        /// does not change every row again.
        /// </summary>
        private void A_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsSelected")
            {
                _enableMultiple = ProductsList.All(a => a.IsSelected);
                RaisePropertyChanged("EnableMultiple");
            }
        }

        /// <summary>
        /// Loads the first 20 customers that match the typed text into the popup list; a null list
        /// becomes empty, and errors are only logged.
        /// </summary>
        private async void SearchThirdsAsync()
        {
            try
            {
                var result = await AppContext.Current.GetCustomersAsync(null, _searchClient, true, null, null, 1, 20);
                CustomersList = result.List ?? new List<Customer>();
            }
            catch (Exception ex)
            {
                MiteNia.Common.Log.Logger.TraceLog(MiteNia.Common.Log.LProjectEnum.GESTION_WPF, ex);
            }
        }

        #endregion
    }
}
