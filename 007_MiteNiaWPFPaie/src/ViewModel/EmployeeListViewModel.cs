/*
 * Runs the WPF employee list screen. It loads the filter choices (situation, contract type,
 * function, department), each headed by a "Tout" entry that means no filter. It then fetches the
 * matching employees through AppContext.Current and wraps each one in an EmployeeViewModel.
 * Commands built in Initialize open dialogs, reports and the personal card, delete rows, and
 * import or export employees through Excel files; the user's access right and the current
 * selection decide which commands are enabled. Other screens get their data through keys written
 * into AppContext.Items just before they are opened. Once the filters are loaded, dispatcher
 * events patch the list in place, and refreshes do nothing until that load has finished.
 */
using MiteNia.Common.Log;
using MiteNia.Common.Pattern;
using MiteNia.Common.Util;
using MiteNia.Common.WPF;
using MiteNia.Paie.Service.Data.Enum;
using MiteNia.WPF.Paie.Events;
using MiteNia.WPF.Paie.Events.Args;
using MiteNia.WPF.Paie.Helper;
using MiteNia.WPF.Paie.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using ExcelDataReader;
using MiteNia.Paie.Service.Data;

namespace MiteNia.WPF.Paie.ViewModel
{
    public class EmployeeListViewModel : ViewModelBase
    {
        public RelayCommand AddCommand { get; set; }

        public RelayCommand UpdateCommand { get; set; }

        public RelayCommand DeleteCommand { get; set; }

        public RelayCommand RefreshCommand { get; set; }

        public RelayCommand LoanMenuCommand { get; set; }

        public RelayCommand BulletinCommand { get; set; }

        public RelayCommand OpenCommand { get; set; }

        public RelayCommand ImportExportCommand { get; set; }

        public RelayCommand DocCommand { get; set; }

        public RelayCommand SearchCommand { get; set; }

        /// <summary>
        /// Backing store for SearchKey; RefreshEmployes ignores text shorter than three characters.
        /// </summary>
        private string _searchKey { get; set; }

        public ObservableCollection<DSelectItem> TypeContratsList { get; set; }

        public List<DSelectItem> SituationList { get; set; }

        private DSelectItem _selectedSituation { get; set; }

        private DSelectItem _selectedContract { get; set; }

        private ObservableCollection<Departement> _departementList { get; set; }

        private Departement _selectedDepartement { get; set; }

        /// <summary>
        /// Backing store for FunctionsList; assigning it directly raises no change notification.
        /// </summary>
        public ObservableCollection<Function> _functionsList { get; set; }

        public Function _selectedFunction { get; set; }

        private ObservableCollection<EmployeeViewModel> _employeesList;
        private EmployeeViewModel _selectedEmployee;

        /// <summary>
        /// Keeps the dictionary passed to Initialize.
        /// </summary>
        private Dictionary<string, object> _items;

        /// <summary>
        /// Set only at the end of a successful LoadDataAsync; until then RefreshEmployes returns
        /// without querying, so no search runs with half-built filter lists.
        /// </summary>
        private bool _fullLoad = false;

        /// <summary>
        /// Read once in LoadDataAsync; Add, ImportExport and Delete are enabled only when it equals
        /// AccessTypeEnum.Full.
        /// </summary>
        private AccessTypeEnum _userRight;

        private bool _enableMultiple;

        /// <summary>
        /// Turning this on checks every current row and turning it off unchecks them all, so it
        /// acts as select-all; while it is on, CanDelete also allows deletion.
        /// </summary>
        public bool EnableMultiple
        {
            get => _enableMultiple;
            set
            {
                _enableMultiple = value;
                // ToList gives a List to call ForEach on; rows added to the collection later are
                // not touched.
                EmployeesList?.ToList().ForEach(a => a.IsSelected = value);
                RaisePropertyChanged(() => EnableMultiple);
            }
        }

        public string SearchKey
        {
            get => _searchKey;
            set
            {
                _searchKey = value;
                RaisePropertyChanged(() => SearchKey);
            }
        }

        public DSelectItem SelectedSituation
        {
            get => _selectedSituation;
            set
            {
                _selectedSituation = value;
                RaisePropertyChanged(() => SelectedSituation);
            }
        }

        public DSelectItem SelectedContract
        {
            get => _selectedContract;
            set
            {
                _selectedContract = value;
                RaisePropertyChanged(() => SelectedContract);
            }
        }

        public ObservableCollection<Departement> DepartementList
        {
            get => _departementList;
            set
            {
                _departementList = value;
                RaisePropertyChanged(() => DepartementList);
            }
        }

