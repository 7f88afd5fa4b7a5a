/*
 * Drives a WPF screen that lists employee payslips for one company exercise period. It loads the
 * periods and filter choices, queries payslips through AppContext.Current with the current
 * filters, and exposes RelayCommands whose can-execute checks combine the row selection with the
 * user's access right. Choosing a period or resetting clears the filters and reloads the list
 * through LoadBulletinsList, which replaces BulletinsList with a new collection. The batch actions
 * (calculate, validate, unvalidate, print, export, delete) act on the ticked rows, or on the
 * highlighted SelectedBulletin when no row is ticked. Initialize creates the commands and starts
 * LoadDataAsync without awaiting it, so the access right and lists arrive after the screen is
 * shown.
 */
using MiteNia.Common.Log;
using MiteNia.Common.Util;
using MiteNia.Common.WPF;
using MiteNia.Paie.Service.Data;
using MiteNia.Paie.Service.Data.Enum;
using MiteNia.WPF.Paie.Helper;
using MiteNia.WPF.Paie.Model;
using MiteNia.WPF.Paie.Views;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Xceed.Wpf.Toolkit;

namespace MiteNia.WPF.Paie.ViewModel
{
    internal class EmployeeBulletinListViewModel : ViewModelBase
    {
        /// <summary>
        /// Filled on first use by CanPrintHolidayStateAsync and reused afterwards.
        /// BuildReportToExprotAsync and Print read BulletinModelId from it, so while it is null,
        /// model 02 is chosen.
        /// </summary>
        private SettingOptions SettingsOptions;

        #region Private Attributs

        private CompanyExercicePeriodViewModel _selectedExercicePeriod;
        private List<CompanyExercicePeriodViewModel> _companyExercicePeriodList;
        private System.Collections.ObjectModel.ObservableCollection<EmployeeBulletinViewModel> _bulletinsList;
        private List<EmployeeViewModel> _employeeList;
        private IList<DSelectItem> _paymentTypeList;
        private IList<DSelectItem> _orderList;
        private IList<DSelectItem> _validationList;
        private IList<EmployeeTag> _tagsList;
        private bool _enableMultiple;
        private bool _enableOrder;
        private int? _order;
        private PaymentTypeEnum? _paymentType;
        /// <summary>
        /// Employee filter sent to GetEmployeeBulletinsAsync. SelectedItem writes this field
        /// directly, so no EmployeeId change notification is raised from there.
        /// </summary>
        private Guid? _employeeId;
        private int? _validation;
        private EmployeeTag _tag;
        private EmployeeViewModel _selectedItem;
        private bool _isThirdPopUpOpen;
        /// <summary>
        /// Protected and shared with SearchItemsAsync, which compares its snapshot against this
        /// field to discard results for text that has since changed.
        /// </summary>
        protected string _searchItem;
        /// <summary>
        /// Set in LoadDataAsync. The Add, Delete, Validate and Calculate command gates require
        /// AccessTypeEnum.Full, while Edit, Refresh, Reset, Print and Export do not check it.
        /// </summary>
        private AccessTypeEnum _userRight;

        #endregion Private Attributs

        #region Public Attributs

        public RelayCommand AddCommand { get; set; }
        public RelayCommand EditCommand { get; set; }
        public RelayCommand DeleteCommand { get; set; }
        public RelayCommand ValidateCommand { get; set; }
        public RelayCommand CalculateCommand { get; set; }
        public RelayCommand PrintCommand { get; set; }
        public RelayCommand RefreshCommand { get; set; }
        public RelayCommand ResetCommand { get; set; }
        public RelayCommand ExportCommand { get; set; }
        public RelayCommand SendCommand { get; set; }

        /// <summary>
        /// Backing store for SelectedBulletin. Writing it directly raises no change notification
        /// and leaves command gates unrefreshed.
        /// </summary>
        public EmployeeBulletinViewModel _selectedBulletin { get; set; }

        public EmployeeViewModel SelectedItem
        {
            get => _selectedItem;
            // Writes _searchItem directly instead of going through SearchItem, because that setter
            // would reopen the popup and start another search. Only the SearchItem notification is
            // raised so the text box shows the chosen full name.
            set
            {
                _selectedItem = value;
                _searchItem = _selectedItem?.FullName ?? string.Empty;
                // Clearing the selection stores Guid.Empty here, not null. Reset is the path that
                // sets the filter back to null.
                _employeeId = _selectedItem?.Id ?? default(Guid);
                IsThirdPopUpOpen = false;
                RaisePropertyChanged(nameof(SearchItem), true);
            }
        }

