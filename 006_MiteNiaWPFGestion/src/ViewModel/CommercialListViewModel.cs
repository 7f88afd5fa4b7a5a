/*
 * Backs the list screen of commercials. Initialize builds the four commands and starts the first
 * load, and the feature rights fetched by that load decide whether adding, editing and removing
 * are enabled. Each load fetches every commercial through AppContext.Current, wraps each one in a
 * CommercialViewModel, and replaces the whole list along with its line-count summary. Editing
 * passes the selected Commercial to the dialog through the shared AppContext.Items entry
 * "SelectedCommercial". It then follows the same modal path as adding, which opens
 * CommercialViewDialog and reloads the list once it closes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using MiteNia.Common.Events;
using MiteNia.Common.Log;
using MiteNia.Common.Pattern;
using MiteNia.Common.Util;
using MiteNia.Common.WPF;
using MiteNia.Gestion.Service.Data;
using MiteNia.WPF.Gestion.Views;

namespace MiteNia.WPF.Gestion.ViewModel
{
    class CommercialListViewModel : ViewModelBase
    {
        #region***Viewmodel Constructor *** 
                
        public CommercialListViewModel()
        {
            CommercialList = new ObservableCollection<CommercialViewModel>();
        }

        #endregion

        #region*** Bindable Members ***

        public RelayCommand RemoveCommand { get; set; }
        public RelayCommand EditCommand { get; set; }
        public RelayCommand AddCommand { get; set; }
        public RelayCommand RefreshCommand { get; set; }
        public CommercialViewModel SelectedCommercial { get; set; }
        private ObservableCollection<CommercialViewModel> _commercialList;
        public ObservableCollection<CommercialViewModel> CommercialList {
            get { return _commercialList; }
            set { _commercialList = value; RaisePropertyChanged(nameof(CommercialList), true); }
        }
        private string _linesSummary;
        public string LinesSummary
        {
            get { return _linesSummary; }
            set { _linesSummary = value; RaisePropertyChanged(nameof(LinesSummary), true); }
        }

        #endregion
        #region ***Initialize Methode ***

        public override object Initialize(Dictionary<string, object> items = null)
        {
            // The CanExecute lambdas read _right on each query. LoadDataAync assigns _right before
            // its first await, so the rights for "CommercialsList" are already in place when
            // Initialize returns.
            AddCommand = new RelayCommand(AddNew, op => _right.Edit);
            EditCommand = new RelayCommand(Edit, op => SelectedCommercial != null && _right.Edit);
            RefreshCommand = new RelayCommand(op => LoadDataAync());
            RemoveCommand = new RelayCommand(Remove, op => SelectedCommercial != null && _right.Delete);
            LoadDataAync();
            HasChanged = false;
            return this;
        }

        private async void Remove(object obj)
        {
            try
            {
                StartLoading();
                // The loading state starts before the confirmation prompt. The EndLoading after
                // the try/catch ends it whether the user declines, the delete fails or an
                // exception is logged.
                if (Utility.AlerteQuestion("êtes-vous sûr pour supprimer ce commercial ?"))
                {
                    var state = await AppContext.Current.DeleteCommercialAsync(SelectedCommercial.Id);
                    // A false result means the service refused the delete. The row stays in the
                    // list and an error alert is shown instead.
                    if (state)
                    {
                        Utility.AlerteSuccess("votre operation a bien réussi");
                        CommercialList.Remove(SelectedCommercial);

                    }
                    else
                    {
                        Utility.AlerteError(
                            "Ce commercial est déjà lié a des piéces, Impossible du supprimer !!!");
                    }

                }
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
            }
            EndLoading();
        }

        private void Edit(object obj)
        {
            // The dialog's view model reads this entry and removes it, so a later Add does not
            // pick up the old selection.
            Utility.Set(AppContext.Items, "SelectedCommercial", SelectedCommercial.Commercial);
            AddNew();
        }
        private void AddNew(object name = null)
        {
            try
            {
                ShowModal();
                // ShowDialog blocks until the dialog closes, so the reload below sees whatever the
                // dialog saved.
                new CommercialViewDialog().ShowDialog();
                LoadDataAync();
              
            }
            catch (Exception e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, e);
            }
            HideModal();
        }
        private FeatureRight _right = new FeatureRight();
        private async void LoadDataAync()
        {
            _right = AppContext.Current.GetFeatureRight("CommercialsList");
            // Without read rights the method returns before StartLoading. The list keeps its
            // current contents, which are empty on first load.
            if (!_right.Read) return;

            StartLoading();
            try
            {
                var datas = await AppContext.Current.GetCommercialsAsync();
                // The whole collection is replaced rather than refilled, so the setter's
                // notification rebinds the grid.
                CommercialList = new ObservableCollection<CommercialViewModel>(datas.ConvertAll(a => new CommercialViewModel(a))) ?? new ObservableCollection<CommercialViewModel>();
                // Example: 1 row gives " 1 ligne", while 0 or 3 rows give " 0 lignes" and " 3
                // lignes".
                LinesSummary = $" {CommercialList.Count} " + (CommercialList.Count == 1 ? "ligne" : "lignes");
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
            }

            EndLoading();
        }
        #endregion
    }
}
