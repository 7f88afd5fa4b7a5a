/*
 * Drives a paged, searchable customer list with Excel import and export, deletion and opening the
 * customer editor. Initialize must run first: it builds the commands, creates Pagination and then
 * calls LoadDataAsync, which reads feature rights, loads the first page and hooks both pagination
 * changes and the shared customer event dispatcher. Each reload goes through SearchAsync, which
 * replaces CustomerList with fresh CustomerViewModel rows and wires their selection changes back
 * into EnableMultiple. The command predicates and the rest of the class share the _right field.
 */
using ExcelDataReader;
using OfficeOpenXml;
using MiteNia.Common.Communication;
using MiteNia.Common.Events;
using MiteNia.Common.Log;
using MiteNia.Common.Pattern;
using MiteNia.Common.Util;
using MiteNia.Common.WPF;
using MiteNia.Gestion.Service;
using MiteNia.Gestion.Service.Data;
using MiteNia.Gestion.Service.Data.Enum;
using MiteNia.WPF.Gestion.Helper;
using MiteNia.WPF.Gestion.ViewModel.Import;
using MiteNia.WPF.Gestion.Views.Import;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Forms;

namespace MiteNia.WPF.Gestion.ViewModel
{
    internal class CustomerListViewModel : ViewModelBase
    {
        #region Fields
        /// <summary>
        /// A default right set until LoadDataAsync replaces it; the command predicates read this
        /// field through lambdas, so they see the replacement without being rebuilt.
        /// </summary>
        FeatureRight _right = new FeatureRight();
        private ObservableCollection<CustomerViewModel> _customerList;
        string keywords;
        /// <summary>
        /// Backing value for the select-all flag; A_PropertyChanged writes it directly so the
        /// setter does not push the value back onto every row.
        /// </summary>
        private bool _enableMultiple;
        #endregion

        #region Commands

        public RelayCommand EditCommand { get; set; }
        public RelayCommand AddCommand { get; set; }
        public RelayCommand RemoveCommand { get; set; }
        public RelayCommand RefreshCommand { get; set; }
        public RelayCommand ImportExportCommand { get; set; }
        public RelayCommand SearchCommand { get; set; }

        #endregion


        #region Properities

        private CustomerViewModel _selectedCustomer { get; set; }
        public PaginationViewModel Pagination { get; set; }
        public CustomerViewModel SelectedCustomer
        {
            get { return _selectedCustomer; }
            set { _selectedCustomer = value; RaisePropertyChanged(() => SelectedCustomer); }
        }
        public bool EnableMultiple
        {
            get
            {
                return _enableMultiple;
            }

            set
            {
                _enableMultiple = value;
                // Checks or unchecks every row; each row change fires A_PropertyChanged, so after
                // the loop _enableMultiple again equals whether all rows are checked.
                CustomerList?.ToList().ForEach(a => a.IsSelected = value);
                RaisePropertyChanged(() => EnableMultiple);
            }
        }
        public string KeyWords
        {
            get { return keywords; }
            set { keywords = value; RaisePropertyChanged(() => KeyWords); }
        }
        public ObservableCollection<CustomerViewModel> CustomerList
        {
            get { return _customerList; }
            set { _customerList = value; RaisePropertyChanged(() => CustomerList); }
        }
        public string LinesSummary
        {
            get
            {
                // For example 1 row gives " 1 ligne" and 3 rows give " 3 lignes".
                return string.Format(" {0} ", CustomerList.Count) + (CustomerList.Count == 1 ? "ligne" : "lignes");
            }
        }
        #endregion

        #region Constructor

        public CustomerListViewModel()
        {
            CustomerList = new ObservableCollection<CustomerViewModel>();
        }

        #endregion

        #region Methods

