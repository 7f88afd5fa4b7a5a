/*
 * Lists employee work stops, filtered by the employee picked in the base class's popup search
 * (ItemId) and by a situation, with add, edit, delete, refresh and search commands. Initialize
 * builds the commands and starts LoadDataAsync, which reads the user right and the situation list,
 * then loads the first list. The add and edit flows open the same dialog; edit first places the
 * selected stop in AppContext.Items, and the list is reloaded once the dialog closes.
 * SearchItemsAsync fills the base class's employee suggestions from the current search text and
 * drops answers that arrive after the text has changed.
 */
using MiteNia.Common.Log;
using MiteNia.Common.Util;
using MiteNia.Common.WPF;
using MiteNia.Paie.Service.Data;
using MiteNia.Paie.Service.Data.Enum;
using MiteNia.WPF.Paie.Helper;
using MiteNia.WPF.Paie.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace MiteNia.WPF.Paie.ViewModel
{
    public class StopWorkingListViewModel : PopUpViewModelBase<EmployeeViewModel>
    {
        #region Fields
        ObservableCollection<EmployeeWorkStopingViewModel> _employeeWorkStopingList;
        /// <summary>
        /// Starts null, so the first load applies no situation filter.
        /// </summary>
        int? situationId = null;
        private AccessTypeEnum _userRight;
        #endregion

        #region Properties
        public RelayCommand AddCommand { get; set; }
        public RelayCommand EditCommand { get; set; }
        public RelayCommand DeleteCommand { get; set; }
        public RelayCommand RefreshCommand { get; set; }
        public RelayCommand SearchCommand { get; set; }

        /// <summary>
        /// Private auto-property used as the backing store for SituationList.
        /// </summary>
        List<DSelectItem> _situationList { get; set; }
        public EmployeeWorkStopingViewModel SelectedStopWroking { get; set; }

        /// <summary>
        /// Changing the situation does not reload the list; the new filter only applies at the next
        /// Search or Refresh.
        /// </summary>
        public int? SituationId
        {
            get => situationId;
            set
            {
                situationId = value;
                RaisePropertyChanged(nameof(EmployeeWorkStopingList));
                RaisePropertyChanged(nameof(SituationId));
            }
        }

        public List<DSelectItem> SituationList
        {
            get => _situationList;
            set
            {
                _situationList = value;
                RaisePropertyChanged(nameof(SituationList));
            }
        }


        public ObservableCollection<EmployeeWorkStopingViewModel> EmployeeWorkStopingList
        {
            get => _employeeWorkStopingList;
            set
            {
                _employeeWorkStopingList = value;
                RaisePropertyChanged(nameof(EmployeeWorkStopingList));
            }
        }

        /// <summary>
        /// Sent to the service as the employee filter; null requests every employee's stops.
        /// </summary>
        public override Guid? ItemId { get; set; }
        #endregion

        public override object Initialize(Dictionary<string, object> items)
        {
            // Add and Delete need full access; Edit only needs a selected row.
            AddCommand = new RelayCommand(Add, (op) => _userRight == AccessTypeEnum.Full);
            EditCommand = new RelayCommand(Edit, (op) => SelectedStopWroking != null);
            DeleteCommand = new RelayCommand(Delete, (op) => SelectedStopWroking != null && _userRight == AccessTypeEnum.Full);
            RefreshCommand = new RelayCommand((o) => RefreshStopWorkingsAsync());
            SearchCommand = new RelayCommand(Search);
            LoadDataAsync();
            return base.Initialize(items);
        }

        /// <summary>
        /// With the parameter "Reset", clears the employee selection, ItemId and SituationId before
        /// reloading; any other parameter reloads with the current filters.
        /// </summary>
        private void Search(object name)
        {
            if (name as string == "Reset")
            {
                SelectedItem = null;
                ItemId = null;
                SituationId = null;
            }
            RefreshStopWorkingsAsync();
        }


        private async void Delete(object obj)
        {
            // Deletes only after confirmation, then removes the row from the bound collection.
            if (Utility.AlerteQuestion("Êtes-vous sûr de vouloir supprimer cet arrêt ?"))
            {
                await AppContext.Current.DeleteEmployeeWorkStopingAsync(SelectedStopWroking.Id);
                _employeeWorkStopingList.Remove(SelectedStopWroking);
                RaisePropertyChanged(nameof(EmployeeWorkStopingList));

            }
        }

        private void Edit(object obj)
        {
            // Shares the selected stop through AppContext.Items under "SelectedStopWroking" before
            // opening the dialog.
            Utility.Set(AppContext.Items, "SelectedStopWroking", SelectedStopWroking.EmployeeWorkStoping);
            OpenModal();
        }

        private void Add(object obj)
        {
            OpenModal();
        }

        /// <summary>
        /// ShowDialog blocks, so the reload starts only after the dialog closes, between ShowModal
        /// and HideModal.
        /// </summary>
        private void OpenModal()
        {
            ShowModal();
            StopWorkingDialog dialog = new StopWorkingDialog();
            dialog.ShowDialog();
            RefreshStopWorkingsAsync();
            HideModal();
        }

        private async void LoadDataAsync()
        {
            try
            {
                StartLoading();
                _userRight = AppContext.Current.GetUserRight();
                // Keeps a situation list that is already set and builds it only once.
                SituationList = SituationList ?? AppHelper.GetStopWorkingSituation();

                await RefreshStopWorkingsAsync();
            }
            catch (Exception ex)
            {
                Logger.TraceLog(Constant.Project, ex);
            }
            // Outside the try, so loading ends on success and after a logged error alike.
            EndLoading();
        }

        private async Task RefreshStopWorkingsAsync()
        {
            var data = await AppContext.Current.GetEmployeeWorkStopingsAsync(ItemId, situationId: SituationId);
            EmployeeWorkStopingList = new ObservableCollection<EmployeeWorkStopingViewModel>(data.ConvertAll(a => new EmployeeWorkStopingViewModel(a)));

        }

        /// <summary>
        /// Selecting another employee does not reload by itself; the list changes on Search or
        /// Refresh.
        /// </summary>
        public override void ItemChanged()
        {
        }

        protected async override void SearchItemsAsync()
        {
            try
            {
                // Captures the text before the call; if the user types "Ra" and then "Rak" while
                // the first query runs, the answer for "Ra" is discarded below.
                var searchText = _searchItem;
                // A null result is turned into an empty list.
                var result = await AppContext.Current.GetEmployeesAsync(searchText) ?? new List<Employee>();
                if (searchText != _searchItem)
                    return;
                ItemsList = new ObservableCollection<EmployeeViewModel>(result.ConvertAll(a => new EmployeeViewModel(a)));
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_WPF, ex);
            }
        }
    }
}
