/*
 * Backs a search filter panel for one item kind and one third-party family, both fixed at
 * construction. The constructor starts an asynchronous load that fills the operator and status
 * lists, decides which filter sections are visible for that kind, and fetches payment modes and
 * the commercial list. Typing into SearchThird triggers a customer or supplier lookup whose
 * results surface through ThirdPartyList. Choosing an entry through SelectedThird writes its
 * display name back into the search text without starting another lookup. Callers read the date
 * bounds through the Get…Date methods, which turn the selected operator into start and end values,
 * and Reset clears the filter values.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using MiteNia.Common.Log;
using MiteNia.Common.WPF;
using MiteNia.Gestion.Service.Data;
using MiteNia.Gestion.Service.Data.Enum;
using MiteNia.WPF.Gestion.Helper;

namespace MiteNia.WPF.Gestion.ViewModel
{
    internal class ItemsSearchViewModel : ViewModelBase
    {
        #region Attributes

        private string keywords;
        private DateTime? _startDate;
        private DateTime? _endDate;
        private DateTime? _deadLineStartDate;
        private DateTime? _deadLineEndDate;
        private int? _statusId;
        private int? _commercialId;
        private int? _thirdId;
        private int? _paymentModeId;
        private List<DSelectItem> _operators;
        private Visibility _betweenDatesVisibility;
        private Visibility _deadLineBetweenDatesVisibility;
        private Visibility _paymentModeVisibility;
        private Visibility _statusVisibility;
        private Visibility _deadLineVisibility;
        private Visibility _commercialVisibility;
        private int _selectedOperator;
        private int _deadLineSelectedOperator;
        private readonly ThirdPartyFamilyTypeEnum _type;
        private string _searchThird;
        private bool _isThirdPopUpOpen;
        private List<Commercial> _commercialList;
        private List<Customer> _customerList;
        private List<Supplier> _supplierList;
        private List<DSelectItem> _statusList;
        private readonly ItemsEnum _item;
        private List<PaymentMode> _paymentModeList;
        /// <summary>
        /// Status values that StatusList keeps only for quotations; for every other item kind, 2, 3
        /// and 4 are filtered out.
        /// </summary>
        private readonly int[] quotationStatus = new[] { 2, 3, 4 };

        #endregion

        #region Properties

        /// <summary>
        /// Every assignment reopens the suggestions popup. A blank value clears SelectedThird
        /// instead of searching, and that setter closes the popup again and rewrites the text as
        /// empty. Any other value starts SearchThirdsAsync, which reads the backing field, so the
        /// field must be set before that call.
        /// </summary>
        public string SearchThird
        {
            get => _searchThird;
            set
            {
                _searchThird = value;
                IsThirdPopUpOpen = true;
                RaisePropertyChanged(nameof(SearchThird), true);
                if (string.IsNullOrWhiteSpace(_searchThird))
                {
                    SelectedThird = null;
                }
                else SearchThirdsAsync();
            }
        }

        /// <summary>
        /// Filters the stored list on each read and returns a new list, leaving _statusList intact.
        /// For GoodReceipt, 2, 3 and 4, Closed and Invoiced are removed and Transferred stays. For
        /// CustomerOrder, 2, 3, 4 and Transferred are removed, and Closed and Invoiced stay. The
        /// getter relies on _statusList being set, which LoadDataAsync does before its first await.
        /// </summary>
        public List<DSelectItem> StatusList
        {
            get
            {
                var list = _statusList;

                if (_item != ItemsEnum.Quotation)
                {
                    list = list.Where(a => !quotationStatus.Contains(a.Value)).ToList();
                }

                if (_item != ItemsEnum.GoodReceipt && _item != ItemsEnum.GoodDelivery)
                {
                    list = list.Where(a => a.Value != (int) ItemStatusEnum.Transferred).ToList();
                }

                if (_item != ItemsEnum.SupplierOrder && _item != ItemsEnum.CustomerOrder)
                {
                    list = list.Where(a => a.Value != (int) ItemStatusEnum.Closed).ToList();
                }

                if (_item == ItemsEnum.GoodReceipt || _item == ItemsEnum.GoodDelivery)
                {
                    list = list.Where(a => a.Value != (int) ItemStatusEnum.Invoiced).ToList();
                }

                return list;
            }
            set
            {
                _statusList = value;
                RaisePropertyChanged(nameof(StatusList), true);
            }
        }

        public List<PaymentMode> PaymentModeList
        {
            get => _paymentModeList;
            set
            {
                _paymentModeList = value;
                RaisePropertyChanged(nameof(PaymentModeList), true);
            }
        }

        public Visibility BetweenDatesVisibility
        {
            get => _betweenDatesVisibility;
            set
            {
                _betweenDatesVisibility = value;
                RaisePropertyChanged(nameof(BetweenDatesVisibility), true);
            }
        }
        public Visibility DeadLineBetweenDatesVisibility
        {
            get => _deadLineBetweenDatesVisibility;
            set
            {
                _deadLineBetweenDatesVisibility = value;
                RaisePropertyChanged(nameof(DeadLineBetweenDatesVisibility), true);
            }
        }

        public Visibility PaymentModeVisibility
        {
            get => _paymentModeVisibility;
            set
            {
                _paymentModeVisibility = value;
                RaisePropertyChanged(nameof(PaymentModeVisibility), true);
            }
        }

        public Visibility StatusVisibility
        {
            get => _statusVisibility;
            set
            {
                _statusVisibility = value;
                RaisePropertyChanged(nameof(StatusVisibility), true);
            }
        }

        public Visibility CommercialVisibility
        {
            get => _commercialVisibility;
            set
            {
                _commercialVisibility = value;
                RaisePropertyChanged(nameof(CommercialVisibility), true);
            }
        }

        public Visibility DeadLineVisibility
        {
            get => _deadLineVisibility;
            set
            {
                _deadLineVisibility = value;
                RaisePropertyChanged(nameof(DeadLineVisibility), true);
            }
        }

        public List<DSelectItem> OperatorsList
        {
            get => _operators;
            set
            {
                _operators = value;

                RaisePropertyChanged(nameof(OperatorsList), true);
            }
        }

        /// <summary>
        /// Only operator 3 shows the start and end range inputs; every other value collapses them.
        /// The value also decides what GetStartDate and GetEndDate return.
        /// </summary>
        public int SelectedOperator
        {
            get => _selectedOperator; 
            set
            {
                _selectedOperator = value;

                BetweenDatesVisibility = value == 3 ? Visibility.Visible : Visibility.Collapsed;

                RaisePropertyChanged(nameof(SelectedOperator), !HasChanged);
            }
        }

        public int DeadLineSelectedOperator
        {
            get => _deadLineSelectedOperator; 
            set
            {
                _deadLineSelectedOperator = value;

                // The deadline range is shown only for the kinds that show the deadline filter at
                // all, namely the customer and supplier regulations.
                if (value == 3 && (_item == ItemsEnum.CustomerRegulation || _item == ItemsEnum.SupplierRegulation))
                {
                    DeadLineBetweenDatesVisibility = Visibility.Visible;
                }
                else
                {
                    DeadLineBetweenDatesVisibility = Visibility.Collapsed;
                }

                RaisePropertyChanged(nameof(DeadLineSelectedOperator), !HasChanged);
            }
        }

        public DateTime? StartDate
        {
            get => _startDate; set
            {
                _startDate = value;
                RaisePropertyChanged(nameof(StartDate), true);
            }
        }

        public DateTime? EndDate
        {
            get => _endDate; set
            {
                _endDate = value;
                RaisePropertyChanged(nameof(EndDate), true);
            }
        }

        public DateTime? DeadLineStartDate
        {
            get => _deadLineStartDate; set
            {
                _deadLineStartDate = value;
                RaisePropertyChanged(nameof(DeadLineStartDate), true);
            }
        }

        public DateTime? DeadLineEndDate
        {
            get => _deadLineEndDate; set
            {
                _deadLineEndDate = value;
                RaisePropertyChanged(nameof(DeadLineEndDate), true);
            }
        }

        public string Keywords
        {
            get => keywords; set
            {
                keywords = value;
                RaisePropertyChanged(nameof(Keywords), true);
            }
        }

        public int? CommercialId
        {
            get => _commercialId; set
            {
                _commercialId = value;
                RaisePropertyChanged(nameof(CommercialId), true);
            }
        }

        public int? StatusId
        {
            get => _statusId; set
            {
                _statusId = value;
                RaisePropertyChanged(nameof(StatusId), true);
            }
        }

        public int? ThirdId
        {
            get => _thirdId; set
            {
                _thirdId = value;
                RaisePropertyChanged(nameof(ThirdId), true);
            }
        }

        public int? PaymentModeId
        {
            get => _paymentModeId; set
            {
                _paymentModeId = value;
                RaisePropertyChanged(nameof(PaymentModeId), true);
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

        /// <summary>
        /// The getter casts by family, so a stored object of the other family reads back as null.
        /// The setter writes _searchThird directly instead of going through SearchThird, so
        /// choosing an entry neither reopens the popup nor starts another lookup. For a customer
        /// with a parent, the text is filled only after a lookup, so the notification raised here
        /// still carries the old text and a second one follows.
        /// </summary>
        public object SelectedThird
        {
            get =>_type == ThirdPartyFamilyTypeEnum.CUSTOMER ? _selectedThird as Customer : _selectedThird as Supplier ;
            set
            {
                _selectedThird = value;

                if (_type == ThirdPartyFamilyTypeEnum.CUSTOMER)
                {
                    SetCustomerNameInSearchField(value as Customer);
                }
                else
                {
                    _searchThird = (_selectedThird as Supplier)?.Name ?? string.Empty;
                }

                IsThirdPopUpOpen = false;
                RaisePropertyChanged(nameof(SearchThird), true);
            }
        }

        private object _selectedThird;

        /// <summary>
        /// Shows a customer that has a parent as the parent's name, an arrow and its own name; a
        /// parent "Alpha" and a child "North" give "Alpha ➢ North". The parent is fetched by
        /// ParentId and the first result is used, and if none comes back the text stays unchanged.
        /// A customer without a parent shows its own name, and null shows an empty string. Failures
        /// are logged and leave the text as it was.
        /// </summary>
        private async void SetCustomerNameInSearchField(Customer value)
        {
            try
            {
                if (value?.ParentId != null)
                {
                    var result = await AppContext.Current.GetCustomersAsync(value.ParentId, null, true, null, null, 1, 150);
                    var parent = result?.List?.FirstOrDefault();
                    if (parent != null)
                    {
                        _searchThird = parent.Name + " ➢ " + (value?.Name ?? string.Empty);
                    }
                }
                else
                {
                    _searchThird = (value as Customer)?.Name ?? string.Empty;
                }

                RaisePropertyChanged(nameof(SearchThird), true);
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
            }
        }

        public List<Commercial> CommercialList
        {
            get => _commercialList;
            set
            {
                _commercialList = value;
                RaisePropertyChanged(nameof(CommercialList), true);
            }
        }

        public List<Customer> CustomerList
        {
            get => _customerList;
            set
            {
                _customerList = value;
                RaisePropertyChanged(nameof(CustomerList), true);
            }
        }

        public List<Supplier> SupplierList
        {
            get => _supplierList;
            set
            {
                _supplierList = value;
                RaisePropertyChanged(nameof(SupplierList), true);
            }
        }

        /// <summary>
        /// Builds a fresh collection on every read from the list that matches the family, or an
        /// empty one while that list is still null; bindings see new results only when
        /// SearchThirdsAsync raises this name.
        /// </summary>
        public ObservableCollection<object> ThirdPartyList => _type == ThirdPartyFamilyTypeEnum.CUSTOMER 
            ? new ObservableCollection<object>(_customerList ?? new List<Customer>()) 
            : new ObservableCollection<object>(_supplierList ?? new List<Supplier>());

        #endregion

        #region Constructor

        public ItemsSearchViewModel(ThirdPartyFamilyTypeEnum type, ItemsEnum item)
        {
            _type = type;
            _item = item;
            // Fire-and-forget async void. The constructor returns before the payment modes and
            // salespeople arrive, and exceptions thrown while loading are logged.
            LoadDataAsync();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Everything before the first await runs synchronously inside the constructor, so
        /// operators and statuses are already in place when it returns. By default only the status
        /// filter is visible, and the checks below adjust this per kind. For CustomerRegulation,
        /// payment modes are loaded and shown, status is hidden, the deadline filter is shown and
        /// the commercial filter stays collapsed.
        /// </summary>
        private async void LoadDataAsync()
        {
            try
            {
                // Assigned to the field, so no change notification is raised for the operator
                // list.
                _operators = AppHelper.GetOperators();
                _statusList = AppHelper.GetItemStatus();

                // Setting both operators to 0 collapses both date ranges through their setters.
                SelectedOperator = 0;
                DeadLineSelectedOperator = 0;

                PaymentModeVisibility = Visibility.Collapsed;
                StatusVisibility = Visibility.Visible;
                DeadLineVisibility = Visibility.Collapsed;
                CommercialVisibility = Visibility.Collapsed;

                if (_item == ItemsEnum.CustomerRegulation || _item == ItemsEnum.SupplierRegulation)
                {
                    // If this load throws, the visibility changes after it are not applied and the
                    // commercial list is not fetched; the exception is only logged.
                    PaymentModeList = await AppContext.Current.GetPaymentModesAsync();
                    PaymentModeVisibility = Visibility.Visible;
                    StatusVisibility = Visibility.Collapsed;
                }

                if (_item == ItemsEnum.CustomerDeposite || _item == ItemsEnum.SupplierDeposite)
                {
                    StatusVisibility = Visibility.Collapsed;
                }

                if (_item == ItemsEnum.CustomerRegulation || _item == ItemsEnum.SupplierRegulation)
                {
                    DeadLineVisibility = Visibility.Visible;
                }

                // True for Quotation, Customer, Commercial and Supplier; these are the only kinds
                // that show the commercial filter.
                if (!(_item != ItemsEnum.Quotation && _item != ItemsEnum.Customer && _item != ItemsEnum.Commercial) || _item == ItemsEnum.Supplier)
                {
                    CommercialVisibility = Visibility.Visible;
                }

                // Fetched for every kind, even when the commercial filter stays collapsed.
                CommercialList = await AppContext.Current.GetCommercialsAsync();
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
            }
        }

        public override object Initialize(Dictionary<string, object> items = null)
        {
            return base.Initialize(items);
        }

        /// <summary>
        /// Searches with the current text in _searchThird and replaces the customer or supplier
        /// list, using an empty list when the result holds none. ThirdPartyList is then announced
        /// so the popup rebuilds from the new list. Errors, including a null result, are logged and
        /// leave the previous list in place.
        /// </summary>
        private async void SearchThirdsAsync()
        {
            try
            {
                if (_type == ThirdPartyFamilyTypeEnum.CUSTOMER)
                {
                    var result = await AppContext.Current.GetCustomersAsync(keyword: _searchThird);
                    CustomerList = result.List ?? new List<Customer>();
                }
                else
                {
                    var result = await AppContext.Current.GetSuppliersAsync(keyword: _searchThird);
                    SupplierList = result.List ?? new List<Supplier>();
                }

                RaisePropertyChanged(nameof(ThirdPartyList), true);
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
            }
        }

        /// <summary>
        /// Maps the operator to a lower bound: 3 uses StartDate, 2 gives none, and any other value
        /// uses EndDate. Combined with GetEndDate, for StartDate S and EndDate E, operator 3 gives
        /// S to E, 2 gives open to E, 1 gives E to open, and 0 gives E to E.
        /// </summary>
        public DateTime? GetStartDate()
        {
            if(SelectedOperator == 3)
            {
                return StartDate;
            }
            else if(SelectedOperator == 2)
            {
                return null;
            }
            else
            {
                return EndDate;
            }
        }

        /// <summary>
        /// Only operator 1 leaves the upper bound open; GetStartDate shows the combined ranges.
        /// </summary>
        public DateTime? GetEndDate()
        {
            return SelectedOperator == 1 ? null : EndDate;
        }

        /// <summary>
        /// Uses the same mapping as GetStartDate, applied to the deadline operator and the deadline
        /// dates.
        /// </summary>
        public DateTime? GetDeadLineStartDate()
        {
            if (DeadLineSelectedOperator == 3)
            {
                return DeadLineStartDate;
            }
            else if (DeadLineSelectedOperator == 2)
            {
                return null;
            }
            else
            {
                return DeadLineEndDate;
            }
        }

        /// <summary>
        /// Only deadline operator 1 leaves the upper bound open.
        /// </summary>
        public DateTime? GetDeadLineEndDate()
        {
            return DeadLineSelectedOperator == 1 ? null : DeadLineEndDate;
        }

        /// <summary>
        /// Resetting the operators to 0 collapses both range inputs, and clearing SelectedThird
        /// empties the search text and closes the popup. The loaded status, payment mode and
        /// commercial lists are kept.
        /// </summary>
        public void Reset()
        {
            Keywords = null;
            SelectedOperator = 0;
            DeadLineSelectedOperator = 0;
            StartDate = null;
            EndDate = null;
            DeadLineStartDate = null;
            DeadLineEndDate = null;
            SelectedThird = null;
            StatusId = null;
            PaymentModeId = null;
            CommercialId = null;

        }

        #endregion
    }
}