        /// <summary>
        /// The order matters: Pagination must exist before LoadDataAsync, because LoadDataAsync
        /// subscribes to it and SearchAsync reads its Page and Size.
        /// </summary>
        public override object Initialize(Dictionary<string, object> items = null)
        {
            AddCommand = new RelayCommand(AddNew, obj => _right.Edit);
            EditCommand = new RelayCommand(Edit, obj => SelectedCustomer != null && _right.Details);
            // Deleting is allowed when a row is focused, select-all is on or any row is checked,
            // and only with the Delete right.
            RemoveCommand = new RelayCommand(Remove, op => (SelectedCustomer != null || EnableMultiple || (CustomerList != null && CustomerList.Any(a => a.IsSelected))) && _right.Delete);
            // The command parameter picks the right: "Export" needs Read, while "Gabarit",
            // "Import" or any other value needs Edit.
            ImportExportCommand = new RelayCommand(ImportExport, obj => obj as string == "Export" ? _right.Read : _right.Edit);
            SearchCommand = new RelayCommand(CustomerSearch, op => _right.Read);
            Pagination = new PaginationViewModel().Initialize() as PaginationViewModel;
            LoadDataAsync();
            // SearchAsync is async void, so the first page may still be loading when this flag is
            // reset.
            HasChanged = false;
            return this;
        }
        private void CustomerSearch(object param)
        {
            // "Reset" clears the keywords; any other parameter keeps the current KeyWords. Moving
            // to page 1 lets Pagination_Changed reload with the keywords field.
            if (param as string == "Reset")
            {
                KeyWords = string.Empty;
            }
            Pagination.Page = 1;
        }

        /// <summary>
        /// Dispatches on the command parameter. ImportCustomers and ExportCustomers are async void
        /// and catch their own errors, so these catch blocks only see failures raised before their
        /// first await.
        /// </summary>
        private void ImportExport(object name)
        {
            try
            {
                switch (name as string)
                {
                    case "Gabarit":
                        var save = new SaveFileDialog()
                        {
                            Filter = "Fichiers Excel (*.xlsx)|*.xlsx",
                        };
                        save.ShowDialog();
                        // A cancelled dialog leaves FileName empty and nothing is copied;
                        // otherwise the template file overwrites the chosen path and is opened
                        // with its default program.
                        if (!(string.IsNullOrEmpty(save.FileName)))
                        {
                            File.Copy(Constant.ThirdPartyGabarit, save.FileName, true);
                            MiteNia.Common.Util.Utility.AlerteSuccess("Votre Gabarit est bien enregistré ");
                            Process.Start(save.FileName);
                        }
                        break;
                    case "Export":
                        ExportCustomers();
                        break;
                    case "Import":
                        ImportCustomers();
                        break;

                    default:
                        break;
                }
            }
            catch (IOException)
            {
                // Reached before the general handler, for example when the target file is locked
                // by another program.
                Utility.AlerteError("Mitenia ne peut pas accéder au fichier sélectionné, car il est en cours d'utilisation par un autre logiciel.");
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
                Utility.AlerteError("L'operation n'a pas réussi, Merci de contactez l'administrateur svp !!!");
            }
            EndLoading();
        }

