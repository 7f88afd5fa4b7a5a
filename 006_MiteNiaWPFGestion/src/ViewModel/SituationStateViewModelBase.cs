/*
 * Provides a base for report-filter view models that select a customer or supplier, a date range
 * and then print. Typing into SearchThird opens a popup and queries the server for matching third
 * parties of the current Type. The results fill CustomerList or SupplierList, which ThirdPartyList
 * exposes as one list. Choosing an entry through SelectedThird writes its display name back into
 * the search text and closes the popup. Changing Type clears the selection and notifies the
 * visibility properties, so only the matching picker shows.
 */
namespace MiteNia.WPF.Gestion.ViewModel
{
    using Common;
    using MiteNia.Common.Util;
    using MiteNia.Common.WPF;
    using MiteNia.Gestion.Service.Data.Enum;
    using MiteNia.Common.Log;
    using static MiteNia.WPF.Gestion.Reporting.Data.DataReport;
    using System;
    using AppContext = MiteNia.WPF.Gestion.AppContext;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;

    public abstract class SituationStateViewModelBase : ViewModelBase
    {
        private List<MiteNia.Gestion.Service.Data.Customer> _customerList;
        private List<MiteNia.Gestion.Service.Data.Supplier> _supplierList;
        private ThirdPartyFamilyTypeEnum _type;
        private bool _isThirdPopUpOpen;
        private string _searchThird;
        /// <summary>
        /// Holds the last chosen customer or supplier; the getter returns it cast to the class
        /// matching the current Type, so a mismatched object reads as null.
        /// </summary>
        private object _selectedThird;

        protected abstract void Print(object obj);

        public RelayCommand PrintCommand { get; set; }

        public RelayCommand ClosePopUpCommand { get; set; }

        public string SearchThird
        {
            get => _searchThird;

            set
            {
                _searchThird = value;
                // The backing field is written first, so the search below uses the new text.
                IsThirdPopUpOpen = true;
                RaisePropertyChanged(nameof(SearchThird), true);
                if (string.IsNullOrWhiteSpace(_searchThird))
                {
                    // Blank text clears the selection. For customers, this also resets the text to
                    // empty and closes the popup again through the SelectedThird setter.
                    SelectedThird = null;
                    return;
                }

                // Runs without awaiting; its results raise ThirdPartyList when they arrive.
                SearchThirdsAsync();
            }
        }

        /// <summary>
        /// Each read builds a new collection from the list for the current Type, using an empty one
        /// when that list is null.
        /// </summary>
        public ObservableCollection<object> ThirdPartyList
        {
            get
            {
                if (_type == ThirdPartyFamilyTypeEnum.CUSTOMER)
                    return new ObservableCollection<object>(_customerList ?? new List<MiteNia.Gestion.Service.Data.Customer>());

                return new ObservableCollection<object>(_supplierList ?? new List<MiteNia.Gestion.Service.Data.Supplier>());
            }
        }

        public object SelectedThird
        {
            get
            {
                if (_type == ThirdPartyFamilyTypeEnum.CUSTOMER)
                    return _selectedThird as MiteNia.Gestion.Service.Data.Customer;

                return _selectedThird as MiteNia.Gestion.Service.Data.Supplier;
            }

            set
            {
                _selectedThird = value;
                // The backing field is written directly, not through SearchThird, so showing the
                // chosen name does not start another search or reopen the popup.
                if (_type == ThirdPartyFamilyTypeEnum.CUSTOMER)
                    SetCustomerNameInSearchField(value as MiteNia.Gestion.Service.Data.Customer);
                else
                    _searchThird = ((MiteNia.Gestion.Service.Data.Third)(_selectedThird as MiteNia.Gestion.Service.Data.Supplier))?.Name ?? string.Empty;

                IsThirdPopUpOpen = false;
                // For customers this shows the text before any parent lookup finishes;
                // SetCustomerNameInSearchField raises it again afterwards.
                RaisePropertyChanged(nameof(SearchThird), true);
            }
        }

