/*
 * Drives a popup that prints the social organisations statement for a date range, an optional
 * organisation and an employee chosen through the search list. Initialize creates the print
 * command and starts loading the organisation list in the background. SearchItemsAsync fills the
 * employee list from the search text. Print fetches rows for From, To, OrganizmeId and ItemId,
 * stores a ReportViewerViewModel in AppContext.Items under "ReportViewerViewModel", closes the
 * popup and then asks the main view model to show the report viewer.
 */
using MiteNia.Common.WPF;
using MiteNia.Paie.Service.Data;
using MiteNia.WPF.Paie.Helper;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace MiteNia.WPF.Paie.ViewModel
{
    internal class OrganizationsStateViewModel : PopUpViewModelBase<EmployeeViewModel>
    {
        private List<SettingSocialOrganization> _organisations;

        public RelayCommand PrintCommand { get; set; }

        #region Properties

        public List<SettingSocialOrganization> Organisations
        {
            get { return _organisations; }
            set
            {
                _organisations = value;
                RaisePropertyChanged("Organisations", !HasChanged);
            }
        }

        public DateTime From { get; set; }

        public DateTime To { get; set; }

        public Guid? OrganizmeId { get; set; }

        public override Guid? ItemId { get; set; }

        #endregion Properties

        #region Constructor

        /// <summary>
        /// Defaults the range to the current exercise's start and end; .Value throws if either date
        /// is null.
        /// </summary>
        public OrganizationsStateViewModel()
        {
            From = AppContext.Current.Exercice.StartDate.Value;
            To = AppContext.Current.Exercice.EndDate.Value;
        }

        #endregion Constructor

        #region Initializer

        public override object Initialize(Dictionary<string, object> items = null)
        {
            PrintCommand = new RelayCommand(Print);

            // LoadDataAsync is async void and not awaited, so Initialize returns before
            // Organisations is filled; the list reaches the view later through the Organisations
            // change notification.
            LoadDataAsync();

            return base.Initialize(items);
        }

        private async void Print(object obj)
        {
            try
            {
                // Any error while fetching or building the report is logged and swallowed, so the
                // popup stays open and no viewer is requested.
                var items = await AppContext.Current.GetOrganisationsStatesAsync(From, To, OrganizmeId, ItemId);

                // The report model is stored before the popup closes and the viewer is opened, so
                // it is already in place for both later steps.
                Common.Util.Utility.Set(AppContext.Items, "ReportViewerViewModel", new ReportViewerViewModel
                {
                    Title = "Aperçu - État org. sociaux",
                    TypeId = Guid.NewGuid(),
                    EmbeddedResourceName = "States.st_organization_state_01.rdlc",
                    ReportDataTableList = new List<System.Data.DataTable>
                    {
                        Helper.ReportHelper.GetOrganizationStateData(items, From, To)
                    }
                });

                CloseAction?.Invoke();

                AppContext.AppViewModel?.OpenCommand?.Execute("ShowReportViewer");
            }
            catch (Exception ex)
            {
                Common.Log.Logger.TraceLog(Common.Log.LProjectEnum.PAIE_WPF, ex);
            }
        }

        #endregion Initializer

        #region Method

        private async void LoadDataAsync()
        {
            try
            {
                var app = AppContext.Current;

                Organisations = await app.GetSettingSocialOrganizationsAsync();
            }
            catch (Exception ex)
            {
                Common.Log.Logger.TraceLog(Common.Log.LProjectEnum.PAIE_WPF, ex);
            }
        }

        /// <summary>
        /// Left empty: selecting an employee triggers no extra work here.
        /// </summary>
        public override void ItemChanged()
        {
        }

        protected async override void SearchItemsAsync()
        {
            try
            {
                // Snapshot of the search text taken before the await; if _searchItem changed
                // meanwhile, the older result is dropped so it cannot overwrite the results of a
                // newer search.
                var searchText = _searchItem;
                // A null result becomes an empty list, so ItemsList ends up empty instead of
                // throwing.
                var result = await AppContext.Current.GetEmployeesAsync(searchText) ?? new List<Employee>();
                if (searchText != _searchItem)
                    return;

                ItemsList = new ObservableCollection<EmployeeViewModel>(result.ConvertAll(a => new EmployeeViewModel(a)));
            }
            catch (Exception ex)
            {
                Common.Log.Logger.TraceLog(Common.Log.LProjectEnum.PAIE_WPF, ex);
            }
        }

        #endregion Method
    }
}