        private async void ImportCustomers()
        {
            try
            {
                OpenFileDialog op = new OpenFileDialog()
                {
                    Filter = "Fichiers Excel (*.xlsx)|*.xlsx",
                };
                op.ShowDialog();
                // Loading starts only after the dialog closes; on cancel the empty FileName skips
                // straight to EndLoading below.
                StartLoading();
                if (!string.IsNullOrEmpty(op.FileName))
                {
                    using (var stream = File.Open(op.FileName, FileMode.Open, FileAccess.Read))
                    {
                        using (var reader = ExcelReaderFactory.CreateReader(stream))
                        {
                            // Parses the workbook into an ImportResult, then runs the parent-data
                            // check on that same result before its Errors are read.
                            var result = await (ExcelHelper.GetThirds<Customer>(reader.AsDataSet()));
                            await ExcelHelper.CheckParentDataAsync(result);

                            // Any error stops the import before anything is saved, so a file is
                            // never partly imported because of validation errors.
                            if (result.Errors.Any())
                            {
                                reader.Close();
                                ShowErrorsDialog(result);
                                EndLoading();
                                return;
                            }

                            if (Utility.AlerteQuestion($"{result?.List?.Count} clients sont importés, voulez-vous les enregistrés"))
                            {
                                // ParentId is copied from the Parent object, so it only holds a
                                // saved Id if that parent was saved earlier in this loop, which
                                // depends on the ordering by Type.
                                foreach (var cust in result.List.OrderBy(a => a.Type))
                                {
                                    if (cust.Parent != null)
                                        cust.ParentId = ((Customer)cust.Parent).Id;

                                    var temp = await AppContext.Current.SaveCustomerAsync(cust);
                                    // Writing the saved Id and Number back onto the object lets
                                    // later customers in the loop that point to it as Parent pick
                                    // up its new Id.
                                    cust.Id = temp.Id;
                                    cust.Number = temp.Number;
                                }
                                Utility.AlerteSuccess("vos informations sont bien enregistrés");
                            }
                            reader.Close();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Import failures are only shown to the user, not logged as export failures are.
                Utility.AlerteError(ex.Message);
            }
            EndLoading();
        }

        private async void ExportCustomers()
        {
            try
            {
                StartLoading();
                var save = new SaveFileDialog()
                {
                    Filter = "Fichiers Excel (*.xlsx)|*.xlsx",
                };
                DialogResult rest = save.ShowDialog();
                if (!(string.IsNullOrEmpty(save.FileName)) && rest == System.Windows.Forms.DialogResult.OK)
                {
                    // Export fills a template loaded from the embedded resources, not the
                    // Constant.ThirdPartyGabarit file used for the template download.
                    string name = "Gabarit.fl_tier_import.xlsx";
                    using (ExcelPackage package = new ExcelPackage(FileHelper.GetFileFormRessoureces(name)))
                    {
                        var worksheet = package.Workbook.Worksheets.First();
                        int page = 1;
                        IEnumerable<Third> exportResult = Enumerable.Empty<Third>();
                        // Rows are written from row 9 of the first worksheet; a first page of 500
                        // customers moves start to 509 for the next page.
                        int start = 9;
                        var famillies = await AppContext.Current.GetThirdPartyFamiliesAsync(ThirdPartyFamilyTypeEnum.CUSTOMER);
                        do
                        {
                            // Fetches pages of 500 with the current keywords, independent of the
                            // screen's page size, and stops at the first null or empty page, so
                            // every matching customer is exported.
                            ServiceMessage<Customer> result = await AppContext.Current.GetCustomersAsync(page: page, size: 500, keyword: keywords);
                            exportResult = result?.List;
                            if (exportResult != null && exportResult.Any())
                            {
                                await ExcelHelper.WriteLines(worksheet, exportResult, famillies, start);
                                start += exportResult.Count();
                            }
                            page++;

                        } while (exportResult != null && exportResult.Any());
                        FileInfo file = new FileInfo(save.FileName);
                        package.SaveAs(file);
                        Utility.AlerteSuccess("Les clients sont exportés avec succès");
                    }
                }
            }

            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
                Utility.AlerteError(ex.Message);
            }
            EndLoading();
        }

        private void ShowErrorsDialog(ImportResult<Customer> result)
        {
            // ShowModal and HideModal bracket the blocking dialog, so HideModal runs only after
            // the user closes it.
            ShowModal();
            var dialog = new ImportErrorDialog(result);
            dialog.ShowDialog();
            HideModal();
        }

        private async void Remove(object action)
        {
            try
            {
                StartLoading();
                if (Utility.AlerteQuestion("êtes-vous sûr pour supprimer ce(s) client(s) ?"))
                {
                    bool operationSuccess = true;
                    var selecteditems = CustomerList.Where(a => a.IsSelected).ToList();
                    // With no checked rows, the focused customer alone is deleted.
                    if (selecteditems != null && selecteditems.Count == 0 && SelectedCustomer != null)
                    {
                        selecteditems.Add(SelectedCustomer);
                    }
                    // Deletes one at a time; a refused delete is reported and the loop goes on,
                    // while each successful delete removes its row at once.
                    foreach (var item in selecteditems)
                    {
                        if (!(await AppContext.Current.DeleteCustomerAsync(item.Id)))
                        {
                            operationSuccess = false;
                            Utility.AlerteError("le client " + item.Name + " est déjà lié a des piéces, Impossible du supprimer !!!");
                        }
                        else
                        {
                            CustomerList.Remove(item);
                        }
                    }

                    // The list is reloaded only when every delete succeeded. Exceptions are logged
                    // without any message to the user.
                    if (operationSuccess)
                    {
                        SearchAsync();
                        Utility.AlerteSuccess("vos informations sont bien enregistrés");
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
            }
            EndLoading();
        }

        private async void Edit(object obj)
        {
            // Loads the customer again by Id instead of using the row's data, stores it in
            // AppContext.Items under "SelectedCustomer", then opens the same "Customer" view as
            // AddNew.
            var customer = (await AppContext.Current.GetCustomersAsync(id: SelectedCustomer.Id, size: 150)).List.FirstOrDefault();
            Utility.Set(AppContext.Items, "SelectedCustomer", new CustomerViewModel(customer));
            AddNew();
        }

        private void AddNew(object name = null)
        {
            AppContext.AppViewModel.OpenCommand.Execute("Customer");
        }

        void LoadDataAsync()
        {

            StartLoading();
            // Without the Read right no data is loaded and no customer events are handled, but
            // page changes are still hooked.
            _right = AppContext.Current.GetFeatureRight("CustomersList");
            if (_right.Read)
            {
                SearchAsync();
                SPropertyInstanceManager<EventDispatcher<Customer>>.Instance.OnItemChanged += OnCustomerChanged;
            }

            Pagination.PropertyChanged += Pagination_Changed;
            EndLoading();
        }

        private void Pagination_Changed(object sender, PropertyChangedEventArgs e)
        {
            // Only a Page change reloads; changes to other pagination properties are ignored here.
            if (e.PropertyName == nameof(PaginationViewModel.Page))
            {
                SearchAsync();
            }
        }
        private async void SearchAsync()
        {
            StartLoading();
            var result = await AppContext.Current.GetCustomersAsync(keyword: keywords, page: Pagination.Page, size: Pagination.Size);
            // Replaces the whole collection, so earlier row selections are dropped and the rows
            // get the fresh data of the requested page.
            CustomerList = new ObservableCollection<CustomerViewModel>(result.List.ConvertAll(a => new CustomerViewModel(a)) ?? new List<CustomerViewModel>());
            Pagination.Pagination = result.Pagination;
            // Each new row reports checkbox changes so the select-all flag follows the rows.
            CustomerList?.ToList()?.ForEach(a => a.PropertyChanged += A_PropertyChanged);
            EndLoading();

        }
        private void A_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(CustomerViewModel.IsSelected))
            {
                // For example, with 3 rows all checked this is true, and unchecking one makes it
                // false.
                _enableMultiple = CustomerList.All(a => a.IsSelected);
                RaisePropertyChanged(() => EnableMultiple);
            }
        }

        /// <summary>
        /// Keeps the shown page in step with customer changes published through the shared
        /// dispatcher: Added appends a row whatever the current filter or page, Updated swaps the
        /// model of the row with the same Id, and Deleted removes that row.
        /// </summary>
        private void OnCustomerChanged(object sender, EventArg<Customer> e)
        {
            if (e.Model == null)
                return;
            switch (e.Action)
            {
                case EventAction.Added:
                    CustomerList.Add(new CustomerViewModel(e.Model));
                    break;
                case EventAction.Updated:
                    var changed = CustomerList?.FirstOrDefault(c => c.Id == e.Model.Id);
                    if (changed != null) changed.Customer = e.Model;
                    break;
                case EventAction.Deleted:
                    var item = CustomerList?.FirstOrDefault(c => c.Id == e.Model.Id);
                    if (item != null) CustomerList.Remove(item);
                    break;
                default:
                    break;
            }
        }
        #endregion
    }
}
