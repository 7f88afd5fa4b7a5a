/*
 * View model for an income-tax statement screen. Initialize builds the commands and starts
 * LoadDataAsync, which fetches exercice periods, the user's access right, stock-option, saving and
 * receipt rows and payment methods. Picking a period, including the one picked during loading,
 * runs LoadVariablesAsync, which fetches income-tax rows, splits them by contract type into five
 * lists and sums their columns. Edits to saving and stock-option rows raise HasChanged through
 * event handlers; with Full access this enables SaveCommand. Save sends only the changed rows and
 * then reloads.
 */
using MiteNia.Common.WPF;
using MiteNia.Paie.Service.Data;
using MiteNia.Paie.Service.Data.Enum;
using MiteNia.WPF.Paie.Helper;
using System;
using System.Collections.Generic;
using System.Linq;
using MiteNia.Common.Util;
using MiteNia.Common.Log;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Threading;
using System.Windows;

namespace MiteNia.WPF.Paie.ViewModel
{
    internal class IRStateViewModel : ViewModelBase
    {
        private ObservableCollection<ExerciceSavingViewModel> _exerciceSavingList;
        private ObservableCollection<ExerciceStockOptionViewModel> _exerciceStockOptionList;

        private CompanyExercicePeriodViewModel _selectedExercicePeriod;
        private List<CompanyExercicePeriodViewModel> _companyExercicePeriodList;
        private List<IncomeTaxState> _employeePermanentsList;
        private List<IncomeTaxState> _employeeOccasionnelsList;
        private List<IncomeTaxState> _employeeTrainnersList;
        private List<IncomeTaxState> _employeeExemptsList;
        private List<IncomeTaxState> _employeePhdList;
        private ObservableCollection<ExerciceReceiptViewModel> _receiptList;
        private List<PaymentMethod> _paymentMethodList;
        private AccessTypeEnum _userRight;

        /// <summary>
        /// Rows are matched with Contains on a nullable list, so a row whose ContratTypeId is null
        /// never lands in the trainee list, since the list holds no null.
        /// </summary>
        private static readonly List<EmployeeContratTypeEnum?> traineContracts = new List<EmployeeContratTypeEnum?>
        {
            EmployeeContratTypeEnum.TRAINEE
        };

        public RelayCommand AddCommand { get; set; }

        public RelayCommand SaveCommand { get; set; }

        public RelayCommand DeleteCommand { get; set; }

        public RelayCommand RefreshCommand { get; set; }

        public RelayCommand EdiCommand { get; set; }

        public List<IncomeTaxState> EmployeePermanentsList
        {
            get => _employeePermanentsList;
            set
            {
                _employeePermanentsList = value;
                RaisePropertyChanged(nameof(EmployeePermanentsList));
            }
        }

        public List<IncomeTaxState> EmployeeOccasionnelsList
        {
            get => _employeeOccasionnelsList;
            set
            {
                _employeeOccasionnelsList = value;
                RaisePropertyChanged(nameof(EmployeeOccasionnelsList));
            }
        }

        public List<IncomeTaxState> EmployeeTrainnersList
        {
            get => _employeeTrainnersList;
            set
            {
                _employeeTrainnersList = value;
                RaisePropertyChanged(nameof(EmployeeTrainnersList));
            }
        }

        public List<IncomeTaxState> EmployeeExemptsList
        {
            get => _employeeExemptsList;
            set
            {
                _employeeExemptsList = value;
                RaisePropertyChanged(nameof(EmployeeExemptsList));
            }
        }

        public List<IncomeTaxState> EmployeePhdList
        {
            get => _employeePhdList;
            set
            {
                _employeePhdList = value;
                RaisePropertyChanged(nameof(EmployeePhdList));
            }
        }

        /// <summary>
        /// A null value is ignored and the previous period stays selected. Every non-null
        /// assignment, even of the same period, starts LoadVariablesAsync without waiting for it,
        /// so the setter returns before the lists are refreshed.
        /// </summary>
        public CompanyExercicePeriodViewModel SelectedExercicePeriod
        {
            get => _selectedExercicePeriod;
            set
            {
                if (value != null)
                {
                    _selectedExercicePeriod = value;
                    RaisePropertyChanged(nameof(SelectedExercicePeriod));
                    LoadVariablesAsync();
                }
            }
        }

