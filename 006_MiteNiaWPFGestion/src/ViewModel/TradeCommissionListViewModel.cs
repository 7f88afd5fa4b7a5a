/*
 * Drives the list screen of trade commissions. Initialize wires the commands and starts an async
 * load, which builds two lookup lists once and rebuilds Items from the service. Add opens
 * TradeCommissionViewDialog modally and reloads afterwards. Edit first stores the selected
 * commission in AppContext.Items under "SelectedCommission" so the dialog's view model loads it,
 * then reuses Add. Remove asks for confirmation, deletes through the service, and drops the row
 * locally only when the service reports success.
 */
using MiteNia.Common.Log;
using MiteNia.Common.Util;
using MiteNia.Common.WPF;
using MiteNia.Gestion.Service.Data;
using MiteNia.WPF.Gestion.Helper;
using MiteNia.WPF.Gestion.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace MiteNia.WPF.Gestion.ViewModel
{
    class TradeCommissionListViewModel : ViewModelBase
    {

        #region Commands

        public RelayCommand RemoveCommand { get; set; }
        public RelayCommand AddCommand { get; set; }
        public RelayCommand EditCommand { get; set; }
        public RelayCommand RefreshCommand { get; set; }


        #endregion

        #region Properties

        /// <summary>
        /// Replaced as a whole on each load, not edited in place, except for Remove, which takes
        /// one row out.
        /// </summary>
        private ObservableCollection<TradeCommissionViewModel> _items;
        private TradeCommissionViewModel _selectedItem;
        /// <summary>
        /// These lookup lists come from AppHelper. They are built on the first load and kept across
        /// refreshes.
        /// </summary>
        private List<DSelectItem> _tradeItemsList;
        private List<DSelectItem> _tradeTypesList;
        public List<DSelectItem> TradeItemsList
        {
            get
            {
                return _tradeItemsList;
            }
            set
            {
                _tradeItemsList = value;
                RaisePropertyChanged(nameof(TradeItemsList),true);
            }
        }
        public List<DSelectItem> TradeTypesList
        {
            get
            {
                return _tradeTypesList;
            }
            set
            {
                _tradeTypesList = value;
                RaisePropertyChanged(nameof(TradeTypesList),true);
            }
        }
        public TradeCommissionViewModel SelectedItem
        {
            get
            {
                return _selectedItem;
            }
            set
            {
                _selectedItem = value;
                RaisePropertyChanged(nameof(SelectedItem),true);
            }
        }
        public ObservableCollection<TradeCommissionViewModel> Items
        {
            get
            {
                return _items;
            }
            set
            {
                _items = value;
                RaisePropertyChanged(nameof(Items),true);
            }
        }

        #endregion

        #region Initalize
        /// <summary>
        /// The commands are created before the load starts so the view can bind them right away.
        /// Edit and Remove can execute only while a row is selected.
        /// </summary>
        public override object Initialize(Dictionary<string, object> items = null)
        {
            AddCommand = new RelayCommand(Add);
            EditCommand = new RelayCommand(Edit, (_) => SelectedItem != null);
            // Refresh calls the async void loader, so the command returns before any data arrives.
            RefreshCommand = new RelayCommand((_) => LoadDataAync());
            RemoveCommand = new RelayCommand(Remove, (_) => SelectedItem != null);

            // This call is not awaited, so base.Initialize runs while the service call is still
            // pending.
            LoadDataAync();

            return base.Initialize(items);
        }
        #endregion

        #region Methodes

        private async void Remove(object obj)
        {
            try
            {

                // Loading starts before the confirmation box, so the indicator stays on while the
                // user answers.
                StartLoading();

                if (Utility.AlerteQuestion("êtes-vous sûr pour supprimer cette commission ?"))
                {
                    // Items changes only when the service returns true. A false result leaves the
                    // list as it is and shows no message.
                    if (await AppContext.Current.DeleteTradeCommissionAsync(SelectedItem.Id))
                    {
                        Utility.AlerteSuccess("votre operation a bien réussi");
                        // Removing from the ObservableCollection updates the bound list without a
                        // full reload.
                        Items.Remove(SelectedItem);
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
            // Hands the commission to the dialog through the shared AppContext.Items dictionary.
            // TradeCommissionViewModel.LoadDataAsync reads this key and then removes it.
            Utility.Set(AppContext.Items, "SelectedCommission", SelectedItem.TradeCommission);
            Add(obj);
        }
        private void Add(object obj)
        {
            try
            {
                // ShowDialog blocks until the dialog closes, so the reload below sees any save
                // made in it. HideModal sits after the try, so it runs even after a logged
                // exception.
                ShowModal();
                new TradeCommissionViewDialog().ShowDialog();
                LoadDataAync();
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
            }

            HideModal();
        }
        private async void LoadDataAync()
        {
            try
            {
                StartLoading();
                // The ?? keeps a list that is already built, so refreshes do not rebuild the
                // lookups.
                TradeItemsList = TradeItemsList ?? AppHelper.GetTradeItems();
                TradeTypesList = TradeTypesList ?? AppHelper.GetTradeTypes();

                var list = await AppContext.Current.GetTradeCommissionsAsync();

                // ConvertAll wraps each TradeCommission by reference. Replacing the collection
                // makes the setter's notification rebind the grid, and the old selection object is
                // no longer in Items.
                Items = new ObservableCollection<TradeCommissionViewModel>(list?.ConvertAll(a => new TradeCommissionViewModel(a)));
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
            }
            // Runs after a successful load or a logged failure alike.
            EndLoading();

        }
        #endregion


    }
}
