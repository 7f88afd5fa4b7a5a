/*
 * Backs the supplier list screen: it loads one page of suppliers from AppContext.Current, filtered
 * by the keywords and the current Pagination page, wraps each one in a SupplierViewModel, and
 * offers commands to add, edit, delete and search suppliers and to move them in or out through
 * Excel files. Initialize must run first, because it builds the commands, creates Pagination and
 * calls LoadDataAsync, which fills _right with the rights that every command's can-execute check
 * reads. A change to Pagination.Page reloads the list. IsSelected changes on the rows keep
 * EnableMultiple in step. A shared supplier event dispatcher adds, updates or removes rows when
 * suppliers change elsewhere.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ExcelDataReader;
using OfficeOpenXml;
using MiteNia.Common.Util;
using MiteNia.Common.WPF;
using MiteNia.WPF.Gestion.Resources;
using System.Diagnostics;
using System.Windows.Documents;
using MiteNia.WPF.Gestion.Views.Import;
using MiteNia.Common.Communication;
using MiteNia.Common.Exception;
using MiteNia.Common.Log;
using MiteNia.Gestion.Service.Data;
using MiteNia.Gestion.Service.Data.Enum;
using MiteNia.WPF.Gestion.Helper;
using MiteNia.WPF.Gestion.ViewModel.Import;
using DialogResult = System.Windows.Forms.DialogResult;

namespace MiteNia.WPF.Gestion.ViewModel
{
    /// <summary>
    /// The command properties stay null until Initialize assigns them, so the view must be bound
    /// after Initialize has run.
    /// </summary>
    internal class SupplierListViewModel : ViewModelBase
    {
        #region Properties

        /// <summary>
        /// Starts as a default FeatureRight. LoadDataAsync replaces it with the rights for
        /// "SuppliersList", and each command built in Initialize reads it in its can-execute check.
        /// </summary>
        private FeatureRight _right = new FeatureRight();
        private ObservableCollection<SupplierViewModel> _supplierList;
        private SupplierViewModel _selectedSupplier;
        /// <summary>
        /// SearchAsync and ExportSuppliers read this field directly. Setting KeyWords alone does
        /// not reload; SupplierSearch does that by resetting the page.
        /// </summary>
        private string keywords;

        /// <summary>
        /// The "select all" flag. A_PropertyChanged writes this field directly, so recomputing it
        /// from the rows never runs the setter's push back to every row.
        /// </summary>
        private bool _enableMultiple;

        public RelayCommand NewCommand { get; set; }

        public RelayCommand EditCommand { get; set; }

        public RelayCommand AddCommand { get; set; }

        public RelayCommand RemoveCommand { get; set; }

        public RelayCommand ImportExportCommand { get; set; }
        public RelayCommand SearchCommand { get; set; }
        public bool EnableMultiple
        {
            get { return _enableMultiple; }
            set { _enableMultiple = value;
                // Sets IsSelected on every row of a copy of the list. Each row change runs
                // A_PropertyChanged, and after the last row the recomputed flag equals the value
                // just set.
                SupplierList?.ToList().ForEach(a => a.IsSelected = value);
                RaisePropertyChanged(nameof(EnableMultiple), true);

            }
        }

        public PaginationViewModel Pagination { get; set; }

        /// <summary>
        /// EditCommand and RemoveCommand check this row in their can-execute tests.
        /// </summary>
        public SupplierViewModel SelectedSupplier
        {
            get { return _selectedSupplier; }
            set
            {
                _selectedSupplier = value;
                RaisePropertyChanged(nameof(SelectedSupplier), !HasChanged);
            }
        }
        public string KeyWords
        {
            get { return keywords; }
            set
            {
                keywords = value;
                RaisePropertyChanged(nameof(KeyWords), true);
            }
        }
        /// <summary>
        /// SearchAsync replaces the whole collection on each load, so the row handlers it attaches
        /// belong to that one instance.
        /// </summary>
        public ObservableCollection<SupplierViewModel> SupplierList
        {
            get { return _supplierList; }
            set
            {
                _supplierList = value;
                RaisePropertyChanged(nameof(SupplierList), true);
            }
        }

        #endregion

        #region Constructor

        public SupplierListViewModel()
        {
            SupplierList = new ObservableCollection<SupplierViewModel>();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Order matters here. The commands and Pagination must exist before LoadDataAsync, because
        /// LoadDataAsync subscribes to Pagination.PropertyChanged and SearchAsync reads
        /// Pagination.Page and Size.
        /// </summary>
        public override object Initialize(Dictionary<string, object> items)
        {
            AddCommand = new RelayCommand(AddNew, op => _right.Edit);
            EditCommand = new RelayCommand(Edit, op => SelectedSupplier != null && _right.Edit);
            // Delete is allowed when the delete right is granted and at least one of these holds:
            // a row is focused, "select all" is on, or any row is checked.
            RemoveCommand = new RelayCommand(Remove, op => (SelectedSupplier != null || EnableMultiple || (SupplierList !=null && SupplierList.Any(a => a.IsSelected))) && _right.Delete);
            // The parameter "Export" needs only the read right. Any other parameter, such as
            // "Gabarit" or "Import", needs the edit right.
            ImportExportCommand = new RelayCommand(ImportExport, op => op as string == "Export" ? _right.Read : _right.Edit);
            SearchCommand = new RelayCommand(SupplierSearch, op => _right.Read);
            Pagination = new PaginationViewModel().Initialize(null) as PaginationViewModel;
            LoadDataAsync();
            return this;
        }

        /// <summary>
        /// The parameter "Reset" clears the keywords. Setting Page to 1 is what reloads, through
        /// Pagination_Changed, whenever Pagination raises PropertyChanged for Page.
        /// </summary>
        void SupplierSearch(object param)
        {
            if (param as string == "Reset")
            {
                KeyWords = string.Empty;
            }
            Pagination.Page = 1;
        }

        #region Import_Export

        /// <summary>
        /// Dispatches on the command parameter string, and an unknown string does nothing. An
        /// IOException shows the "file in use" message; other failures are logged and shown as
        /// alerts.
        /// </summary>
        private void ImportExport(object name)
        {
            try
            {
                switch (name as string)
                {
                    case "Gabarit":
                        SaveFileDialog saveDialog = new SaveFileDialog
                        {
                            Filter = "Fichiers Excel (*.xlsx)|*.xlsx"
                        };
                        saveDialog.ShowDialog();
                        // FileName stays empty when the dialog is cancelled. File.Copy does not
                        // overwrite, so an existing target file throws an IOException that the
                        // handler below catches. After a successful copy, the file is opened with
                        // the program associated with .xlsx.
                        if (!string.IsNullOrEmpty(saveDialog.FileName))
                        {
                            File.Copy(Constant.ThirdPartyGabarit, saveDialog.FileName);
                            Utility.AlerteSuccess("Votre Gabarit est bien enregistré ");
                            Process.Start(saveDialog.FileName);
                        }
                        break;
                    case "Import":
                        ImportSuppliers();
                        break;
                    case "Export":
                        ExportSuppliers();
                        break;
                }
            }
            catch (IOException)
            {
                Utility.AlerteError("Mitenia ne peut pas accéder au fichier sélectionné, car il est en cours d'utilisation par un autre logiciel.");
            }
            catch (MiteNiaNonSaveException ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
                Utility.AlerteError(ex.Message);
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
                Utility.AlerteError("Un problème technique empêche actuellement le bon fonctionnement de votre application, Merci de contactez votre administrateur.");
            }
            EndLoading();
        }
        /// <summary>
        /// Reads the chosen workbook with ExcelDataReader into a DataSet, and ExcelHelper.GetThirds
        /// turns it into an ImportResult with Errors and List. Nothing is saved unless there are no
        /// errors and the user confirms.
        /// </summary>
        async void ImportSuppliers()
        {
            try
            {
                var dialog = new OpenFileDialog
                {
                    Filter = "Fichiers Excel (*.xlsx)|*.xlsx"
                };
                dialog.ShowDialog();
                StartLoading();
                if (!string.IsNullOrEmpty(dialog.FileName))
                {
                    using (var stream = File.Open(dialog.FileName, FileMode.Open, FileAccess.Read))
                    {
                        using (var excelReader = ExcelDataReader.ExcelReaderFactory.CreateReader(stream))
                        {

                            // Any parse error blocks the whole import. The errors dialog is shown,
                            // and no supplier from the file is saved.
                            var result = await ExcelHelper.GetThirds<Supplier>(excelReader.AsDataSet()); if (result.Errors.Any())
                            {
                                excelReader.Close();
                                ShowErrorsDialog(result);
                                EndLoading();
                                return;
                            }
                            // The question includes the parsed count; for example, 40 valid rows
                            // ask about saving 40 suppliers. Declining saves nothing.
                            if (Utility.AlerteQuestion(string.Format("{0} fournisseurs sont importés, voulez-vous les enregistrés", result?.List?.Count())))
                            {
                                // Suppliers are saved one after another. If a save throws, the
                                // loop stops there, the suppliers saved before it remain saved,
                                // and the exception goes to the handlers below.
                                foreach (Supplier supplier in result?.List)
                                {
                                    var savedItem = await AppContext.Current.SaveSupplierAsync(supplier);
                                }
                                Utility.AlerteSuccess("vos informations sont bien enregistrés");
                            }
                            excelReader.Close();
                        }
                    }

                }
            }
            catch (IOException)
            {
                Utility.AlerteError("Mitenia ne peut pas accéder au fichier sélectionné, car il est en cours d'utilisation par un autre logiciel.");
                EndLoading();
            }
            catch (MiteNiaNonSaveException ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
                Utility.AlerteError(ex.Message);
                EndLoading();
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
                Utility.AlerteError("Un problème technique empêche actuellement le bon fonctionnement de votre application, Merci de contactez votre administrateur.");
                EndLoading();
            }
        }

        /// <summary>
        /// ShowModal and HideModal bracket the blocking ShowDialog call, so the overlay stays up
        /// exactly as long as the error dialog.
        /// </summary>
        void ShowErrorsDialog(ImportResult<Supplier> result)
        {
            ShowModal();
            ImportErrorDialog errorDialog = new ImportErrorDialog(result);
            errorDialog.ShowDialog();
            HideModal();
        }

        /// <summary>
        /// Fills the first worksheet of the resource template "Gabarit.fl_tier_import.xlsx" with
        /// every supplier matching the current keywords, fetched 500 per page. It then saves the
        /// workbook to the chosen path. It runs only when the dialog returns OK with a file name.
        /// </summary>
        async void ExportSuppliers()
        {
            try
            {
                StartLoading();
                var saveFileDialog = new SaveFileDialog
                {
                    Filter = "Fichiers Excel (*.xlsx)|*.xlsx"
                };
                var rest = saveFileDialog.ShowDialog();
                if (!string.IsNullOrEmpty(saveFileDialog.FileName) && rest == DialogResult.OK)
                {
                    var fileName = "Gabarit.fl_tier_import.xlsx";
                    using (var package = new ExcelPackage(FileHelper.GetFileFormRessoureces(fileName)))
                    {
                        var worksheet = package.Workbook.Worksheets.First();
                        var page = 1;
                        IEnumerable<Third> exportResult = Enumerable.Empty<Third>();
                        // Rows above 9 are left as the template has them. Each page is written
                        // starting at the next free row.
                        int start = 9;
                        // The supplier families are fetched once and passed to every WriteLines
                        // call.
                        var famillies = await AppContext.Current.GetThirdPartyFamiliesAsync(ThirdPartyFamilyTypeEnum.SUPPLIER);
                        // Example: 1200 suppliers give pages 1 to 3 with 500, 500 and 200 rows,
                        // written from rows 9, 509 and 1009. Page 4 comes back empty and ends the
                        // loop.
                        do
                        {
                            exportResult = (await AppContext.Current.GetSuppliersAsync(null, keywords, page, 500))?.List;
                            if (exportResult != null && exportResult.Any())
                            {
                                await ExcelHelper.WriteLines(worksheet, exportResult, famillies, start);
                                start += exportResult.Count();
                            }
                            page++;
                        } while (exportResult != null && exportResult.Any());
                        var file = new FileInfo(saveFileDialog.FileName);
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
        #endregion

        #region Command
        /// <summary>
        /// Asks for confirmation, then deletes the checked rows, or the focused row when none is
        /// checked. Each row is deleted through DeleteSupplierAsync. Exceptions are only logged,
        /// with no alert.
        /// </summary>
        async void Remove(object obj)
        {
            try
            {
                StartLoading();
                if (Utility.AlerteQuestion("êtes-vous sûr pour supprimer ce(s) fournisseur(s) ?"))
                {
                    bool operationSuccess = true;
                    // The loop works on this copied list, so removing rows from SupplierList
                    // inside it does not disturb the enumeration.
                    var selecteditems = SupplierList.Where(a => a.IsSelected).ToList();
                    if (selecteditems != null && selecteditems.Count == 0 && SelectedSupplier != null)
                    {
                        selecteditems.Add(SelectedSupplier);
                    }
                    foreach (var item in selecteditems)
                    {
                        // A false result keeps that row, shows an error naming it, and still lets
                        // the remaining rows be processed.
                        if (! await AppContext.Current.DeleteSupplierAsync(item.Id))
                        {
                            operationSuccess = false;
                            Utility.AlerteError($"Le fournisseur {item.Name} est déjà lié a des piéces, Impossible du supprimer !!!");
                        }
                        else
                        {
                            SupplierList.Remove(item);
                        }  
                    }
                    // The page is reloaded only when every delete succeeded. After a partial
                    // failure, the list keeps just the rows that could not be deleted.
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

        /// <summary>
        /// Fetches the supplier again by Id so the form gets current data. It stores the wrapped
        /// supplier in AppContext.Items under "SelectedSupplier", then opens the supplier view
        /// through AddNew.
        /// </summary>
        async void Edit(object obj)
        {
            try
            {
                var supplier =
                    (await AppContext.Current.GetSuppliersAsync(SelectedSupplier.Id, null, 1, 150)).List.FirstOrDefault();
                Utility.Set(AppContext.Items, "SelectedSupplier", new SupplierViewModel(supplier)); 
                AddNew();
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
                Utility.AlerteError("Un problème technique empêche actuellement le bon fonctionnement de votre application, Merci de contactez votre administrateur.");
            }
        }

        /// <summary>
        /// The argument is ignored. This method serves both as the AddCommand handler and as the
        /// last step of Edit, and it asks the application view model to open "Supplier".
        /// </summary>
        void AddNew(object obj = null) => AppContext.AppViewModel.OpenCommand.Execute("Supplier");

        #endregion

        #region DataLoading

        /// <summary>
        /// Runs synchronously. It loads the first page only when the read right is granted, but it
        /// subscribes to the supplier events and to Pagination in every case.
        /// </summary>
        void LoadDataAsync()
        {
            StartLoading();
            _right = AppContext.Current.GetFeatureRight("SuppliersList");
            if (_right.Read)
            {
                SearchAsync();
            }
            MiteNia.Common.Pattern.SPropertyInstanceManager<MiteNia.Common.Events.EventDispatcher<Supplier>>.Instance.OnItemChanged += OnSupplierChanged;
            Pagination.PropertyChanged += Pagination_Changed;
            EndLoading();
        }

        /// <summary>
        /// Only a change to Page triggers a reload; any other property change on Pagination is
        /// ignored.
        /// </summary>
        private void Pagination_Changed(object sender, PropertyChangedEventArgs e)
        {
            
            if (e.PropertyName == nameof(Pagination.Page))
            {
                SearchAsync();
            }
        }

        /// <summary>
        /// Fetches the current page for the keywords and replaces SupplierList with new row view
        /// models. It copies the server's pagination data back into Pagination.
        /// </summary>
        private async void SearchAsync()
        {
            StartLoading();
            var result = await AppContext.Current.GetSuppliersAsync(null, keywords, Pagination.Page, Pagination.Size);
            SupplierList = new ObservableCollection<SupplierViewModel>(result.List.ConvertAll(a => new SupplierViewModel(a)) ?? new List<SupplierViewModel>());
            Pagination.Pagination = result.Pagination;
            // Hooks each new row, so checking or unchecking it updates EnableMultiple.
            SupplierList?.ToList()?.ForEach(a=>a.PropertyChanged +=(o,p)=> { A_PropertyChanged(o, p); });
             EndLoading();
        }

        /// <summary>
        /// The flag is true only when every row is checked. For example, with three rows checked,
        /// unchecking one gives false. Writing the field keeps the other two rows checked, where
        /// the setter would uncheck them all.
        /// </summary>
        private void A_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(SupplierViewModel.IsSelected))
            {
                _enableMultiple = SupplierList.All(a => a.IsSelected);
                RaisePropertyChanged(nameof(EnableMultiple), true);
            }
        }

        /// <summary>
        /// Reacts to supplier events raised anywhere in the application, and ignores events without
        /// a model. An added supplier is appended to the current page whatever the filter. Updates
        /// and deletions apply only to a row with the same Id that is on this page.
        /// </summary>
        void OnSupplierChanged(object sender, MiteNia.Common.Events.EventArg<Supplier> e)
        {
            if (e.Model == null) return;
            if (e.Action == MiteNia.Common.Events.EventAction.Added)
            {
                SupplierList.Add(new SupplierViewModel(e.Model));
            }
            else if (e.Action == MiteNia.Common.Events.EventAction.Updated)
            {
                var oldSupplier = SupplierList.FirstOrDefault(c => c.Id == e.Model.Id);
                if (oldSupplier != null) oldSupplier.Supplier = e.Model;
            }
            else if (e.Action == MiteNia.Common.Events.EventAction.Deleted)
            {
                var supplierToRemove = SupplierList.FirstOrDefault(c => c.Id == e.Model.Id);
                if (supplierToRemove != null) SupplierList.Remove(supplierToRemove);
            }
        }

        #endregion

        #endregion
    }
}
