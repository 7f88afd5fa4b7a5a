/*
 * Shows employee holiday balances per exercise, with an employee search filter and a printable
 * report. Initialize wires the commands and starts an async load that fetches the holiday types
 * and then the holiday rows, which are summed into the Total row. Typing in SearchItem queries
 * employees into a popup. Picking one through SelectedItem stores its id in _employeeId and
 * reloads the rows for that employee, while a blank search clears the selection and reloads with a
 * null id. Selecting a holiday row fetches that employee's bulletin holiday details into the row.
 * The constructor must create Total before any load, because loading writes into it.
 */
using MiteNia.Common.Log;
using MiteNia.Common.WPF;
using MiteNia.Paie.Service.Data;
using MiteNia.WPF.Paie.Helper;
using MiteNia.WPF.Paie.Reporting.Data;
using System;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace MiteNia.WPF.Paie.ViewModel
{
    class HolidaysStateViewModel : ViewModelBase
    {
        #region Member Variables

        List<Employee> _employeesList;
        List<EmployeeExerciceHolidayViewModel> _holidaysList;
        EmployeeExerciceHolidayViewModel _selectedHoliday;
        List<DSelectItem> _holidayTypesList = null;
        private Guid? _employeeId;
        #endregion

        #region Public Properties

        public RelayCommand RefreshCommand { set; get; }
        public RelayCommand PrintCommand { set; get; }
        /// <summary>
        /// Backing store for Total; it is created once in the constructor and then changed in place
        /// by LoadtHolidays rather than replaced.
        /// </summary>
        EmployeeExerciceHolidayViewModel _total { get; set; }

        EmployeeViewModel _selectedItem;

        public EmployeeViewModel SelectedItem
        {
            set
            {
                _selectedItem = value;

                // The search text is written to the field directly instead of through SearchItem,
                // so picking an employee neither reopens the popup nor starts another employee
                // search.
                _searchItem = _selectedItem?.FullName ?? string.Empty;
                _employeeId = _selectedItem?.Id;
                IsThirdPopUpOpen = false;

                RaisePropertyChanged("SearchItem");


                // The returned task is not awaited, so the setter returns before the rows for the
                // new _employeeId arrive.
                LoadtHolidays();
            }
            get { return _selectedItem; }
        }

        bool _isThirdPopUpOpen;
        protected string _searchItem;
        List<EmployeeViewModel> _employeeList;

        public string SearchItem
        {
            get { return _searchItem; }
            set
            {
                _searchItem = value;
                // Any edit, including clearing the text, opens the popup first; for blank text,
                // SelectedItem = null closes it again.
                IsThirdPopUpOpen = true;
                RaisePropertyChanged("SearchItem");
                if (string.IsNullOrWhiteSpace(_searchItem))
                    SelectedItem = null;
                else
                    SearchItemsAsync();
            }
        }

        public List<EmployeeViewModel> EmployeeList
        {
            get { return _employeeList; }
            set
            {
                _employeeList = value;
                RaisePropertyChanged("EmployeeList");
            }
        }

        public bool IsThirdPopUpOpen
        {
            get { return _isThirdPopUpOpen; }
            set { _isThirdPopUpOpen = value; RaisePropertyChanged("IsThirdPopUpOpen"); }
        }

        public List<Employee> EmployeesList
        {
            get { return _employeesList; }
            set { _employeesList = value; RaisePropertyChanged("EmployeesList"); }
        }
        public List<EmployeeExerciceHolidayViewModel> HolidaysList
        {
            get { return _holidaysList; }
            set { _holidaysList = value; RaisePropertyChanged("HolidaysList"); }
        }

        public EmployeeExerciceHolidayViewModel SelectedHoliday
        {
            get { return _selectedHoliday; }
            // Refreash_State runs before the notification and returns at its first await, so the
            // row details arrive after the new selection is already shown.
            set { _selectedHoliday = value; Refreash_State(); RaisePropertyChanged("SelectedHoliday"); }
        }

        public EmployeeExerciceHolidayViewModel Total
        {
            get { return _total; }
            set { _total = value; Refreash_State(); RaisePropertyChanged("Total"); }
        }

        public List<DSelectItem> HolidayTypesList
        {
            // An empty list is created on first read so bindings never get null.
            get { return _holidayTypesList ?? (_holidayTypesList = new List<DSelectItem>()); }
            set { _holidayTypesList = value; RaisePropertyChanged("HolidayTypesList"); }
        }
        #endregion
        public override object Initialize(Dictionary<string, object> items)
        {
            #region Setup Commands

            RefreshCommand = new RelayCommand((op) => LoadtHolidays());
            // Printing is enabled only while at least one holiday row is loaded.
            PrintCommand = new RelayCommand(Print, (op) => HolidaysList != null && HolidaysList.Any());

            #endregion

            // This call is not awaited, so Initialize returns at once; LoadDataAsync logs its own
            // failures.
            LoadDataAsync();

            return base.Initialize(items);
        }

        void Print(object obj)
        {
            try
            {
                // The report model goes into the shared items before the open command runs, and
                // its data table is built from a copy of the current rows.
                AppContext.Items["ReportViewerViewModel"] =
                    new ReportViewerViewModel
                    {
                        Title = "Aperçu - état des congés",
                        TypeId = Guid.Parse("8e056a7c-e81f-4351-9f3c-c78da9729fd0"),
                        EmbeddedResourceName = "States.st_holiday_Model_01.rdlc",
                        ReportDataTableList = new List<System.Data.DataTable>
                        {
                            HolidaysList == null ? null : ReportHelper.GetHolidaysStateData(HolidaysList.ToList())
                        }
                    };

                AppContext.AppViewModel?.OpenCommand?.Execute("ShowReportViewer");
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_WPF, ex);
            }
        }

        async void LoadDataAsync()
        {

            try
            {
                HolidayTypesList = AppHelper.GetHolidayTypes();
                // Holiday types are set before the first row load starts.
                await LoadtHolidays();
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_WPF, ex);
            }
        }

        private async Task LoadtHolidays()
        {
            // _employeeId stays null until an employee is picked, so the first load passes null.
            var eList = await AppContext.Current.GetEmployeeExerciceHolidaysAsync(_employeeId);
            HolidaysList = eList.ConvertAll(a => new EmployeeExerciceHolidayViewModel(a));

            // Each total is a sum over the raw service rows; for example, rows with Acquired 2.5
            // and 30 give Total.Acquired 32.5.
            Total.Acquired = eList.Sum(a => a.Acquired);
            Total.Taken = eList.Sum(a => a.Taken);
            Total.LastYearHave = eList.Sum(a => a.LastYearHave);
            // Reassigning the same object runs the Total setter, so the "Total" notification fires
            // for the in-place edits above; it also calls Refreash_State.
            Total = Total;
        }

        public async void Refreash_State()

        {
            try
            {
                if (SelectedHoliday != null)
                {
                    // The selection is captured before the await, so the details land on the row
                    // that was selected when the request started, even if the selection changes
                    // meanwhile.
                    var employeeHoliday = SelectedHoliday;
                    var eList = await AppContext.Current.GetEmployeeBulletinHolidaysAsync(SelectedHoliday.EmployeeId);
                    employeeHoliday.Details = eList.ConvertAll(a => new EmployeeBulletinHolidayViewModel(a));
                }
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_WPF, ex);
            }


        }

        protected async void SearchItemsAsync()
        {
            try
            {
                // The query text is kept as a snapshot so a stale reply can be dropped; for
                // example, results for "Al" that arrive after the text became "Ali" are ignored.
                var searchText = _searchItem;
                // A null service result becomes an empty list, which empties the popup.
                var result = await AppContext.Current.GetEmployeesAsync(searchText) ?? new List<Employee>();
                if (searchText != _searchItem)
                    return;
                EmployeeList = result.ConvertAll(a => new EmployeeViewModel(a));
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_WPF, ex);
            }
        }

        #region constructor
        public HolidaysStateViewModel()
        {
            // Total must exist before Initialize can start a load. Setting it also calls
            // Refreash_State, which does nothing while no holiday is selected.
            Total = new EmployeeExerciceHolidayViewModel();
        }
        #endregion
    }
}