        public Departement SelectedDepartement
        {
            get => _selectedDepartement;
            set
            {
                _selectedDepartement = value;
                RaisePropertyChanged(() => SelectedDepartement);
            }
        }

        public ObservableCollection<Function> FunctionsList
        {
            get => _functionsList;
            set
            {
                _functionsList = value;
                RaisePropertyChanged(() => FunctionsList);
            }
        }



        /// <summary>
        /// Null assignments are ignored, so the last non-null selection is kept even after the grid
        /// clears its selection or the list is reloaded.
        /// </summary>
        public EmployeeViewModel SelectedEmployee
        {
            get => _selectedEmployee;
            set
            {
                if (value != null)
                {
                    _selectedEmployee = value;
                    RaisePropertyChanged(() => SelectedEmployee);
                }
            }
        }
        public Function SelectedFunction
        {
            get => _selectedFunction;
            set
            {
                _selectedFunction = value;
                RaisePropertyChanged(() => SelectedFunction);
            }
        }

    

        /// <summary>
        /// Null is ignored so the list is never reset to null; LinesSummary is raised too because
        /// its count text depends on the collection.
        /// </summary>
        public ObservableCollection<EmployeeViewModel> EmployeesList
        {
            get => _employeesList;
            set
            {
                if (value != null)
                {
                    _employeesList = value;
                    RaisePropertyChanged(() => EmployeesList);
                    RaisePropertyChanged(() => LinesSummary);
                }
            }
        }

        /// <summary>
        /// Count 1 gives " 1 ligne"; 0 or 5 give " 0 lignes" and " 5 lignes".
        /// </summary>
        public string LinesSummary => $" {EmployeesList.Count} " + (EmployeesList.Count == 1 ? "ligne" : "lignes");

        /// <summary>
        /// Builds every command with its enabling rule, then starts LoadDataAsync without awaiting
        /// it, so this returns while the filter lists and employees are still loading.
        /// </summary>
        public override object Initialize(Dictionary<string, object> items)
        {
            base.Initialize(items);
            _items = items;

            AddCommand = new RelayCommand(DoAdd, op => _userRight == AccessTypeEnum.Full);
            UpdateCommand = new RelayCommand(DoEdit);
            DeleteCommand = new RelayCommand(DoDelete, CanDelete);
          
            RefreshCommand = new RelayCommand(RefreshEmployes);
            // Only the presence of a selection is checked here; Showbulletin itself reports an
            // employee with no payslips.
            BulletinCommand = new RelayCommand(Showbulletin, param => SelectedEmployee != null);
            OpenCommand = new RelayCommand(Open, CanOpen); 
            
            ImportExportCommand = new RelayCommand(ImportExport, op => _userRight == AccessTypeEnum.Full);
            DocCommand = new RelayCommand(PrintDoc, op => SelectedEmployee != null);
            SearchCommand = new RelayCommand(Search);
            // Stores the underlying Employee model under "SelectedEmployee" before the modal
            // LoanDialog opens; Open stores the EmployeeViewModel under the same key, so whatever
            // reads the key receives a different type depending on the caller.
            LoanMenuCommand = new RelayCommand(op =>
            {
                ShowModal();
                Utility.Set(AppContext.Items, "SelectedEmployee", SelectedEmployee.Employee);
                LoanDialog a = new LoanDialog();
                a.ShowDialog();
                HideModal();
                return;
            }, op => SelectedEmployee != null);

            LoadDataAsync();

            return this;
        }
        /// <summary>
        /// Enabled for Full users when a row is selected, multiple mode is on, or any row is
        /// checked.
        /// </summary>
        private bool CanDelete(object obj) => (SelectedEmployee != null || EnableMultiple || EmployeesList != null && EmployeesList.Any(a => a.IsSelected)) && _userRight == AccessTypeEnum.Full;

