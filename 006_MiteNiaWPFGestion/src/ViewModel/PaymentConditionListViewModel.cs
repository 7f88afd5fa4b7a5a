/*
 * Edits payment conditions and the item lines of the selected condition in two linked lists.
 * Selecting a condition reloads its items from the service. AddItem takes "Condition" or
 * "ConditionItem" as its parameter and appends a new row whose property changes set HasChanged,
 * which enables SaveCommand. Save first persists the changed conditions and then the changed
 * items, writing each Id returned by the service back onto its row. ValuesList and PaymentModeList
 * feed the selectors used by the item rows.
 */
using MiteNia.Gestion.Service.Data;
using MiteNia.Common.Util;
using MiteNia.Common.WPF;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Log = MiteNia.Common.Log;

namespace MiteNia.WPF.Gestion.ViewModel
{
    class PaymentConditionListViewModel : ViewModelBase
    {
        private ObservableCollection<PaymentConditionViewModel> _conditionList;
        private ObservableCollection<PaymentConditionItemViewModel> _conditionItemList;
        private PaymentConditionViewModel _selectedCondition;
        private ObservableCollection<PaymentMode> _paymentModeList;
        private List<DSelectItem> _valuesList;

        #region COMMANDS

        public RelayCommand SaveCommand { get; set; }
        public RelayCommand AddCommand { get; set; }
        public RelayCommand RemoveCommand { get; set; }
        public RelayCommand CancelCommand { get; set; }

        public PaymentConditionItemViewModel SelectedConditionItem { get; set; }

        #endregion

        public List<DSelectItem> ValuesList
        {
            get
            {
                return _valuesList;
            }
            set
            {
                _valuesList = value;
                RaisePropertyChanged(nameof(ValuesList), true);
            }
        }

        public ObservableCollection<PaymentMode> PaymentModeList
        {
            get
            {
                return _paymentModeList;
            }
            set
            {
                _paymentModeList = value;
                RaisePropertyChanged(nameof(PaymentModeList), true);
            }
        }

        public PaymentConditionViewModel SelectedCondition
        {
            get
            {
                return _selectedCondition;
            }
            set
            {
                // Assigning a condition starts loading its items without awaiting, so
                // ConditionItemList is replaced after this setter returns.
                _selectedCondition = value;
                this.LoadConditionItem();
                RaisePropertyChanged(nameof(SelectedCondition));
            }
        }


        public ObservableCollection<PaymentConditionViewModel> ConditionList
        {
            get
            {
                return _conditionList;
            }
            set
            {
                _conditionList = value;
                RaisePropertyChanged(nameof(ConditionList));
            }
        }

        public ObservableCollection<PaymentConditionItemViewModel> ConditionItemList
        {
            get
            {
                return _conditionItemList;
            }
            set
            {
                _conditionItemList = value;
                RaisePropertyChanged(nameof(ConditionItemList));
            }
        }

        public override object Initialize(Dictionary<string, object> items)
        {
            AddCommand = new RelayCommand(AddItem, CanAdd);
            // Save is enabled by HasChanged, which rows added through AddItem set on any property
            // change.
            SaveCommand = new RelayCommand(Save, op => HasChanged);
            // Created here so the item list is bound to an empty collection before any condition
            // is selected.
            this.ConditionItemList = new ObservableCollection<PaymentConditionItemViewModel>();
            this.CancelCommand = new RelayCommand(op => this.CloseAction());
            LoadDataAsync();
            return base.Initialize(items);
        }

        public override async void Save(object obj = null)
        {
            try
            {
                // Conditions are saved before items, and each returned Id is written back, so a
                // new condition no longer has Id 0 afterwards.
                foreach (var item in this.ConditionList.Where(a => a.HasChanged))
                {
                    item.Id = (await AppContext.Current.SavePaymentConditionAsync(item.PaymentCondition)).Id;
                }

                foreach (var item in this.ConditionItemList.Where(a => a.HasChanged))
                {
                    item.Id = (await AppContext.Current.SavePaymentConditionItemAsync(item.PaymentConditionItem)).Id;
                }
                Utility.AlerteSuccess("vos informations sont bien enregistrés");
            }
            catch (Exception ex)
            {
                Log.Logger.TraceLog(MiteNia.Common.Log.LProjectEnum.GESTION_WPF, ex);
                Utility.AlerteError("L'operation n'a pas réussi, Merci de contactez l'administrateur svp !!!");
            }
        }