        private async void SetCustomerNameInSearchField(MiteNia.Gestion.Service.Data.Customer value)
        {
            try
            {
                // A customer with a parent is shown as "Parent ➢ Child", e.g. "Alpha ➢ Beta". When
                // the parent lookup finds nothing, the search text keeps its previous value.
                if (value?.ParentId != null)
                {
                    // Fetches the parent by ParentId, asking for page 1 with up to 150 results and
                    // using only the first.
                    var result = await AppContext.Current.GetCustomersAsync(value.ParentId, null, true, null, null, 1, 150);
                    var customerParent = result?.List?.FirstOrDefault();
                    if (customerParent != null)
                        _searchThird = $"{((MiteNia.Gestion.Service.Data.Third)customerParent).Name} ➢ {((MiteNia.Gestion.Service.Data.Third)value)?.Name ?? string.Empty}";
                }
                else
                    _searchThird = ((MiteNia.Gestion.Service.Data.Third)value)?.Name ?? string.Empty;

                RaisePropertyChanged(nameof(SearchThird), true);
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
            }
        }

        public bool IsThirdPopUpOpen
        {
            get => _isThirdPopUpOpen;

            set
            {
                _isThirdPopUpOpen = value;
                RaisePropertyChanged(nameof(IsThirdPopUpOpen), true);
            }
        }

        public int? ThirdPartyId { get; set; }

        public DateTime? Start { get; set; }

        public DateTime? End { get; set; }

        public List<MiteNia.Gestion.Service.Data.Customer> CustomerList
        {
            get => _customerList;

            set
            {
                _customerList = value;
                RaisePropertyChanged(nameof(CustomerList), true);
            }
        }

        public List<MiteNia.Gestion.Service.Data.Supplier> SupplierList
        {
            get => _supplierList;

            set
            {
                _supplierList = value;
                RaisePropertyChanged(nameof(SupplierList), true);
            }
        }

        public ThirdPartyFamilyTypeEnum Type
        {
            get => _type;

            set
            {
                // The type is stored before the selection is cleared, so the SelectedThird setter
                // takes the branch for the new type.
                _type = value;
                ThirdPartyId = null;
                SelectedThird = null;
                RaisePropertyChanged(nameof(Type), true);
                RaisePropertyChanged(nameof(CustomerVisibility), true);
                RaisePropertyChanged(nameof(SupplierVisibility), true);
                ThirdTypeChanged();
            }
        }

        protected virtual void ThirdTypeChanged()
        {
        }

        public Visibility CustomerVisibility
            => Type == ThirdPartyFamilyTypeEnum.CUSTOMER ? Visibility.Visible : Visibility.Collapsed;

        public Visibility SupplierVisibility
            => Type == ThirdPartyFamilyTypeEnum.SUPPLIER ? Visibility.Visible : Visibility.Collapsed;

        /// <summary>
        /// Unlike ItemViewModelBase, this wires only Print and ClosePopUp and returns the instance
        /// itself without calling the base Initialize.
        /// </summary>
        public override object Initialize(Dictionary<string, object> items)
        {
            PrintCommand = new RelayCommand(Print);
            ClosePopUpCommand = new RelayCommand(ClosePopUp);
            return this;
        }

        private void ClosePopUp(object param)
            => IsThirdPopUpOpen = false;

        /// <summary>
        /// Setting Type through the property runs its reset logic, so a new instance starts with
        /// customers, no selection and empty search text.
        /// </summary>
        public SituationStateViewModelBase()
            => Type = ThirdPartyFamilyTypeEnum.CUSTOMER;

        private async void SearchThirdsAsync()
        {
            try
            {
                if (_type == ThirdPartyFamilyTypeEnum.CUSTOMER)
                {
                    // Only the first page of 20 matches is requested; a null List in the result
                    // becomes an empty list.
                    var result = await AppContext.Current.GetCustomersAsync(null, _searchThird, true, null, null, 1, 20);
                    CustomerList = result.List ?? new List<MiteNia.Gestion.Service.Data.Customer>();
                }
                else
                {
                    var result = await AppContext.Current.GetSuppliersAsync(null, _searchThird, 1, 20);
                    SupplierList = result.List ?? new List<MiteNia.Gestion.Service.Data.Supplier>();
                }

                // Needed because ThirdPartyList is computed and does not observe CustomerList or
                // SupplierList.
                RaisePropertyChanged(nameof(ThirdPartyList), true);
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
            }
        }
    }
}