        /// <summary>
        /// The "Reset" parameter clears the text and sets every filter to null, which
        /// RefreshEmployes treats like the "Tout" entries; any other parameter just reruns the
        /// query with the current filters.
        /// </summary>
        private void Search(object name)
        {
            if (name as string == "Reset")
            {
                SearchKey = string.Empty;
                SelectedFunction = null;
                SelectedDepartement = null;
                SelectedContract = null;
                SelectedSituation = null;
            }
            RefreshEmployes();
        }
        /// <summary>
        /// A "Salary" parameter makes GetCertificateData receive true, and any other value false.
        /// The report model is placed in AppContext.Items and the application view model is asked
        /// to open the report viewer. A null parameter throws on ToString; the catch only logs it.
        /// </summary>
        private void PrintDoc(object name)
        {
            try
            {
                string docType = name.ToString();
                // The indexer replaces any report model left from an earlier preview.
                AppContext.Items["ReportViewerViewModel"] = new ReportViewerViewModel
                {
                    Title = "Aperçu - Attestation",
                    TypeId = Guid.Parse("fc7a72a8-1c6f-497a-9cfa-d4239e55322c"),
                    EmbeddedResourceName = "Certificate.cr_certificate_model_01.rdlc",
                    ReportDataTableList = new List<DataTable>() { ReportHelper.GetCertificateData(SelectedEmployee, docType == "Salary") }
                };
                AppContext.AppViewModel?.OpenCommand?.Execute("ShowReportViewer");
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_WPF, ex);
            }
        }