        private async void LoadDataAsync()
        {
            try
            {
                var conditionList = await AppContext.Current.GetPaymentConditionsAsync();
                this.ConditionList = new ObservableCollection<PaymentConditionViewModel>(
                    conditionList.ConvertAll(a => new PaymentConditionViewModel(a)));
                this.ConditionList = this.ConditionList ?? new ObservableCollection<PaymentConditionViewModel>();
                var paymentModeList = await AppContext.Current.GetPaymentModesAsync();
                this.PaymentModeList = new ObservableCollection<PaymentMode>(paymentModeList)
                    ?? new ObservableCollection<PaymentMode>();
                this.ValuesList = new List<DSelectItem>();
                // Eleven choices from 0 to 100 in steps of ten: "0 %", "10 %" up to "100 %". Each
                // Value holds the integer, which matches an item's ValueId.
                for (int ii = 0; ii <= 100; ii += 10)
                {
                    this.ValuesList.Add(new DSelectItem
                    {
                        Text = $"{ii} %",
                        Value = ii
                    });
                }
            }
            catch (Exception ex)
            {
                Log.Logger.TraceLog(MiteNia.Common.Log.LProjectEnum.GESTION_WPF, ex);
            }
        }

        private async void LoadConditionItem()
        {
            // A null selection gives an empty item list rather than keeping the previous
            // condition's items.
            if (this.SelectedCondition == null)
            {
                this.ConditionItemList = new ObservableCollection<PaymentConditionItemViewModel>();
                return;
            }
            try
            {
                // A null result from the service is treated as having no items.
                var lst = await AppContext.Current.GetPaymentConditionItemsAsync(this.SelectedCondition.Id)
                    ?? new List<PaymentConditionItem>();
                this.ConditionItemList = new ObservableCollection<PaymentConditionItemViewModel>(lst
                    .ConvertAll(a => new PaymentConditionItemViewModel(a)));
            }
            catch (Exception ex)
            {
                Log.Logger.TraceLog(MiteNia.Common.Log.LProjectEnum.GESTION_WPF, ex);
            }
        }

        private async void AddItem(object name)
        {
            if (name is string)
            {
                switch (name as string)
                {
                    case "Condition":
                        var item = new PaymentConditionViewModel();
                        item.PropertyChanged += (s, e) => HasChanged = true;
                        this.ConditionList.Add(item);
                        break;
                    case "ConditionItem":
                        // A new condition still has Id 0, so it is saved first; otherwise the new
                        // item would carry ConditionId 0. If that save fails, no item is added.
                        if (this.SelectedCondition.Id == 0)
                        {
                            try
                            {
                                var condition = await AppContext.Current.SavePaymentConditionAsync(this.SelectedCondition.PaymentCondition);
                                // Swapping in the saved record raises a change for every property,
                                // so Id and Name refresh in the list.
                                this.SelectedCondition.PaymentCondition = condition;
                            }
                            catch (Exception ex)
                            {
                                Log.Logger.TraceLog(MiteNia.Common.Log.LProjectEnum.GESTION_WPF, ex);
                                Utility.AlerteError("L'operation n'a pas réussi, Merci de contactez l'administrateur svp !!!");
                                return;
                            }
                        }
                        var item1 = new PaymentConditionItemViewModel()
                        {
                            ConditionId = this.SelectedCondition.Id,
                        };
                        // This subscription is what marks the screen as changed and enables
                        // SaveCommand.
                        item1.PropertyChanged += (s, e) => HasChanged = true;
                        this.ConditionItemList.Add(item1);
                        break;
                }
            }
        }

        /// <summary>
        /// "Condition" is always allowed, and "ConditionItem" needs a selected condition. Any other
        /// value, or a parameter that is not a string, disables the command.
        /// </summary>
        private bool CanAdd(object name)
        {
            if (name is string)
            {
                switch (name as string)
                {
                    case "Condition":
                        return true;
                    case "ConditionItem":
                        return this.SelectedCondition != null;
                }
            }
            return false;
        }
    }
}
