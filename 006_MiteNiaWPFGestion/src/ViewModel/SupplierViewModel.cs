/*
 * One instance serves both as a supplier list row, through IsSelected and the Id, Name and Number
 * pass-throughs, and as the supplier sheet once Initialize runs. Initialize creates the save
 * command and starts LoadDataAsync. That method reads the Supplier right, the family, legal
 * status, representative and bank lists and the addresses, then refreshes every binding and clears
 * HasChanged. Save stamps the company, sends the supplier, copies the server's Id and Number back,
 * renames the tab and dispatches Added or Updated so supplier lists can react.
 */
using MiteNia.Common.Events;
using MiteNia.Common.Log;
using MiteNia.Common.Pattern;
using MiteNia.Common.Util;
using MiteNia.Common.WPF;
using MiteNia.Gestion.Service.Data;
using MiteNia.Gestion.Service.Data.Enum;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace MiteNia.WPF.Gestion.ViewModel
{
    /// <summary>
    /// Supplier sheet and supplier list row: the row carries the selection tick, the sheet loads
    /// the reference lists and saves the supplier, telling the lists through the dispatcher.
    /// </summary>
    public class SupplierViewModel : ViewModelBase
    {
        private Supplier _supplier;
        private bool _isSelected;
        /// <summary>
        /// SaveCommand's predicate reads this on every check, so the right loaded asynchronously
        /// applies once LoadDataAsync has set it.
        /// </summary>
        private FeatureRight _right = new FeatureRight();

        public RelayCommand SaveCommand { get; set; }

        public List<ThirdPartyFamily> FamilyList { get; set; }
        public List<LegalStatus> LegalStatusList { get; set; }
        public List<Commercial> CommercialList { get; set; }
        public List<Bank> BankList { get; set; }

        /// <summary>
        /// An empty property name tells WPF bindings that every property changed, so swapping the
        /// supplier refreshes them all.
        /// </summary>
        public Supplier Supplier { get => _supplier; set { _supplier = value; RaisePropertyChanged(string.Empty, true); } }
        public bool IsSelected { get => _isSelected; set { _isSelected = value; RaisePropertyChanged(nameof(IsSelected), true); } }
        public int Id { get => _supplier.Id; set { _supplier.Id = value; RaisePropertyChanged(); } }
        public string Name { get => _supplier.Name; set { _supplier.Name = value; RaisePropertyChanged(); } }
        public string Number { get => _supplier.Number; set { _supplier.Number = value; RaisePropertyChanged(); } }

        public SupplierViewModel() : this(new Supplier { Date = DateTime.Today, IsEnabled = true }) { }
        public SupplierViewModel(Supplier supplier)
        {
            _supplier = supplier;
        }

        public override object Initialize(Dictionary<string, object> items = null)
        {
            SaveCommand = new RelayCommand(Save, op => _right.Edit);
            LoadDataAsync();
            return this;
        }

        private async void LoadDataAsync()
        {
            StartLoading();
            try
            {
                _right = AppContext.Current.GetFeatureRight("Supplier");
                FamilyList = await AppContext.Current.GetThirdPartyFamiliesAsync(ThirdPartyFamilyTypeEnum.SUPPLIER);
                LegalStatusList = await AppContext.Current.GetLegalStatusAsync();
                CommercialList = await AppContext.Current.GetCommercialsAsync();
                BankList = await AppContext.Current.GetBanksAsync();
                // Id 0 marks a supplier not yet saved, so no address request is made; contacts
                // already present are kept.
                _supplier.Addresses = Id == 0 ? new List<Address>() : await AppContext.Current.GetAddressesAsync(supplierId: Id);
                _supplier.Contacts = _supplier.Contacts ?? new List<Contact>();
                RaisePropertyChanged(string.Empty, true);
                // HasChanged is cleared after loading so that filling the lists does not count as
                // an edit.
                HasChanged = false;
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
            }
            EndLoading();
        }

        public override async void Save(object obj = null) => await Save();

        public override async Task Save()
        {
            try
            {
                StartLoading();
                // The action is chosen before saving, because the saved Id replaces 0 below.
                var action = Id == 0 ? EventAction.Added : EventAction.Updated;
                _supplier.CompanyId = AppContext.Current.Company.Id;
                var saved = await AppContext.Current.SaveSupplierAsync(_supplier);
                Id = saved.Id;
                Number = saved.Number;
                AppContext.AppViewModel?.ChangeCurrentTabTitle($"Fournisseur: {Name}");
                // The dispatched object is the local supplier carrying the new Id and Number, not
                // the one the server returned.
                SPropertyInstanceManager<EventDispatcher<Supplier>>.Instance.Dispatch(_supplier, action);
                Utility.AlerteSuccess("vos informations sont bien enregistrés");
                HasChanged = false;
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
                Utility.AlerteError(ex.Message);
            }
            EndLoading();
        }
    }
}
