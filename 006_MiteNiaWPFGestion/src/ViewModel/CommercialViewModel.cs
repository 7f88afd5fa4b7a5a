/*
 * Edit-form model for one commercial. Every bound property reads and writes the wrapped Commercial
 * and raises a change notification, and Save sends that Commercial to
 * AppContext.Current.SaveCommercialAsync. When the form is opened from the list, the load started
 * by Initialize takes the Commercial left in AppContext.Items under "SelectedCommercial" and
 * removes that entry. Without that entry, the blank Commercial built by the parameterless
 * constructor is edited. The save command is enabled only while HasChanged is true, and a
 * successful save closes the dialog.
 */
using System;
using System.Collections.Generic;
using MiteNia.Common.Events;
using MiteNia.Common.Exception;
using MiteNia.Common.Log;
using MiteNia.Common.Pattern;
using MiteNia.Common.Util;
using MiteNia.Common.WPF;
using MiteNia.Gestion.Service.Data;
using MiteNia.WPF.Gestion.Views;

namespace MiteNia.WPF.Gestion.ViewModel
{
    /// <summary>
    /// Defines the <see cref="CommercialViewModel" />
    /// </summary>
    public class CommercialViewModel : ViewModelBase
    {
        private Commercial _commercial;
        public RelayCommand SaveCommand { get; set; }
        public RelayCommand CancelCommand { get; set; }

        public Commercial Commercial
        {
            get { return _commercial; }
        }
        private List<TradeCommission> _tradeCommissionsList;
        /// <summary>
        /// Choices for the commission selector, filled once per Initialize from the service.
        /// </summary>
        public List<TradeCommission> TradeCommissionsList
        {
            get => _tradeCommissionsList;
            set
            {_tradeCommissionsList = value;  RaisePropertyChanged(nameof(TradeCommissionsList), !HasChanged); }
        }
        public int Id
        {
            get => _commercial.Id;
            set { _commercial.Id = value; RaisePropertyChanged(); }
        }
        public string Name
        {
            get => _commercial.Name;
            set { _commercial.Name = value; RaisePropertyChanged(); }
        }
        public string Phone
        {
            get => _commercial.Phone;
            set { _commercial.Phone = value; RaisePropertyChanged(); }
        }
        public string Mobile
        {
            get => _commercial.Mobile;
            set { _commercial.Mobile = value; RaisePropertyChanged(); }
        }
        public string Fax
        {
            get => _commercial.Fax;
            set { _commercial.Fax = value; RaisePropertyChanged(); }
        }
        public string Email
        {
            get => _commercial.Email;
            set { _commercial.Email = value; RaisePropertyChanged(); }
        }
        public string Observation
        {
            get => _commercial.Observation;
            set { _commercial.Observation = value; RaisePropertyChanged(); }
        }
        public int CompanyId
        {
            get => _commercial.CompanyId;
            set { _commercial.CompanyId = value; RaisePropertyChanged(); }
        }
        public string AdresseLine1
        {
            get => _commercial.AdresseLine1;
            set { _commercial.AdresseLine1 = value; RaisePropertyChanged(); }
        }
        public string AdresseLine2
        {
            get => _commercial.AdresseLine2;
            set { _commercial.AdresseLine2 = value; RaisePropertyChanged(); }
        }
        public string Zip
        {
            get => _commercial.Zip;
            set { _commercial.Zip = value; RaisePropertyChanged(); }
        }
        public string City
        {
            get => _commercial.City;
            set { _commercial.City = value; RaisePropertyChanged(); }
        }
        public string Country
        {
            get => _commercial.Country;
            set { _commercial.Country = value; RaisePropertyChanged(); }
        }
        public int? CommissionId
        {
            get => _commercial.CommissionId;
            // Nullable, because the wrapped Commercial may carry no commission id.
            set { _commercial.CommissionId = value; RaisePropertyChanged(); }
        }

        public override object Initialize(Dictionary<string,object> items)
        {
            // Saving is allowed only after a change has been recorded. Cancel closes without
            // touching the service.
            SaveCommand = new RelayCommand(Save,op=>HasChanged);
            CancelCommand = new RelayCommand(op => CloseAction());
            LoadDataAsync();
            return this;
        }

        private async void LoadDataAsync()
        {
            // The swap happens synchronously inside Initialize, before the first await, so it is
            // done by the time Initialize returns.
            if (Utility.Existe(AppContext.Items, "SelectedCommercial"))
            {
                _commercial = Utility.Get<Commercial>(AppContext.Items, "SelectedCommercial");
                // Removing the entry keeps a later "add" opening from editing this same
                // commercial.
                AppContext.Items.Remove("SelectedCommercial");
            }
            var appCntx = AppContext.Current;
            TradeCommissionsList = await appCntx.GetTradeCommissionsAsync();
        }

        public override async void Save(object obj=null)
        {
            try
            {
                StartLoading();
                // The stored result replaces the local Commercial. The dialog closes only on
                // success, so on either failure below the form stays open with the user's input.
                _commercial = await AppContext.Current.SaveCommercialAsync(_commercial);
                Utility.AlerteSuccess("vos informations sont bien enregistrés");
                CloseAction();
            }
            catch (MiteNiaNonSaveException ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
                Utility.AlerteError("L'operation n'a pas réussi, Merci de contactez l'administrateur svp !!!");
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
                Utility.AlerteError("Un problème technique empêche actuellement le bon fonctionnement de votre application, Merci de contactez votre administrateur.");
            }
            EndLoading();
        }

        public CommercialViewModel()
        {
            // Creating an empty Commercial keeps every property getter from dereferencing null.
            _commercial = new Commercial();
        }
        public CommercialViewModel(Commercial commercial)
        {
            _commercial = commercial;
        }

    }
}