        public List<CompanyExercicePeriodViewModel> CompanyExercicePeriodList
        {
            get => _companyExercicePeriodList;
            set
            {
                _companyExercicePeriodList = value;
                RaisePropertyChanged(nameof(CompanyExercicePeriodList));
            }
        }

        /// <summary>
        /// The getter creates an empty collection on first read, so bindings and the sums in
        /// GenerateSummary see an empty list instead of null before loading finishes.
        /// </summary>
        public ObservableCollection<ExerciceSavingViewModel> ExerciceSavingList
        {
            get => _exerciceSavingList ?? (_exerciceSavingList = new ObservableCollection<ExerciceSavingViewModel>());
            set
            {
                _exerciceSavingList = value;
                RaisePropertyChanged(nameof(ExerciceSavingList));
            }
        }

        public ObservableCollection<ExerciceStockOptionViewModel> ExerciceStockOptionList
        {
            get => _exerciceStockOptionList ?? (_exerciceStockOptionList = new ObservableCollection<ExerciceStockOptionViewModel>());
            set
            {
                _exerciceStockOptionList = value;
                RaisePropertyChanged(nameof(ExerciceStockOptionList));
            }
        }

        public ObservableCollection<ExerciceReceiptViewModel> ReceiptList
        {
            get => _receiptList ?? (_receiptList = new ObservableCollection<ExerciceReceiptViewModel>());
            set
            {
                _receiptList = value;
                RaisePropertyChanged(nameof(ReceiptList), false);
            }
        }

        /// <summary>
        /// A null assignment is ignored, so once a list has been set it is never replaced by null.
        /// </summary>
        public List<PaymentMethod> PaymentMethodList
        {
            get => _paymentMethodList ?? (_paymentMethodList = new List<PaymentMethod>());
            set
            {
                if (value != null)
                {
                    _paymentMethodList = value;
                    RaisePropertyChanged(nameof(PaymentMethodList), false);
                }
            }
        }

        /// <summary>
        /// These totals are plain auto-properties that raise no change event of their own. They
        /// reach the view only because LoadVariablesAsync and GenerateSummary call
        /// RaisePropertyChanged(string.Empty) after setting them.
        /// </summary>
        public List<DSelectItem> MonthsList { get; set; }
        public double PNumberOfDaysTotal { get; set; }
        public double PNetSalaryTotal { get; set; }
        public double PBonusTotal { get; set; }
        public double PTaxableGrossSalaryTotal { get; set; }
        public double PIndemnityTotal { get; set; }
        public double PGrossSalaryTotal { get; set; }
        public double PProfessionalAbatementFeeTotal { get; set; }
        public double PSocialOrganizationTotal { get; set; }
        public double PHomeLoanTotal { get; set; }
        public double PTaxableNetSalaryTotal { get; set; }
        public double PDeductionsTotal { get; set; }
        public double PIncomeTaxTotal { get; set; }
        public double OGrossSalaryTotal { get; set; }
        public double OIncomeTaxTotal { get; set; }
        public double TNumberOfDaysTotal { get; set; }
        public double TGrossSalaryTotal { get; set; }
        public double TIndemnityTotal { get; set; }
        public double TSocialOrganizationTotal { get; set; }
        public double TTaxableNetSalaryTotal { get; set; }
        public double ENumberOfDaysTotal { get; set; }
        public double EGrossSalaryTotal { get; set; }
        public double EIndemnityTotal { get; set; }
        public double ESocialOrganizationTotal { get; set; }
        public double DGrossSalaryTotal { get; set; }

        public double RMainTotal { get; set; }
        public double RPenaltyTotal { get; set; }
        public double RSurchargeTotal { get; set; }
        public double RTotalMonthsTotal { get; set; }

