/*
 * Backs both a row of the customer list and the customer sheet over one Customer object. As a
 * sheet, Initialize builds the save command and starts an unawaited load of the reference lists
 * and addresses. During that load the "Customer" FeatureRight replaces the default rights that the
 * command checks. Save sends the customer to the service, copies back Id and Number, and
 * dispatches the customer on the shared EventDispatcher<Customer>: Added when its Id was 0,
 * Updated otherwise.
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
    /// Customer sheet and customer list row: the row carries the selection tick, the sheet loads
    /// the reference lists and saves the customer, telling the lists through the dispatcher.
    /// </summary>
    public class CustomerViewModel : ViewModelBase
    {
        private Customer _customer;
        private bool _isSelected;
        /// <summary>
        /// Replaced during loading; until then SaveCommand's CanExecute reads the Edit flag of a
        /// freshly built FeatureRight.
        /// </summary>
        private FeatureRight _right = new FeatureRight();

        public RelayCommand SaveCommand { get; set; }

        public List<ThirdPartyFamily> FamilyList { get; set; }
        public List<LegalStatus> LegalStatusList { get; set; }
        public List<Commercial> CommercialList { get; set; }
        public List<Bank> BankList { get; set; }

        /// <summary>
        /// An empty property name refreshes every binding, since the wrapper properties all read
        /// through _customer.
        /// </summary>
        public Customer Customer { get => _customer; set { _customer = value; RaisePropertyChanged(string.Empty, true); } }
        public bool IsSelected { get => _isSelected; set { _isSelected = value; RaisePropertyChanged(nameof(IsSelected), true); } }
        public int Id { get => _customer.Id; set { _customer.Id = value; RaisePropertyChanged(); } }
        public string Name { get => _customer.Name; set { _customer.Name = value; RaisePropertyChanged(); } }
        public string Number { get => _customer.Number; set { _customer.Number = value; RaisePropertyChanged(); } }

        /// <summary>
        /// A new customer starts dated today and enabled, with its Id left unset, which Load and
        /// Save read as not yet saved.
        /// </summary>
        public CustomerViewModel() : this(new Customer { Date = DateTime.Today, IsEnabled = true }) { }
        public CustomerViewModel(Customer customer)
        {
            _customer = customer;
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
                _right = AppContext.Current.GetFeatureRight("Customer");
                FamilyList = await AppContext.Current.GetThirdPartyFamiliesAsync(ThirdPartyFamilyTypeEnum.CUSTOMER);
                LegalStatusList = await AppContext.Current.GetLegalStatusAsync();
                CommercialList = await AppContext.Current.GetCommercialsAsync();
                BankList = await AppContext.Current.GetBanksAsync();
                // A customer never saved has no addresses to fetch, so it gets an empty list;
                // Contacts keep whatever the customer already carries.
                _customer.Addresses = Id == 0 ? new List<Address>() : await AppContext.Current.GetAddressesAsync(customerId: Id);
                _customer.Contacts = _customer.Contacts ?? new List<Contact>();
                // The reference lists are plain properties, so this one refresh of every binding
                // makes them and the addresses show; HasChanged is then cleared so loading is not
                // taken for an edit.
                RaisePropertyChanged(string.Empty, true);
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
                // Decided before the save, which gives a new customer its Id: Id 0 dispatches
                // Added, any other Id Updated.
                var action = Id == 0 ? EventAction.Added : EventAction.Updated;
                _customer.CompanyId = AppContext.Current.Company.Id;
                var saved = await AppContext.Current.SaveCustomerAsync(_customer);
                Id = saved.Id;
                Number = saved.Number;
                AppContext.AppViewModel?.ChangeCurrentTabTitle($"Client: {Name}");
                // Listeners receive this sheet's own customer object; a failed save skips the
                // dispatch and leaves HasChanged set.
                SPropertyInstanceManager<EventDispatcher<Customer>>.Instance.Dispatch(_customer, action);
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