        public string SearchItem
        {
            get => _searchItem;
            // Typing opens the popup. Blank or whitespace text routes through SelectedItem = null,
            // which empties the text, closes the popup again and clears the employee choice. Any
            // other text starts SearchItemsAsync without awaiting it.
            set
            {
                _searchItem = value;
                IsThirdPopUpOpen = true;
                RaisePropertyChanged(nameof(SearchItem), true);
                if (string.IsNullOrWhiteSpace(_searchItem))
                {
                    SelectedItem = null;
                }
                else
                {
                    SearchItemsAsync();
                }
            }
        }

        public bool IsThirdPopUpOpen
        {
            get => _isThirdPopUpOpen;
            set
            {
                _isThirdPopUpOpen = value;
                RaisePropertyChanged(nameof(IsThirdPopUpOpen), true);
            }
        }

        public bool EnableMultiple
        {
            get => _enableMultiple;
            // Ticks or unticks every loaded row together. The batch actions set this to false on
            // completion, which clears all ticks before the reload.
            set
            {
                _enableMultiple = value;
                // ToList takes a copy so List.ForEach can be used on the observable collection. A
                // null list is skipped.
                BulletinsList?.ToList().ForEach(a => a.IsSelected = value);
                RaisePropertyChanged(nameof(EnableMultiple), true);
            }
        }

        public bool EnableOrder
        {
            get => _enableOrder;
            set
            {
                _enableOrder = value;
                RaisePropertyChanged(nameof(EnableOrder), true);
            }
        }

        public EmployeeBulletinViewModel SelectedBulletin
        {
            get => _selectedBulletin;
            set
            {
                _selectedBulletin = value;
                RaisePropertyChanged(nameof(SelectedBulletin), true);
            }
        }

        public List<EmployeeViewModel> EmployeeList
        {
            get => _employeeList;
            set
            {
                _employeeList = value;
                RaisePropertyChanged(nameof(EmployeeList), true);
            }
        }

        public IList<DSelectItem> PaymentTypeList
        {
            get => _paymentTypeList;
            set
            {
                _paymentTypeList = value;
                RaisePropertyChanged(nameof(PaymentTypeList), true);
            }
        }

        public IList<DSelectItem> OrderList
        {
            get => _orderList;
            set
            {
                _orderList = value;
                RaisePropertyChanged(nameof(OrderList), true);
            }
        }

        public IList<DSelectItem> ValidationList
        {
            get => _validationList;
            set
            {
                _validationList = value;
                RaisePropertyChanged(nameof(ValidationList), true);
            }
        }

        public IList<EmployeeTag> TagsList
        {
            get => _tagsList;
            set
            {
                _tagsList = value;
                RaisePropertyChanged(nameof(TagsList), true);
            }
        }

        public System.Collections.ObjectModel.ObservableCollection<EmployeeBulletinViewModel> BulletinsList
        {
            get => _bulletinsList;
            set
            {
                _bulletinsList = value;
                RaisePropertyChanged(nameof(BulletinsList), true);
            }
        }

        public CompanyExercicePeriodViewModel SelectedExercicePeriod
        {
            get => _selectedExercicePeriod;
            // Null assignments are ignored, so the previous period stays selected. Every non-null
            // assignment, even of the same period, clears the filters and reloads the list.
            set
            {
                if (value != null)
                {
                    _selectedExercicePeriod = value;
                    RaisePropertyChanged(nameof(SelectedExercicePeriod), true);

                    // Must run after the field is stored, because LoadBulletinsList reads
                    // _selectedExercicePeriod.Id for its query.
                    Reset(null);
                }
            }
        }

        public List<CompanyExercicePeriodViewModel> CompanyExercicePeriodList
        {
            get => _companyExercicePeriodList;
            set
            {
                _companyExercicePeriodList = value;
                RaisePropertyChanged(nameof(CompanyExercicePeriodList), true);
            }
        }

        public int? Order
        {
            get => _order;
            set
            {
                _order = value;
                RaisePropertyChanged(nameof(Order), true);
            }
        }

        public Guid? EmployeeId
        {
            get => _employeeId;
            set
            {
                _employeeId = value;
                RaisePropertyChanged(nameof(EmployeeId), true);
            }
        }

        public int? Validation
        {
            get => _validation;
            set
            {
                _validation = value;
                RaisePropertyChanged(nameof(Validation), true);
            }
        }

        public EmployeeTag Tag
        {
            get => _tag;
            set
            {
                _tag = value;
                RaisePropertyChanged(nameof(Tag), true);
            }
        }

