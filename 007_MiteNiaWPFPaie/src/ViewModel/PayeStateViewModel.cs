/*
 * Backs the payroll statement screen: contract type, department and exercise period filters drive
 * the loading of employee bulletin rows, whose totals feed summary properties and a printable
 * report. Initialize creates the commands and starts LoadAsync, which fills the three filter
 * lists, each headed by an entry meaning all, picks defaults and only then sets _loaded and loads
 * the rows. Every filter setter calls LoadStates, but LoadStates does nothing until _loaded is
 * true. That keeps the default selections made during loading from each starting a fetch.
 * LoadStates replaces States and then recomputes the totals through LoadSummary.
 */
using MiteNia.Common.WPF;
using MiteNia.Paie.Service.Data;
using MiteNia.Paie.Service.Data.Enum;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace MiteNia.WPF.Paie.ViewModel
{
    internal class PayeStateViewModel : MiteNia.Common.WPF.ViewModelBase
    {
        private CompanyExercicePeriodViewModel _selectedExercicePeriod;

        private List<CompanyExercicePeriodViewModel> _companyExercicePeriodList;

        /// <summary>
        /// Gates both LoadStates and RefreshCommand's can-execute; it becomes true only after every
        /// filter has its default.
        /// </summary>
        private bool _loaded = false;

        public RelayCommand RefreshCommand { get; set; }

        public RelayCommand PrintCommand { get; set; }

        public ObservableCollection<DSelectItem> TypeContratsList { get; set; }

        public ObservableCollection<DSelectItem> PeriodList { get; set; }

        /// <summary>
        /// Private auto properties serving as backing stores for the notifying public properties
        /// below.
        /// </summary>
        private DSelectItem _selectedContract { get; set; }

        private ObservableCollection<Departement> _departementList { get; set; }

        private ObservableCollection<EmployeeBulletinViewModel> _states { get; set; }

        private Departement _selectedDepartement { get; set; }

        /// <summary>
        /// The totals raise no notification themselves; LoadSummary assigns them all and then
        /// announces them together.
        /// </summary>
        public double TotalSalary { get; set; }

        public double TotalNumberOfDays { get; set; }

        public double TotalNumberOfHours { get; set; }

        public double TotalAddhoursNumber { get; set; }

        public double TotalAddhoursAmount { get; set; }

        public double TotalIndemnityBonus { get; set; }

        public double TotalSeniorityAmount { get; set; }

        public double TotalGrossSalary { get; set; }

        public double TotalSocialeOrganization { get; set; }

        public double TotalIncomeTax { get; set; }

        public double TotalAdvance { get; set; }

        public double TotalNetSalary { get; set; }

        private void LoadSummary()
        {
            // Each total sums one field over every row in States, e.g. two rows with NetSalary 100
            // and 250 give TotalNetSalary 350.
            this.TotalSalary = States.Sum(a => a.Employee.BaseSalary);
            this.TotalNumberOfDays = States.Sum(a => a.NumberOfDays);
            this.TotalNumberOfHours = States.Sum(a => a.NormaleHoursNumber);
            this.TotalAddhoursNumber = States.Sum(a => a.AdditionalHoursNumber);
            this.TotalAddhoursAmount = States.Sum(a => a.AdditionalHoursAmount);
            this.TotalIndemnityBonus = States.Sum(a => a.IndemnityBonus);
            this.TotalSeniorityAmount = States.Sum(a => a.SeniorityAmount);
            this.TotalGrossSalary = States.Sum(a => a.GrossSalary);
            this.TotalSocialeOrganization = States.Sum(a => a.SocialOrganization);
            this.TotalIncomeTax = States.Sum(a => a.IncomeTax);
            this.TotalAdvance = States.Sum(a => a.Advance);
            this.TotalNetSalary = States.Sum(a => a.NetSalary);

            // An empty property name tells WPF bindings that all properties changed, so every
            // total refreshes with a single notification.
            this.RaisePropertyChanged(string.Empty, true);
        }

        public ObservableCollection<Departement> DepartementList { get => _departementList; set { _departementList = value; RaisePropertyChanged("DepartementList", true); } }

        public ObservableCollection<EmployeeBulletinViewModel> States { get => _states; set { _states = value; RaisePropertyChanged("States", true); } }

        public DSelectItem SelectedContract { get => _selectedContract; set { _selectedContract = value; RaisePropertyChanged("SelectedContract", true); LoadStates(); } }

        public Departement SelectedDepartement { get => _selectedDepartement; set { _selectedDepartement = value; RaisePropertyChanged("SelectedDepartement", true); LoadStates(); } }

        public List<CompanyExercicePeriodViewModel> CompanyExercicePeriodList { get => _companyExercicePeriodList; set { _companyExercicePeriodList = value; RaisePropertyChanged("CompanyExercicePeriodList", true); } }

        public CompanyExercicePeriodViewModel SelectedExercicePeriod
        {
            get => _selectedExercicePeriod;
            set
            {
                // A null value is ignored, so a binding that clears the selection keeps the
                // previous period and does not reload.
                if (value != null)
                {
                    _selectedExercicePeriod = value;
                    RaisePropertyChanged("SelectedExercicePeriod", true);
                    LoadStates();
                }
            }
        }

        public override object Initialize(Dictionary<string, object> items)
        {
            // Refresh stays disabled until LoadAsync has finished setting up the filters.
            RefreshCommand = new RelayCommand(op => LoadStates(), op => _loaded);
            PrintCommand = new RelayCommand(Print, op => true);
            LoadAsync();

            return base.Initialize(items);
        }

        private void Print(object obj)
        {
            try
            {
                // When States is null, the report still receives a one-item table list whose only
                // entry is null.
                Common.Util.Utility.Set(AppContext.Items, "ReportViewerViewModel", new ReportViewerViewModel
                {
                    Title = "Aperçu - état de paie",
                    TypeId = new Guid("ab988b03-bf7b-4b74-ae2f-06827a70763e"),
                    EmbeddedResourceName = "States.st_paye_model_01.rdlc",
                    ReportDataTableList = new List<System.Data.DataTable>
                    {
                        States != null ? Helper.ReportHelper.GetPayeStateData(States.ToList(), SelectedDepartement?.Name, SelectedContract?.Text,SelectedExercicePeriod) : null
                    }
                });

                AppContext.AppViewModel?.OpenCommand?.Execute("ShowReportViewer");
            }
            catch (Exception ex)
            {
                Common.Log.Logger.TraceLog(Common.Log.LProjectEnum.PAIE_WPF, ex);
            }
        }

        private async void LoadAsync()
        {
            try
            {
                StartLoading();

                TypeContratsList = new ObservableCollection<DSelectItem>(Helper.AppHelper.GetListTypeContrats());

                // The "Tout" contract entry carries Value 0, the same value LoadStates sends when
                // no contract is selected.
                var allContract = new DSelectItem { Value = 0, Text = "Tout" };

                TypeContratsList.Insert(0, allContract);

                SelectedContract = allContract;

                DepartementList = new ObservableCollection<Departement>(await AppContext.Current.GetDepartementsAsync());

                // new Guid() equals Guid.Empty, the same value LoadStates falls back to without a
                // department, so both mean the same filter.
                var allDepartement = new Departement { Id = new Guid(), Name = "Tout" };

                DepartementList.Insert(0, allDepartement);

                SelectedDepartement = allDepartement;

                var plist = await AppContext.Current.GetCompanyExercicePeriodsAsync();

                // The leading period entry likewise carries Guid.Empty and no other data.
                var allPeriod = new CompanyExercicePeriodViewModel { Id = new Guid() };

                CompanyExercicePeriodList = plist?.ConvertAll(a => new CompanyExercicePeriodViewModel(a));

                CompanyExercicePeriodList.Insert(0, allPeriod);

                // Preselects the application's current period; if it is not in the list,
                // FirstOrDefault yields null, the setter ignores it and LoadStates later sends
                // Guid.Empty.
                SelectedExercicePeriod = CompanyExercicePeriodList.FirstOrDefault(a => a.Id == AppContext.Current.Period.Id);

                // Set only after all defaults, so the setters above returned without loading; the
                // next call performs the single first load.
                _loaded = true;

                LoadStates();

                // Reached after a successful load; the catch below also ends loading for
                // MiteNiaNonLoadException.
                EndLoading();
            }
            catch (Common.Exception.MiteNiaNonLoadException ex)
            {
                Common.Log.Logger.TraceLog(Common.Log.LProjectEnum.PAIE_WPF, ex);
                EndLoading();
            }
        }

        private async void LoadStates()
        {
            try
            {
                if (_loaded)
                {
                    // With the "Tout" selections, the request goes out as contractId 0,
                    // departementId Guid.Empty and periodId Guid.Empty.
                    int? contractId = SelectedContract != null ? SelectedContract.Value : 0;

                    Guid? departementId = SelectedDepartement?.Id ?? Guid.Empty;

                    Guid? periodId = SelectedExercicePeriod?.Id ?? Guid.Empty;

                    var list = await AppContext.Current.GetAnnualEmployeeBulletinAsync(contractId: contractId, departementId: departementId, periodId: periodId);

                    // The collection is replaced rather than edited, so the States setter notifies
                    // bindings of the new rows before LoadSummary recomputes the totals.
                    States = new ObservableCollection<EmployeeBulletinViewModel>(list?.ConvertAll(a => new EmployeeBulletinViewModel(a)));

                    LoadSummary();
                }
            }
            catch (Common.Exception.MiteNiaNonLoadException ex)
            {
                Common.Log.Logger.TraceLog(Common.Log.LProjectEnum.PAIE_WPF, ex);
            }
        }
    }
}