        /// <summary>
        /// Sums the receipt columns. An empty ReceiptList gives zeros. For example, two receipts
        /// with Main 100 and 250 give RMainTotal 350.
        /// </summary>
        private void GenerateSummary()
        {
            RMainTotal = ReceiptList.Sum(a => a.Main);
            RPenaltyTotal = ReceiptList.Sum(a => a.Penalty);
            RSurchargeTotal = ReceiptList.Sum(a => a.Surcharge);
            RTotalMonthsTotal = ReceiptList.Sum(a => a.TotalMonths);
            RaisePropertyChanged(string.Empty);
        }

        /// <summary>
        /// Add and Delete need Full access, and Save also needs pending changes. _userRight is only
        /// set partway through LoadDataAsync, so until then the predicates see its earlier value.
        /// LoadDataAsync is started but not awaited, so base.Initialize runs before the data has
        /// arrived.
        /// </summary>
        public override object Initialize(Dictionary<string, object> items)
        {
            AddCommand = new RelayCommand(AddItem, op => _userRight == AccessTypeEnum.Full);

            SaveCommand = new RelayCommand(Save, op => HasChanged && _userRight == AccessTypeEnum.Full);

            // Runs the application view model's OpenCommand with "SimplIR"; this command has no
            // access check.
            EdiCommand = new RelayCommand(op => AppContext.AppViewModel.OpenCommand.Execute("SimplIR"));

            DeleteCommand = new RelayCommand(DeleteItem, op => _userRight == AccessTypeEnum.Full);
            RefreshCommand = new RelayCommand(op => LoadVariablesAsync());
            LoadDataAsync();

            return base.Initialize(items);
        }

        private void DeleteItem(object obj)
        {
        }

        /// <summary>
        /// Fetched results replace the existing collections, so each call attaches fresh handlers
        /// to new objects. EndLoading sits after the catch, so it runs whether the loads succeed or
        /// fail.
        /// </summary>
        private async void LoadDataAsync()
        {
            try
            {
                StartLoading();

                // Periods are fetched only while the list is empty. A reload after Save therefore
                // keeps the existing list and selection and does not trigger LoadVariablesAsync
                // again.
                if (CompanyExercicePeriodList == null || CompanyExercicePeriodList.Count == 0)
                {
                    var plist = await AppContext.Current.GetCompanyExercicePeriodsAsync();
                    CompanyExercicePeriodList = plist?.ConvertAll(a => new CompanyExercicePeriodViewModel(a));
                    // The blank entry with Guid.Empty lets the user pick no period;
                    // LoadVariablesAsync turns that Id into a null period filter.
                    CompanyExercicePeriodList.Insert(0, new CompanyExercicePeriodViewModel { Id = Guid.Empty, Title = string.Empty});

                    // Assigning a match runs LoadVariablesAsync through the setter. If no entry
                    // has the current period's Id, FirstOrDefault gives null, the setter ignores
                    // it, and no income-tax state is loaded.
                    SelectedExercicePeriod = CompanyExercicePeriodList.FirstOrDefault(a => a.Id == AppContext.Current.Period.Id);
                }

                _userRight = AppContext.Current.GetUserRight();

                var eosList = await AppContext.Current.GetExerciceStockOptionsAsync();
                ExerciceStockOptionList = new ObservableCollection<ExerciceStockOptionViewModel>(eosList.ConvertAll(a => new ExerciceStockOptionViewModel(a)));

                // Each loaded row's PropertyChanged ORs the row's own HasChanged into the view
                // model's flag. The flag can only go from false to true here; Save resets it.
                ExerciceStockOptionList.ToList().ForEach(a => a.PropertyChanged += (s, e) =>
                {
                    HasChanged |= a.HasChanged;
                });

                var esList = await AppContext.Current.GetExerciceSavingsAsync();
                ExerciceSavingList = new ObservableCollection<ExerciceSavingViewModel>(esList.ConvertAll(a => new ExerciceSavingViewModel(a)));

                ExerciceSavingList.ToList().ForEach(a => a.PropertyChanged += (s, e) =>
                {
                    HasChanged |= a.HasChanged;
                });

                // Any add or remove on these collections marks the view model changed. AddItem on
                // a loaded list therefore enables Save at once, before any field of the new row is
                // edited.
                ExerciceStockOptionList.CollectionChanged += (s, e) => HasChanged = true;
                ExerciceSavingList.CollectionChanged += (s, e) => HasChanged = true;

                MonthsList = AppHelper.GetMonthsList();

                PaymentMethodList = await AppContext.Current.GetPaymentMethodsAsync();

                var rList = await AppContext.Current.GetExerciceReceiptsAsync();
                ReceiptList = new ObservableCollection<ExerciceReceiptViewModel>(rList?.ConvertAll(a => new ExerciceReceiptViewModel(a)));

                GenerateSummary();
            }
            catch (Exception ex)
            {
                // Errors are shown to the user and logged, and loading stops at the failing step,
                // so later collections keep their previous contents.
                Utility.AlerteError(ex.Message, false);
                Logger.TraceLog(LProjectEnum.PAIE_WPF, ex);
            }

            EndLoading();
        }