        public int? PaymentType
        {
            // Exposes the enum as int? so it binds to the Value of the PaymentTypeList items.
            get => (int?)_paymentType;
            set
            {
                _paymentType = (PaymentTypeEnum?)value;

                // Only a fortnightly pay type enables the order choice, and it defaults to the
                // first fortnight. For example, picking the FORTNIGHT value gives EnableOrder true
                // and Order 1, while MONTHLY or null gives EnableOrder false and Order null.
                EnableOrder = _paymentType == PaymentTypeEnum.FORTNIGHT;
                Order = EnableOrder ? 1 : (int?)null;
                RaisePropertyChanged(nameof(PaymentType), true);
            }
        }

        #endregion Public Attributs

        public EmployeeBulletinListViewModel()
        {
            // Only an empty period list is prepared here. Data and commands come from Initialize.
            _companyExercicePeriodList = new List<CompanyExercicePeriodViewModel>();
        }

        /// <summary>
        /// A type of "Pdf" writes all target payslips into one PDF report. Any other value renders
        /// one PDF per payslip and packs them into a zip. The save dialog runs first, and nothing
        /// is generated unless it returns OK with a file name.
        /// </summary>
        private async Task ExportPdfZipAsync(string type)
        {
            try
            {
                var dialog = new System.Windows.Forms.SaveFileDialog
                {
                    Filter = type == "Pdf" ? "Fichiers Pdf (*.pdf)|*.pdf" : "Fichiers Zip (*.zip)|*.zip",
                    FileName = $"Bulletins - Export {DateTime.Now:dd MMMM yyyy}"
                };
                var result = dialog.ShowDialog();
                // Cancelling the dialog skips straight to EndLoading.
                if (!string.IsNullOrEmpty(dialog.FileName) && result == System.Windows.Forms.DialogResult.OK)
                {
                    var selecteditems = GetBulletinsToPrint();
                    var bulletinsCount = selecteditems.Count();
                    // With more than 10 payslips, a notice is shown instead of the loading
                    // indicator. For example, 11 selected rows give the notice, while 10 start the
                    // loading indicator and, on the zip path, await the work.
                    if (bulletinsCount > 10)
                        Utility.AlerteWarnings("🏗️ La génération du fichier va se faire en tâche de fond,\r\n car vous avez sélectionné un grand nombre de bulletins de paie." +
                            "\r\nVous serez notifié dès que votre fichier sera prêt.", false);
                    else
                        StartLoading();

                    // Read before branching so the value is captured by the background zip task
                    // and SettingsOptions is cached on the calling side.
                    var showHolidayState = await CanPrintHolidayStateAsync();

                    if (type == "Pdf")
                    {
                        // All payslip details go into one report and one DataTable, so the PDF
                        // holds every payslip in the order they were selected.
                        var list = await PopulateBulletinsDetailsAsync(selecteditems);
                        var vm = await BuildReportToExprotAsync(showHolidayState, list);

                        var content = Helper.ReportToFileHelper.Generate(vm, "PDF");
                        System.IO.File.WriteAllBytes(dialog.FileName, content);

                        Utility.AlerteSuccess("✍️ Votre fichier PDF est généré avec succès.", false);

                        // Marks the exported payslips as edited only after the file has been
                        // written.
                        AsEditedAsync(selecteditems);
                    }
                    else
                    {
                        // The zip work runs on the thread pool and renders each payslip as its own
                        // report.
                        var task = Task.Run(async () =>
                        {
                            Dictionary<string, byte[]> bulletinsDico = new Dictionary<string, byte[]>();
                            foreach (var item in selecteditems)
                            {
                                var list = await PopulateBulletinsDetailsAsync(new List<EmployeeBulletinViewModel> { item });
                                var vm = await BuildReportToExprotAsync(showHolidayState, list);
                                // Each entry name is built from the first 6 characters of the
                                // payslip Id, the employee number, last and first name, and the
                                // start month. Dictionary.Add throws if two payslips produce the
                                // same name, which faults the task.
                                bulletinsDico.Add($"Bulletin {item.Id.ToString().Substring(0, 6)} - {item.Employee?.Number} {item.Employee?.LastName} {item.Employee?.FirstName} {item.StartDate:MMMM yyyy}.pdf", Helper.ReportToFileHelper.Generate(vm, "PDF"));
                            }

                            var content = ZipCreator.Create(bulletinsDico);
                            System.IO.File.WriteAllBytes(dialog.FileName, content);

                            Utility.AlerteSuccess("✍️ Votre fichier Zip est généré avec succès.", false);
                            AsEditedAsync(selecteditems);
                        });
                        // Up to 10 payslips, the task is awaited, so its exceptions reach the
                        // catch below. Above 10, it is left running, and only the OnlyOnFaulted
                        // continuation logs and reports a failure.
                        if (bulletinsCount <= 10)
                            await task;
                        else
                            _ = task.ContinueWith(t =>
                            {
                                Logger.TraceLog(Constant.Project, t.Exception);
                                Utility.AlerteError("🧑🏻‍💻 Un problème technique empêche actuellement le bon fonctionnement de votre application, Merci de contactez votre administrateur.", false);
                            }, TaskContinuationOptions.OnlyOnFaulted);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.TraceLog(Constant.Project, ex);
                Utility.AlerteError("🧑🏻‍💻 Un problème technique empêche actuellement le bon fonctionnement de votre application, Merci de contactez votre administrateur.", false);
            }

            // Reached after success, cancellation and errors alike. For a detached zip task, it
            // runs while that task may still be working.
            EndLoading();
        }

        /// <summary>
        /// Passes the ids of the given payslips, with the flag true, to EditBulletinsAsync. The
        /// method itself is synchronous and does not wait on that call.
        /// </summary>
        private static void AsEditedAsync(List<EmployeeBulletinViewModel> selecteditems)
        {
            AppContext.Current.EditBulletinsAsync(selecteditems.Select(a => a.Id).ToArray(), true);
        }

        /// <summary>
        /// Template choice: no settings or a BulletinModelId of 0 gives bulletin_model_02, and any
        /// other id gives bulletin_model_03. The report gets a single DataTable built by
        /// ReportHelper.GetBulletinData.
        /// </summary>
        private async Task<ReportViewerViewModel> BuildReportToExprotAsync(bool showHolidayState, List<RapportBulletinDetail> list)
        {
            return new ReportViewerViewModel()
            {
                EmbeddedResourceName = (SettingsOptions?.BulletinModelId ?? 0) == 0 ?
                                        "Bulletin.bulletin_model_02.rdlc" :
                                        "Bulletin.bulletin_model_03.rdlc",
                ReportDataTableList = new List<DataTable> {
                                            await Helper.ReportHelper.GetBulletinData(list, showHolidayState) }
            };
        }

        private bool CanDelete(object obj)
        {
            // Requires Full rights plus one of two cases: a highlighted payslip that is not
            // validated, or multiple mode with at least one ticked payslip that is not validated.
            // For example, with multiple mode on, only validated rows ticked and nothing
            // highlighted, this returns false.
            return ((SelectedBulletin is EmployeeBulletinViewModel bulletin &&
                   !bulletin.IsValidated) ||
                (EnableMultiple && BulletinsList != null &&
                BulletinsList.Any(a => a.IsSelected && !a.IsValidated)))
                && _userRight == AccessTypeEnum.Full;
        }

        private void Reset(object obj)
        {
            // Clears every filter back to null. Setting PaymentType also resets EnableOrder and
            // Order, and Order is then cleared again.
            EmployeeId = default;
            PaymentType = default;
            Order = default;
            Validation = default;
            Tag = null;
            // The reload runs with the cleared filters and the current period.
            LoadBulletinsList();
        }

        private void Refresh(object obj)
        {
            LoadBulletinsList();
        }

        private async void Delete(object obj)
        {
            try
            {
                // Nothing is touched unless the user confirms.
                if (Utility.AlerteQuestion("Êtes-vous sûr de vouloir supprimer ce(s) bulletin(s) ?", false))
                {
                    // Ticked rows that are already validated are left out. The highlighted payslip
                    // is used only when no unvalidated row is ticked.
                    var selecteditems = BulletinsList.Where(a => a.IsSelected && !a.IsValidated).ToList();
                    if (selecteditems != null && selecteditems.Count == 0 && SelectedBulletin is EmployeeBulletinViewModel selectionItem)
                    {
                        selecteditems.Add(selectionItem);
                    }
                    foreach (EmployeeBulletinViewModel item in selecteditems)
                    {
                        // Deletions run one after another. A row leaves the list only when the
                        // service reports success, so rows that failed to delete stay visible.
                        if (await AppContext.Current.DeleteEmployeeBulletinAsync(item.Id))
                        {
                            BulletinsList.Remove(item);
                        }
                    }
                    Utility.AlerteSuccess("L'opération a bien réussi", false);
                    // Receipts are recomputed over the rows that remain, using the months of the
                    // selected period.
                    CalculationHelper.CalculateExerciceReceipt(BulletinsList, SelectedExercicePeriod.Months);
                }
            }
            catch (Exception em)
            {
                Logger.TraceLog(Constant.Project, em);
                Utility.AlerteError("⚠️ L'opération n'a pas réussi, contacter l'administrateur svp !!!", false);
            }
        }

        private async void Print(object type)
        {
            // The loading indicator covers the detail fetch and report build. EndLoading at the
            // end runs on both the success and the error path.
            StartLoading();

            try
            {
                var selecteditems = GetBulletinsToPrint();

                var list = await PopulateBulletinsDetailsAsync(selecteditems);

                var showHolidayState = await CanPrintHolidayStateAsync();

                var bulletinData = await Helper.ReportHelper.GetBulletinData(list, showHolidayState);

                // The report is handed to the viewer through AppContext.Items under
                // "ReportViewerViewModel". TypeId is the payslip Id when exactly one is printed,
                // otherwise a new Guid.
                Utility.Set(AppContext.Items, "ReportViewerViewModel", new ReportViewerViewModel()
                {
                    Title = "Aperçu - Bulletin",
                    TypeId = selecteditems.Count == 1 ? selecteditems[0].Id : Guid.NewGuid(),
                    EmbeddedResourceName = (SettingsOptions?.BulletinModelId ?? 0) == 0 ?
                                            "Bulletin.bulletin_model_02.rdlc" :
                                            "Bulletin.bulletin_model_03.rdlc",
                    ReportDataTableList = new List<DataTable> { bulletinData }
                });

                // The viewer is opened only after its view model is stored, so it finds the report
                // when it loads.
                AppContext.AppViewModel?.OpenCommand?.Execute("ShowReportViewer");

                // Payslips are marked as edited only after the viewer was asked to open.
                AsEditedAsync(selecteditems);
            }
            catch (Exception ex)
            {
                Logger.TraceLog(Constant.Project, ex);
                Utility.AlerteError("⚠️ L'opération n'a pas réussi, contacter l'administrateur svp !!!", false);
            }

            EndLoading();
        }

        private async Task<bool> CanPrintHolidayStateAsync()
        {
            // Settings are fetched once, and only the first entry returned is used. Later calls
            // reuse the cached value.
            SettingsOptions = SettingsOptions ?? (await AppContext.Current.GetSettingOptionssAsync()).FirstOrDefault();
            // Without settings, holidays are not shown on the payslip.
            var showHolidayState = SettingsOptions != null ? SettingsOptions.ShowHolidays : false;
            return showHolidayState;
        }

        /// <summary>
        /// Fetches details one payslip at a time, so the report rows keep the selection order.
        /// </summary>
        private static async Task<List<RapportBulletinDetail>> PopulateBulletinsDetailsAsync(List<EmployeeBulletinViewModel> selecteditems)
        {
            var list = new List<RapportBulletinDetail>();
            foreach (var bulletin in selecteditems)
            {
                list.Add(await bulletin.GetBulletinDetails());
            }
            return list;
        }

        private List<EmployeeBulletinViewModel> GetBulletinsToPrint()
        {
            // Ticked rows win. Only when none is ticked does the highlighted payslip become the
            // single target. With neither, the list is empty.
            var selecteditems = BulletinsList.Where(a => a.IsSelected).ToList();
            if (selecteditems != null && selecteditems.Count == 0 && SelectedBulletin is EmployeeBulletinViewModel selectionItem)
            {
                selecteditems.Add(selectionItem);
            }

            return selecteditems;
        }

        /// <summary>
        /// A single validated payslip in the selection stops the whole batch with a warning before
        /// any calculation starts.
        /// </summary>
        private async void CaculateBulletin(object obj)
        {
            try
            {
                // The working set follows the same rule as GetBulletinsToPrint.
                StartLoading();
                var selecteditems = BulletinsList.Where(a => a.IsSelected).ToList();
                if (selecteditems != null && selecteditems.Count == 0 && SelectedBulletin is EmployeeBulletinViewModel selectionItem)
                {
                    selecteditems.Add(selectionItem);
                }

                if (selecteditems != null && selecteditems.Count > 0)
                {
                    var tasks = new List<Task>();
                    // OrderByDescending on IsValidated puts validated payslips first. The check
                    // therefore meets one before any Calculate task has been started, and tasks
                    // stays empty on that return.
                    foreach (EmployeeBulletinViewModel item in selecteditems.OrderByDescending(a => a.IsValidated))
                    {
                        if (item.IsValidated)
                        {
                            Utility.AlerteWarnings("Impossible de faire le calcul !!!, le bulletin de l'employee " + item.Employee.Number + ", Période " + SelectedExercicePeriod?.Title + " est déjà validé", false);
                            EndLoading();
                            return;
                        }
                        // Calculations are started together and awaited as a group, so one failure
                        // surfaces after all have been started.
                        tasks.Add(item.Calculate());
                    }
                    await Task.WhenAll(tasks);
                }
                else
                {
                    Utility.AlerteError("Aucun bulletins sélectionné", false);
                }
                // Clearing the ticks precedes the reload, which also clears them and rebuilds the
                // rows from the service.
                EnableMultiple = false;

                Utility.AlerteSuccess("💾 Vos informations ont été enregistrées avec succès.", false);
                EndLoading();
                LoadBulletinsList();
            }
            catch (Exception ex)
            {
                Logger.TraceLog(Constant.Project, ex);
                Utility.AlerteError("⚠️ L'opération n'a pas réussi, contacter l'administrateur svp !!!", false);
                EndLoading();
            }
        }

        private void ValidationBulletin(object name)
        {
            // The command parameter picks the action. "Validate" and "UnValidate" are handled, and
            // any other value is ignored.
            if (name == null)
                return;

            if (name.Equals("Validate"))
            {
                ValidateBulletin();
            }
            else
            {
                if (name.Equals("UnValidate"))
                {
                    UnValidateBulletin();
                }
            }
        }

        private async void LoadDataAsync()
        {
            try
            {
                StartLoading();
                // The access right is read before anything else, so the command gates reflect it
                // once this method runs.
                _userRight = AppContext.Current.GetUserRight();

                CompanyExercicePeriodList = (await AppContext.Current.GetCompanyExercicePeriodsAsync())?
                                            .ConvertAll(a => new CompanyExercicePeriodViewModel(a));
                // A period chosen earlier is kept. Otherwise the one matching
                // AppContext.Current.Period is selected, which through the setter resets the
                // filters and loads the payslips. If none matches, the setter ignores the null.
                SelectedExercicePeriod = SelectedExercicePeriod ?? CompanyExercicePeriodList
                                          .FirstOrDefault(a => a.Id == AppContext.Current.Period.Id);

                // Employees and tags are fetched only when not yet loaded, so running Initialize
                // again reuses them.
                var employees = EmployeeList;
                if (employees == null)
                {
                    var data = await AppContext.Current.GetEmployeesAsync();
                    employees = data.ConvertAll(a => new EmployeeViewModel(a));
                }
                EmployeeList = employees;

                var tags = TagsList;
                if (tags == null)
                {
                    tags = await AppContext.Current.GetEmployeeTagsAsync();
                }
                TagsList = tags;

                // The payment type values are the enum's integers, matching what the PaymentType
                // setter casts back.
                PaymentTypeList = PaymentTypeList ?? new List<DSelectItem>
                {
                    new DSelectItem
                    {
                        Text = "Mensuel",
                        Value = (int)PaymentTypeEnum.MONTHLY
                    },
                    new DSelectItem
                    {
                        Text = "Quinzaine",
                        Value = (int)PaymentTypeEnum.FORTNIGHT
                    }
                };

                // Values 1 and 2 are the fortnight order. The PaymentType setter defaults to 1
                // when fortnight is chosen.
                OrderList = OrderList ?? new List<DSelectItem>
                {
                    new DSelectItem
                    {
                        Text = "1ére quinzaine",
                        Value = 1
                    },
                    new DSelectItem
                    {
                        Text = "2éme quinzaine",
                        Value = 2
                    },
                };

                // Value 1 means validated and 0 not validated. LoadBulletinsList turns these into
                // true and false, and null into no filter.
                ValidationList = ValidationList ?? new List<DSelectItem>
                {
                    new DSelectItem
                    {
                        Text = "Validé",
                        Value = 1
                    },
                    new DSelectItem
                    {
                        Text = "Non Validé",
                        Value = 0
                    },
                };

                EndLoading();
            }
            catch (Exception e)
            {
                Logger.TraceLog(Constant.Project, e);
                Utility.AlerteError("⚠️ L'opération n'a pas réussi, contacter l'administrateur svp !!!", false);
                EndLoading();
            }
        }

        private async void ValidateBulletin()
        {
            try
            {
                await Task.Run(() => StartLoading());
                // The status message is replaced by each employee number as the loop goes, showing
                // which payslip is being checked.
                AppContext.AppViewModel.SetMessage("Traitement en cours");

                var selecteditems = BulletinsList.Where(a => a.IsSelected).ToList();
                if (selecteditems != null && selecteditems.Count == 0 && SelectedBulletin is EmployeeBulletinViewModel selectionItem)
                {
                    selecteditems.Add(selectionItem);
                }

                if (selecteditems != null && selecteditems.Count > 0)
                {
                    var tasks = new List<Task>();
                    // OrderByDescending puts validated payslips first, so the check below meets
                    // them before any Validate task is started.
                    foreach (EmployeeBulletinViewModel item in selecteditems.OrderByDescending(a => a.IsValidated))
                    {
                        AppContext.AppViewModel.SetMessage(item?.Employee?.Number);
                        // A payslip that is already validated stops the batch before any
                        // validation starts.
                        if (item.IsValidated)
                        {
                            Utility.AlerteWarnings("Le bulletin de l'employee " + item?.Employee?.Number + ", Période " + SelectedExercicePeriod?.Title + " est déjà validé", false);
                            await Task.Run(() => EndLoading());
                            return;
                        }
                        // Validations are started together and awaited as a group.
                        tasks.Add(item.Validate());
                    }
                    await Task.WhenAll(tasks);

                    // Receipts are recomputed with the new validation state before the list is
                    // reloaded from the service.
                    CalculationHelper.CalculateExerciceReceipt(BulletinsList, SelectedExercicePeriod.Months);
                }
                else
                {
                    Utility.AlerteError("Aucun bulletin sélectionné", false);
                }
                EnableMultiple = false;

                Utility.AlerteSuccess("💾 Vos informations ont été enregistrées avec succès.", false);
                await Task.Run(() => EndLoading());
                LoadBulletinsList();
            }
            catch (Exception)
            {
                Utility.AlerteError("⚠️ L'opération n'a pas réussi, contacter l'administrateur svp !!!", false);
                await Task.Run(() => EndLoading());
            }
        }

        #region Methods

        private async void UnValidateBulletin()
        {
            try
            {
                await Task.Run(() => StartLoading());
                AppContext.AppViewModel.SetMessage("Traitement en cours");

                var selecteditems = BulletinsList.Where(a => a.IsSelected).ToList();
                if (selecteditems != null && selecteditems.Count == 0 && SelectedBulletin is EmployeeBulletinViewModel selectionItem)
                {
                    selecteditems.Add(selectionItem);
                }

                if (selecteditems != null && selecteditems.Count > 0)
                {
                    var tasks = new List<Task>();
                    // OrderBy on IsValidated puts non-validated payslips first, so the check below
                    // runs before any UnValidate task is created.
                    foreach (var item in selecteditems.OrderBy(a => a.IsValidated))
                    {
                        AppContext.AppViewModel.SetMessage(item.Employee.Number);
                        // Only validated payslips can be unvalidated. One that is not validated
                        // stops the batch before any unvalidation starts.
                        if (!item.IsValidated)
                        {
                            Utility.AlerteWarnings("Le bulletin de l'employee " + item.Employee.Number + ", Période " + SelectedExercicePeriod?.Title + "n'est pas validé", false);
                            await Task.Run(() => EndLoading());
                            return;
                        }

                        // Unvalidations are started together and awaited as one group.
                        tasks.Add(item.UnValidate());
                    }
                    await Task.WhenAll(tasks);
                }
                else
                {
                    Utility.AlerteError("Aucun bulletins sélectionné", false);
                }
                EnableMultiple = false;

                Utility.AlerteSuccess("💾 Vos informations ont été enregistrées avec succès.", false);
                await Task.Run(() => EndLoading());
                LoadBulletinsList();
            }
            catch (Exception ex)
            {
                Logger.TraceLog(Constant.Project, ex);
                await Task.Run(() => EndLoading());
                Utility.AlerteError("⚠️ L'opération n'a pas réussi, contacter l'administrateur svp !!!", false);
            }
        }

        private void EditBulltin(object obj)
        {
            // Does nothing without a highlighted payslip, or while the "SelectedEmployeeBulletin"
            // key already exists in AppContext.Items.
            if (SelectedBulletin != null
                && !Utility.Existe(AppContext.Items, "SelectedEmployeeBulletin"))
            {
                // The edit view receives the payslip through this shared key, which is set before
                // the "Bulletin" view is opened.
                AppContext.Items["SelectedEmployeeBulletin"] = SelectedBulletin.EmployeeBulletin;
                AppContext.AppViewModel?.OpenCommand?.Execute("Bulletin");
            }
        }

        private async void LoadBulletinsList()
        {
            StartLoading();
            try
            {
                // Ticks are cleared before the rows are dropped, so no stale selection feeds the
                // command gates.
                EnableMultiple = false;
                BulletinsList?.Clear();
                bool? valided = null;
                if (Validation != null)
                {
                    // A Validation value of 1 gives true and any other value gives false. A null
                    // Validation leaves valided null, so both states are listed.
                    valided = Validation == 1 ? true : false;
                }
                // An empty collection is published first, so the grid is cleared while the query
                // is pending.
                BulletinsList = new System.Collections.ObjectModel.ObservableCollection<EmployeeBulletinViewModel>();

                // The current filters are passed as they stand. If no period is selected, reading
                // its Id throws, and the exception is only logged, leaving the list empty.
                var BList = await AppContext.Current.GetEmployeeBulletinsAsync(
                                    null, _selectedExercicePeriod.Id,
                                    EmployeeId, _paymentType, Order, valided,
                                    false, Tag?.Id);

                // A new collection replaces the old one rather than being filled in place, so the
                // grid is rebound once with all rows.
                BulletinsList = new System.Collections.ObjectModel.ObservableCollection<EmployeeBulletinViewModel>(BList.ConvertAll(a => new EmployeeBulletinViewModel(a)));
            }
            catch (Exception ex)
            {
                Logger.TraceLog(Constant.Project, ex);
            }
            EndLoading();
        }

        private async void AddBulletin(object obj)
        {
            try
            {
                // The modal overlay is shown only while the creation dialog is open. HideModal
                // runs before any result is read.
                ShowModal();
                var view = new BulletinCreationDialog();
                view.ShowDialog();
                HideModal();
                if (view.DataContext is BulletinCreationViewModel viewModel)
                {
                    // A cancelled dialog returns after the overlay is already hidden and before
                    // any loading starts.
                    if (viewModel.Canceled)
                        return;

                    StartLoading();
                    await viewModel.CreateBulletinsList();
                    // Periods are reloaded after creation. Selecting the dialog's PeriodId then
                    // resets the filters and reloads the payslips through the setter. If no period
                    // matches, the setter ignores the null and the previous period stays.
                    var plist = await AppContext.Current.GetCompanyExercicePeriodsAsync();
                    CompanyExercicePeriodList = plist?.ConvertAll(a => new CompanyExercicePeriodViewModel(a));
                    SelectedExercicePeriod = CompanyExercicePeriodList.FirstOrDefault(a => a.Id == viewModel.PeriodId);

                    EndLoading();
                }
            }
            catch (Exception ex)
            {
                // Errors are logged without a user alert, and both the loading indicator and the
                // modal overlay are cleared.
                Logger.TraceLog(Constant.Project, ex);
                EndLoading();
                HideModal();
            }
        }

        protected async void SearchItemsAsync()
        {
            try
            {
                //Get from AppContext apis
                var searchText = _searchItem;
                // The text is captured before the query. If SearchItem changed while waiting, the
                // result is dropped, so a slower earlier response cannot replace a newer list.
                var result = await AppContext.Current
                                        .GetEmployeesAsync(searchText);
                if (searchText != _searchItem)
                    return;
                // A null result gives an empty list, so the popup shows no stale matches.
                EmployeeList = result?.ConvertAll(a => new EmployeeViewModel(a)) ?? new List<EmployeeViewModel>();
            }
            catch (Exception ex)
            {
                Logger.TraceLog(Constant.Project, ex);
            }
        }

        #endregion Methods

        public override object Initialize(Dictionary<string, object> items)
        {
            // LoadDataAsync is started without awaiting, so the commands below exist before the
            // data and access right are loaded.
            LoadDataAsync();
            AddCommand = new RelayCommand(AddBulletin, (op) => _userRight == AccessTypeEnum.Full);
            EditCommand = new RelayCommand(EditBulltin, (op) => SelectedBulletin != null);
            DeleteCommand = new RelayCommand(Delete, CanDelete);
            RefreshCommand = new RelayCommand(Refresh);
            // Validate and Calculate share the same gate: Full rights plus a ticked row or a
            // highlighted payslip.
            ValidateCommand = new RelayCommand(ValidationBulletin, (op) =>
            {
                return ((BulletinsList != null && BulletinsList.Any(a => a.IsSelected))
                || SelectedBulletin is EmployeeBulletinViewModel)
                && _userRight == AccessTypeEnum.Full;
            });
            CalculateCommand = new RelayCommand(CaculateBulletin, (op) =>
            {
                return ((BulletinsList != null && BulletinsList.Any(a => a.IsSelected))
                || SelectedBulletin is EmployeeBulletinViewModel)
                && _userRight == AccessTypeEnum.Full;
            });
            // Print and Export need only a ticked row or a highlighted payslip, without any rights
            // check.
            PrintCommand = new RelayCommand(Print, (op) =>
            {
                return (BulletinsList != null && BulletinsList.Any(a => a.IsSelected))
                || SelectedBulletin is EmployeeBulletinViewModel;
            });
            ResetCommand = new RelayCommand(Reset);
            SendCommand = new RelayCommand(_ => { }, _ => false);
            // The command parameter is passed as the export type, where "Pdf" gives one PDF and
            // any other string a zip.
            ExportCommand = new RelayCommand((op) => ExportPdfZipAsync(op as string),
                (op) => (BulletinsList != null && BulletinsList.Any(a => a.IsSelected))
                 || SelectedBulletin is EmployeeBulletinViewModel);
            return base.Initialize(items);
        }
    }
}