        /// <summary>
        /// Dispatches on the parameter text; values other than the three cases do nothing.
        /// </summary>
        private void ImportExport(object name)
        {
            try
            {
                switch (name.ToString())
                {
                    case "Gabarit":
                        SaveFileDialog fileDialog = new SaveFileDialog
                        {
                            Filter = "Fichiers Excel (*.xlsx)|*.xlsx",
                        };
                        fileDialog.ShowDialog();
                        if (!string.IsNullOrEmpty(fileDialog.FileName))
                        {
                            // The two-argument File.Copy does not overwrite, so an existing
                            // destination raises an IOException that the catch turns into the
                            // error alert.
                            File.Copy(Constant.EmployeeGabarit, fileDialog.FileName);
                            Utility.AlerteSuccess("Votre Gabarit est bien enregistré");
                            // Opens the copied template with the program associated with .xlsx
                            // files.
                            Process.Start(fileDialog.FileName);
                        }
                        break;
                    case "Export":
                        // Export and import start without being awaited; each catches its own
                        // exceptions, so the catch below never sees them.
                        _ = ExportEmployesAsync();
                        break;
                    case "Import":
                        _ = ImportEmployesAsync();
                        break;
                }
             }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_WPF, ex);
                Utility.AlerteError("⚠️ L'opération n'a pas réussi, contacter l'administrateur svp !!!");
            }
            EndLoading();
        }

        /// <summary>
        /// Fills the embedded template with every employee, ignoring the screen's filters, and
        /// saves the result to the path the user picks. Nothing is written unless the dialog
        /// returns OK with a file name.
        /// </summary>
        private async Task ExportEmployesAsync()
        {
            try
            {
                StartLoading();
                SaveFileDialog fileDialog = new SaveFileDialog
                {
                    Filter = "Fichiers Excel (*.xlsx)|*.xlsx"
                };

                DialogResult rest = fileDialog.ShowDialog();

                if (!string.IsNullOrEmpty(fileDialog.FileName) && rest == DialogResult.OK)
                {
                    string fileName = "Gabarit.fl_employee_import.xlsx";
                    using (OfficeOpenXml.ExcelPackage package = new OfficeOpenXml.ExcelPackage(FileHelper.GetFileFormRessoureces(fileName)))
                    {
                        // Only the workbook's first worksheet is filled.
                        var worksheet = package.Workbook.Worksheets.First();
                        int page = 1;
                        List<Employee> exportResult = new List<Employee>();
                        // Employee rows start at worksheet row 9, so the template's upper rows are
                        // left as they are.
                        int start = 9;

                        exportResult = await AppContext.Current.GetEmployeesAsync(null, null, null, null, null, null, null, false);
                        if (exportResult != null && exportResult.Any())
                        {
                            await WriteLines(worksheet, exportResult, start);
                            start += exportResult.Count();
                        }
                        page++;
                        var file = new FileInfo(fileDialog.FileName);
                        package.SaveAs(file);
                        Utility.AlerteSuccess("Les employées sont exportés avec succès");
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_WPF, ex);
                Utility.AlerteError(ex.Message);
            }
            EndLoading();
        }

        /// <summary>
        /// Writes synchronously and returns an already completed task. Each employee fills one row
        /// across fixed columns 3 to 24, and column 9 is left empty; with start 9, three employees
        /// fill rows 9, 10 and 11.
        /// </summary>
        private Task WriteLines(OfficeOpenXml.ExcelWorksheet worksheet, List<Employee> exportResult, int start)
        {
            foreach (var line in exportResult)
            {
                worksheet.Cells[start, 3].Value = line.Number;
                worksheet.Cells[start, 4].Value = line.LastName;
                worksheet.Cells[start, 5].Value = line.FirstName;
                // Any value other than FEMALE is written as "Homme".
                worksheet.Cells[start, 6].Value = line.SexeId == EmployeeSexeEnum.FEMALE ? "Femme" : "Homme";
                // Short date text follows the current culture's date format.
                worksheet.Cells[start, 7].Value = line?.BirthDate?.ToShortDateString();
                // Missing ids become 0 before the AppHelper lookup turns them into text.
                worksheet.Cells[start, 8].Value = AppHelper.GetFamilySituation(line.FamilySituationId.GetValueOrDefault());
                worksheet.Cells[start, 11].Value = line?.Function?.Name;
                worksheet.Cells[start, 12].Value = line?.Departement?.Name;
                worksheet.Cells[start, 13].Value = line?.EntryDate?.ToShortDateString();
                worksheet.Cells[start, 14].Value = AppHelper.GetContractType(line.ContratTypeId.GetValueOrDefault());
                // The "00.00" format pads to at least two integer digits: 5 becomes "05.00" and
                // 1234.5 becomes "1234.50", with the current culture's decimal separator.
                worksheet.Cells[start, 15].Value = line?.BaseSalary.ToString("00.00");
                worksheet.Cells[start, 16].Value = AppHelper.GetPaymentType(line.PaymentTypeId.GetValueOrDefault());
                worksheet.Cells[start, 17].Value = (line?.ProfessionalAbatementFee/100);
                worksheet.Cells[start, 10].Value = line?.DeductionsNumber;
                worksheet.Cells[start, 18].Value = line?.TaxIdentifier;
                worksheet.Cells[start, 19].Value = line?.CIN;
                worksheet.Cells[start, 20].Value = line?.CNSS;
                worksheet.Cells[start, 21].Value = line?.AdresseLine1;
                worksheet.Cells[start, 22].Value = line?.AdresseLine2;
                worksheet.Cells[start, 23].Value = line?.Municipality?.Name;
                worksheet.Cells[start, 24].Value = line?.Zip;
                start++;
            }
            return Task.FromResult(0);
        }

        /// <summary>
        /// Reads the chosen workbook with ExcelDataReader and has ExcelHelper turn the whole
        /// DataSet into employees. After the user confirms the count, it saves them all and reloads
        /// the list. A cancelled dialog leaves FileName empty, so nothing is read.
        /// </summary>
        private async Task ImportEmployesAsync()
        {
            OpenFileDialog fileDialog = new OpenFileDialog
            {
                Filter = "Fichiers Excel (*.xlsx)|*.xlsx"
            };
            fileDialog.ShowDialog();
            StartLoading();
            if (!string.IsNullOrEmpty(fileDialog.FileName))
            {
                try
                {
                    // This File.Open overload shares nothing, so a file another program holds open
                    // raises an IOException that lands in the catch.
                    using (var stream = File.Open(fileDialog.FileName, FileMode.Open, FileAccess.Read))
                    {
                        using (var reader = ExcelDataReader.ExcelReaderFactory.CreateReader(stream))
                        {
                            List<Employee> employees = await ExcelHelper.GetEmployees(reader.AsDataSet());
                            // A null result prints an empty count in the question instead of
                            // throwing.
                            if (Utility.AlerteQuestion($"{employees?.Count} employées sont importés, voulez-vous les enregistrés"))
                            {
                                await AppContext.Current.SaveEmployeeListAsync(employees);
                                RefreshEmployes();
                                Utility.AlerteSuccess("💾 Vos informations ont été enregistrées avec succès.");
                            }
                        }
                    }
                }
                catch(Exception ex)
                {
                    Logger.TraceLog(Constant.Project, ex);
                    Utility.AlerteError("🧑🏻‍💻 Un problème technique empêche actuellement le bon fonctionnement de votre application, Merci de contactez votre administrateur.");
                }
            }
        }

        /// <summary>
        /// With no situation set, StopWorking is enabled and Recovery is not; an employee in any
        /// listed situation also gets StopWorking, and any other set situation gets Recovery.
        /// Unknown parameters return false.
        /// </summary>
        private bool CanOpen(object name)
        {
            if (SelectedEmployee == null) return false;

            // Working and RetourSuspendu count as working; every other situation counts as stopped.
            MiteNia.Paie.Service.Data.Enum.EmployeeSituationEnum?[] situationList = new MiteNia.Paie.Service.Data.Enum.EmployeeSituationEnum?[]
              {
                   MiteNia.Paie.Service.Data.Enum.EmployeeSituationEnum.WORKING,
                   MiteNia.Paie.Service.Data.Enum.EmployeeSituationEnum.RetourSuspendu
             };

            switch (name.ToString())
            {
                case "StopWorking":
                    return !SelectedEmployee.SituationId.HasValue || situationList.Contains(SelectedEmployee.Employee.SituationId);
                case "Recovery":
                    return SelectedEmployee.SituationId.HasValue && !situationList.Contains(SelectedEmployee.Employee.SituationId);
            }
            return false;
        }

        /// <summary>
        /// StopWorking and Recovery open the same dialog with the selected EmployeeViewModel stored
        /// under "SelectedEmployee"; "Suivi" and unknown parameters do nothing.
        /// </summary>
        private void Open(object name)
        {
            switch (name.ToString())
            {
                case "StopWorking":
                case "Recovery":
                    ShowModal();
                    Utility.Set(AppContext.Items, "SelectedEmployee", SelectedEmployee);
                    StopWorkingDialog stopWorkingDialog = new StopWorkingDialog();
                    stopWorkingDialog.ShowDialog();
                    HideModal();
                    break;
                case "Suivi":
                    break;
            }
        }

        /// <summary>
        /// Runs as async void, so every failure must be caught here. Each filter list gets a "Tout"
        /// entry with Value 0 or Guid.Empty, which RefreshEmployes maps to no filter. If any step
        /// throws, _fullLoad stays false and the event subscription never happens, so later
        /// refreshes do nothing.
        /// </summary>
        private async void LoadDataAsync()
        {
            StartLoading();
            try
            {
                // The right is read first so the command rules see the real value as soon as the
                // data arrives.
                _userRight = AppContext.Current.GetUserRight();
                SituationList = AppHelper.GetEmployeeSituation();
                DSelectItem allSituation = new DSelectItem { Value = 0, Text = "Tout" };
                SituationList.Insert(0, allSituation); 
                SelectedSituation = allSituation;

                TypeContratsList = new ObservableCollection<DSelectItem>(AppHelper.GetListTypeContrats());
                DSelectItem allContract = new DSelectItem { Value = 0, Text = "Tout" };
                TypeContratsList.Insert(0, allContract);
                SelectedContract = allContract;

                FunctionsList = new ObservableCollection<Function>(await AppContext.Current.GetFunctionsAsync());
                Function allFunctions = new Function { Id = Guid.Empty, Name = "Tout" };
                FunctionsList.Insert(0, allFunctions);
                SelectedFunction = allFunctions;

                DepartementList = new ObservableCollection<Departement>(await AppContext.Current.GetDepartementsAsync());
                Departement allDepartement = new Departement { Id = Guid.Empty, Name = "Tout" };
                DepartementList.Insert(0, allDepartement);
                SelectedDepartement = allDepartement;

                // Set before the refresh below, since RefreshEmployes does nothing while it is
                // false.
                _fullLoad = true;
                EmployeeEventDispatcher.Instance.OnItemChanged += OnEmployeeChanged;
                RefreshEmployes();
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_WPF, ex);
            }
            EndLoading();
        }

        /// <summary>
        /// Patches the list without refetching. Added rows are appended whether or not they match
        /// the current filters. Updated swaps the model of the row with the same Id. Deleted
        /// removes the row with the same Id, and when none is found, Remove(null) just returns
        /// false.
        /// </summary>
        private void OnEmployeeChanged(object sender, EmployeeEventsArgs e)
        {
            if (e.Employee == null) return;
            if (e.Action == EventAction.Added)
            {
                EmployeesList.Add(new EmployeeViewModel (e.Employee));
                return;
            }
            if (e.Action == EventAction.Updated)
            {
                var updateItem = EmployeesList.FirstOrDefault(c => c.Id == e.Employee.Id);
                if (updateItem != null)
                {
                    updateItem.Employee = e.Employee;
                }
                return;
            }
            if (e.Action == EventAction.Deleted)
            {
                var updateItem = EmployeesList.FirstOrDefault(c => c.Id == e.Employee.Id);
                EmployeesList.Remove(updateItem);
            }
        }

        /// <summary>
        /// Fetches the selected employee's payslips and opens the one with the latest StartDate
        /// through the "SelectedEmployeeBulletin" key and the "Bulletin" navigation.
        /// </summary>
        private async void Showbulletin(object obj)
        {
            var blist = await AppContext.Current.GetEmployeeBulletinsAsync(null, null, SelectedEmployee.Id);
            if (blist == null || !blist.Any())
            {
                Utility.AlerteError("L'employée sélectionné n'a pas encore des bulletins de paie");
                return;
            }

            var employeeBulletin = blist.OrderByDescending(a => a.StartDate).FirstOrDefault() ??  new MiteNia.Paie.Service.Data.EmployeeBulletin();
            Utility.Set(AppContext.Items, "SelectedEmployeeBulletin", employeeBulletin);
            AppContext.AppViewModel?.OpenCommand?.Execute("Bulletin");
        }

        /// <summary>
        /// Builds the query from the filters. For example, "ab" gives no keyword and "abc" is sent
        /// as is, while Guid.Empty, Value 0 or null selections become null and so do not filter.
        /// The situation Value is cast straight to the enum. A null result becomes an empty list,
        /// and the whole collection is replaced, so every checkbox is reset.
        /// </summary>
        private async void RefreshEmployes(object obj = null)
        {
            if (_fullLoad)
            {
                string keyWords = SearchKey != null && SearchKey.Length >= 3 ? SearchKey : null;
                Guid? departementId = SelectedDepartement != null && SelectedDepartement.Id != Guid.Empty ? SelectedDepartement.Id : default(Guid?);
                Guid? functionId = SelectedFunction != null && SelectedFunction.Id != Guid.Empty ? SelectedFunction.Id : default(Guid?);
                int? contractId = SelectedContract != null && SelectedContract.Value != 0 ? SelectedContract.Value : default(int?);
                int? situationId = SelectedSituation != null && SelectedSituation.Value != 0 ? SelectedSituation.Value : default(int?);

                StartLoading();
                try
                {
                    var list = await AppContext.Current.GetEmployeesAsync(keyWords, null, null, contractId, departementId, functionId, (EmployeeSituationEnum?)situationId);
                    EmployeesList = new ObservableCollection<EmployeeViewModel>((list ?? new List<Employee>()).ConvertAll(a => new EmployeeViewModel(a)));
                }
                catch (Exception ex)
                {
                    Logger.TraceLog(LProjectEnum.PAIE_WPF, ex);
                }
                EndLoading();
            }
        }

        /// <summary>
        /// Deletes the checked rows or, when none are checked, only SelectedEmployee. Deletions run
        /// one at a time: a false result keeps the row and shows an alert with its Number, and the
        /// loop moves on. An exception stops the remaining deletions.
        /// </summary>
        private async void DoDelete(object obj)
        {
            try
            {
                // Loading starts before the confirmation question, and EndLoading below runs
                // whether or not the user confirms.
                StartLoading();
                if (Utility.AlerteQuestion("Êtes-vous sûr de vouloir supprimer cette/ces ligne(s) ?"))
                {
                    // A copy is taken so rows can be removed from EmployeesList inside the loop.
                    var selecteditems = EmployeesList.Where(a => a.IsSelected).ToList();

                    if (selecteditems != null && selecteditems.Count == 0 && SelectedEmployee != null)
                    {
                        selecteditems.Add(SelectedEmployee);
                    }

                    foreach (var item in selecteditems)
                    {
                        if (await AppContext.Current.DeleteEmployeeAsync(item.Id))
                        {
                            EmployeesList.Remove(item);
                        }
                        else
                        {
                            Utility.AlerteError($"Impossible de supprimer l'employee {item.Number}, pace-que il poucède encore des bulletins");
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_WPF, ex);
                Utility.AlerteError("⚠️ L'opération n'a pas réussi, contacter l'administrateur svp !!!");
            }
            EndLoading();
        }

        /// <summary>
        /// Refetches the selected employee by Id with the last flag set to true and stores the
        /// result under "SelectedEmployee"; FirstOrDefault stores null when nothing comes back. The
        /// card itself is opened with the list row's own Employee.
        /// </summary>
        private async void DoEdit(object obj)
        {
            if (_selectedEmployee != null)
            {
                var employee = (await AppContext.Current.GetEmployeesAsync(null, null, SelectedEmployee.Id, null, null, null, null, true)).FirstOrDefault();
                Utility.Set(AppContext.Items, "SelectedEmployee", employee);
                AppContext.AppViewModel.ShowPersonalCard(_selectedEmployee.Employee);
            }
        }

        /// <summary>
        /// Passing null opens the personal card with no employee.
        /// </summary>
        private void DoAdd(object obj) => AppContext.AppViewModel.ShowPersonalCard(null);
    }
}