        /// <summary>
        /// The rows come from one service call and are split by ContratTypeId. A row whose contract
        /// type is none of those tested appears in no list and in no total.
        /// </summary>
        private async Task LoadVariablesAsync()
        {
            try
            {
                StartLoading();

                // The month stays null, so every month of the selected period is fetched.
                int? month = null;
                Guid? periodId = SelectedExercicePeriod?.Id == Guid.Empty ? (Guid?) null : SelectedExercicePeriod?.Id;

                List<IncomeTaxState> empList = await AppContext.Current.GetIncomeTaxStateAsync(null, month, null, periodId, false);
                EmployeePermanentsList = empList.Where(a => a.ContratTypeId == EmployeeContratTypeEnum.PERMANENT).ToList();
                // The occasional list holds two contract types, ContratStageFin and
                // OCCASIONAL.
                EmployeeOccasionnelsList = empList.Where(a => a.ContratTypeId == EmployeeContratTypeEnum.ContratStageFin
                || a.ContratTypeId == EmployeeContratTypeEnum.OCCASIONAL).ToList();
                EmployeeTrainnersList = empList.Where(a => traineContracts.Contains(a.ContratTypeId)).ToList();
                EmployeeExemptsList = empList.Where(a => a.ContratTypeId == EmployeeContratTypeEnum.EXEMPT).ToList();
                EmployeePhdList = empList.Where(a => a.ContratTypeId == EmployeeContratTypeEnum.PhdStudent).ToList();

                // Permanent totals add CnssNumberOfDays, while trainee and exempt totals add
                // NumberOfDays. For example, two permanents with IncomeTax 1200.5 and 800 give
                // PIncomeTaxTotal 2000.5; empty lists give 0.
                PNumberOfDaysTotal = EmployeePermanentsList.Sum(a => a.CnssNumberOfDays);
                PNetSalaryTotal = EmployeePermanentsList.Sum(a => a.NetSalary);
                PBonusTotal = EmployeePermanentsList.Sum(a => a.Bonus);
                PTaxableGrossSalaryTotal = EmployeePermanentsList.Sum(a => a.TaxableGrossSalary);
                PIndemnityTotal = EmployeePermanentsList.Sum(a => a.Indemnity);
                PGrossSalaryTotal = EmployeePermanentsList.Sum(a => a.GrossSalary);
                PProfessionalAbatementFeeTotal = EmployeePermanentsList.Sum(a => a.ProfessionalAbatementFee);
                PSocialOrganizationTotal = EmployeePermanentsList.Sum(a => a.SocialOrganization);
                PHomeLoanTotal = EmployeePermanentsList.Sum(a => a.HomeLoan);
                PTaxableNetSalaryTotal = EmployeePermanentsList.Sum(a => a.TaxableNetSalary);
                PDeductionsTotal = EmployeePermanentsList.Sum(a => a.DeductionsNumber);
                PIncomeTaxTotal = EmployeePermanentsList.Sum(a => a.IncomeTax);

                OGrossSalaryTotal = EmployeeOccasionnelsList.Sum(a => a.GrossSalary);
                OIncomeTaxTotal = EmployeeOccasionnelsList.Sum(a => a.IncomeTax);

                TNumberOfDaysTotal = EmployeeTrainnersList.Sum(a => a.NumberOfDays);
                TGrossSalaryTotal = EmployeeTrainnersList.Sum(a => a.GrossSalary);
                TIndemnityTotal = EmployeeTrainnersList.Sum(a => a.Indemnity);
                TSocialOrganizationTotal = EmployeeTrainnersList.Sum(a => a.SocialOrganization);
                TTaxableNetSalaryTotal = EmployeeTrainnersList.Sum(a => a.TaxableNetSalary);

                ENumberOfDaysTotal = EmployeeExemptsList.Sum(a => a.NumberOfDays);
                EGrossSalaryTotal = EmployeeExemptsList.Sum(a => a.GrossSalary);
                EIndemnityTotal = EmployeeExemptsList.Sum(a => a.Indemnity);
                ESocialOrganizationTotal = EmployeeExemptsList.Sum(a => a.SocialOrganization);

                DGrossSalaryTotal = EmployeePhdList.Sum(a => a.GrossSalary);

                // Passing an empty property name publishes all totals and lists in a single
                // notification.
                RaisePropertyChanged(string.Empty);
            }
            catch (Exception ex)
            {
                // Unlike LoadDataAsync, a failure here is only logged, and the lists assigned
                // before the error stay in place.
                Logger.TraceLog(LProjectEnum.PAIE_WPF, ex);
            }
            EndLoading();
        }

        /// <summary>
        /// Only rows flagged HasChanged are sent. Each one, new or loaded, is first stamped with
        /// the current Exercice Id, so saved rows always belong to the active exercice.
        /// </summary>
        public override async void Save(object obj = null)
        {
            try
            {
                var exerciceSavingList = ExerciceSavingList.Where(a => a.HasChanged).ToList();
                exerciceSavingList?.ForEach(s => s.ExerciceId = AppContext.Current.Exercice.Id);

                var exerciceStockOptionsList = ExerciceStockOptionList.Where(a => a.HasChanged).ToList();
                exerciceStockOptionsList?.ForEach(s => s.ExerciceId = AppContext.Current.Exercice.Id);

                // Savings are sent before stock options. If the savings call throws, stock options
                // are not sent, HasChanged stays true, and the error alert is shown.
                if (exerciceSavingList != null && exerciceSavingList.Count > 0)
                    await AppContext.Current.SaveExerciceSavingListAsync(exerciceSavingList.Select(a => a.ExerciceSaving).ToList());

                if (exerciceStockOptionsList != null && exerciceStockOptionsList.Count > 0)
                    await AppContext.Current.SaveExerciceStockOptionListAsync(exerciceStockOptionsList.Select(a => a.ExerciceStockOption).ToList());

                // The flag is cleared only after both saves succeed. The reload then replaces the
                // rows with fresh ones from the service.
                HasChanged = false;

                Utility.AlerteSuccess("💾 Vos informations ont été enregistrées avec succès.", false);

                // The reload is not awaited; Save returns while the data is still being fetched.
                LoadDataAsync();
            }
            catch (Exception ex)
            {
                Utility.AlerteError("⚠️ L'opération n'a pas réussi, contacter l'administrateur svp !!!", false);
                Logger.TraceLog(LProjectEnum.PAIE_WPF, ex);
            }
        }

        /// <summary>
        /// The command parameter picks the kind of row: "Options" adds a stock option and "Savings"
        /// adds a saving. A null or any other value adds nothing.
        /// </summary>
        private void AddItem(object name)
        {
            if (name == null) return;

            switch (name.ToString())
            {
                case "Options":
                    var exerciceStockoption = new ExerciceStockOptionViewModel();
                    // The new row gets the same HasChanged forwarding as loaded rows, so later
                    // edits to it also enable Save.
                    exerciceStockoption.PropertyChanged += (s, e) =>
                    {
                        HasChanged |= exerciceStockoption.HasChanged;
                    };
                    ExerciceStockOptionList.Add(exerciceStockoption);
                    break;
                case "Savings":
                    var exerciceSaving = new ExerciceSavingViewModel();
                    exerciceSaving.PropertyChanged += (s, e) =>
                    {
                        HasChanged |= exerciceSaving.HasChanged;
                    };
                    ExerciceSavingList.Add(exerciceSaving);
                    break;
            }
        }
    }
}
