/*
 * Backs a WPF purchases screen with six tabs: supplier orders, supplier invoices, good receipts,
 * haves, advances and payments. Each tab has its own row list, selected row, search filter and
 * pagination, and SelectedTabItem chooses which set the bound properties and commands use. Tab
 * switches, page changes, refresh and search all end in one Search*Async method per type. That
 * method queries AppContext.Current with the tab's filter and page and replaces the tab's list.
 * The add, edit, validate, transfer, pay, advance, remove, refund and print commands act on the
 * current tab's selected row. They are gated by feature rights that Initialize reads, and rows
 * stay current through EventDispatcher subscriptions and the Refreshitem callback stored in
 * AppContext.Items.
 */
using MiteNia.Common.Communication;
using MiteNia.Common.Events;
using MiteNia.Common.Exception;
using MiteNia.Common.Log;
using MiteNia.Common.Pattern;
using MiteNia.Common.Util;
using MiteNia.Common.WPF;
using MiteNia.Gestion.Service.Data;
using MiteNia.Gestion.Service.Data.Enum;
using MiteNia.WPF.Gestion.Helper;
using MiteNia.WPF.Gestion.ViewModel.Enum;
using MiteNia.WPF.Gestion.Views.Dialog;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace MiteNia.WPF.Gestion.ViewModel
{
    /// <summary>
    /// Keeps one copy of each piece of per-tab state (rights, list, filter, pagination, selection)
    /// in parallel fields. The Filter and Pagination properties and most commands pick among these
    /// copies with a switch on SelectedTabItem, so a new tab needs a case in each of those switches
    /// as well as its own fields.
    /// </summary>
    class PurchasesViewModel : ViewModelBase
    {
        #region Fields

        #region Rights Field
        /// <summary>
        /// Rights on the whole Purchases feature. CanPrint, CanRemove, CanAdd, CanEdit, CanValidate
        /// and the refund check return false without the matching flag here. CanAdvance and CanPaye
        /// accept either this right or the advance or payment right. CanTransfer does not consult
        /// it.
        /// </summary>
        private FeatureRight _right = new FeatureRight();
        /// <summary>
        /// Per-type rights, replaced in Initialize by GetFeatureRight with the type's feature name
        /// and combined with _right in the can-execute methods. The Read flag also decides, in each
        /// Search*Async and Load_* method, whether the tab's list is fetched at all.
        /// </summary>
        private FeatureRight _orderRight = new FeatureRight();
        private FeatureRight _invoiceRight = new FeatureRight();
        private FeatureRight _receiptRight = new FeatureRight();
        private FeatureRight _haveRight = new FeatureRight();
        private FeatureRight _advanceRight = new FeatureRight();
        private FeatureRight _paymentRight = new FeatureRight();

        #endregion
        #region Lists Field
        /// <summary>
        /// Row lists behind the tab grids. The public properties create them on first read, and
        /// each search replaces the whole collection through the property setter rather than
        /// clearing and refilling it.
        /// </summary>
        private ObservableCollection<SupplierOrderViewModel> _supplierOrderList;
        private ObservableCollection<SupplierInvoiceViewModel> _supplierInvoiceList;
        private ObservableCollection<GoodReceiptViewModel> _goodReceiptList;
        private ObservableCollection<SupplierPaymentViewModel> _supplierPaymentList;
        private ObservableCollection<SupplierAdvanceViewModel> _supplierAdvanceList;
        private ObservableCollection<SupplierHaveViewModel> _supplierHaveList;
        #endregion
        #region Commands Field

        /// <summary>
        /// All commands are created in Initialize and stay null until it runs. Several read a
        /// string CommandParameter: AddCommand and TransferCommand expect an ItemsEnum name,
        /// ValidateCommand expects "Validate" or "UnValidate", SearchCommand treats "Reset"
        /// specially, and RefreshCommand passes its parameter on to Refresh.
        /// </summary>
        public RelayCommand AddCommand { get; set; }
        public RelayCommand EditCommand { get; set; }
        public RelayCommand RefreshCommand { get; set; }
        public RelayCommand ValidateCommand { get; set; }
        public RelayCommand TransferCommand { get; set; }
        public RelayCommand PaymentCommand { get; set; }
        public RelayCommand AdvanceCommand { get; set; }
        public RelayCommand RemoveCommand { get; set; }
        public RelayCommand RefundCommand { get; set; }
        public RelayCommand PrintCommand { get; set; }
        public RelayCommand SearchCommand { get; set; }
        /// <summary>
        /// Built in Initialize without a can-execute delegate, as are RefreshCommand and
        /// SearchCommand.
        /// </summary>
        public RelayCommand PayDeadlineEdiCommand { get; set; }


        #endregion
        #region Filters
        /// <summary>
        /// One filter per tab, so each tab keeps its own criteria across tab switches. The Filter
        /// property exposes the current tab's filter to the view.
        /// </summary>
        private ItemsSearchViewModel _orderFilter;
        private ItemsSearchViewModel _invoiceFilter;
        private ItemsSearchViewModel _goodFilter;
        private ItemsSearchViewModel _haveFilter;
        private ItemsSearchViewModel _advanceFilter;
        private ItemsSearchViewModel _paymentFilter;
        #endregion
        #region Pagination
        /// <summary>
        /// One pager per tab. Initialize subscribes Pagination_Changed to each of them, so a page
        /// change on any pager triggers a search.
        /// </summary>
        private PaginationViewModel _orderPagination;
        private PaginationViewModel _invoicePagination;
        private PaginationViewModel _goodPagination;
        private PaginationViewModel _havePagination;
        private PaginationViewModel _advancePagination;
        private PaginationViewModel _paymentPagination;
        #endregion
        #region Selected Field

        /// <summary>
        /// Backing value for SelectedTabItem. Write it only through that property, so the dependent
        /// notifications and the reload still fire.
        /// </summary>
        private PurchasesTabEnum _selectedTabItem { get; set; }

        /// <summary>
        /// Backing values for the Selected* properties below. Assigning these directly skips the
        /// change notification that bound controls rely on.
        /// </summary>
        public SupplierOrderViewModel _selectedSupplierOrder { get; set; }
        public SupplierInvoiceViewModel _selectedSupplierInvoice { get; set; }
        public GoodReceiptViewModel _selectedGoodReceipt { get; set; }
        public SupplierPaymentViewModel _selectedSupplierPayment { get; set; }
        public SupplierAdvanceViewModel _selectedSupplierAdvance { get; set; }
        public SupplierHaveViewModel _selectedSupplierHave { get; set; }
        #endregion

        #endregion
        #region Properties
        #region Visibility of Controls
        /// <summary>
        /// Collapsed on the payment, advance and have tabs, and visible on every other tab value.
        /// Recomputed on each read; the SelectedTabItem setter raises its change.
        /// </summary>
        public Visibility PaymentVisibility
        {
            get
            {
                return !(SelectedTabItem == PurchasesTabEnum.REGULATIONS || SelectedTabItem == PurchasesTabEnum.DEPOSITES || SelectedTabItem == PurchasesTabEnum.HAVE) ? Visibility.Visible : Visibility.Collapsed;
            }
        }
        public Visibility BtnTransVisibility
        {
            get
            {
                // Reduces to ORDER, INVOICE or GOOD_RECEIPT. The negated conjunction is true
                // exactly when the tab is ORDER or INVOICE, and the second test adds GOOD_RECEIPT.
                return !(SelectedTabItem != PurchasesTabEnum.ORDER && SelectedTabItem != PurchasesTabEnum.INVOICE) || SelectedTabItem == PurchasesTabEnum.GOOD_RECEIPT ? Visibility.Visible : Visibility.Collapsed;
            }
        }
        public Visibility BtnTransInvoiceVisibility
        {
            get
            {
                // Invoice is offered as a transfer target from orders and receipts, matching the
                // CanTransfer branches that need _invoiceRight.Edit.
                return SelectedTabItem == PurchasesTabEnum.ORDER || SelectedTabItem == PurchasesTabEnum.GOOD_RECEIPT ? Visibility.Visible : Visibility.Collapsed;
            }
        }
        public Visibility BtnTransGoodVisibility
        {
            get
            {
                // A good receipt can be produced only from an order.
                return SelectedTabItem == PurchasesTabEnum.ORDER ? Visibility.Visible : Visibility.Collapsed;
            }
        }
        public Visibility BtnTransHaveVisibility
        {
            get
            {
                // A have can be produced only from an invoice; CanTransfer checks _haveRight.Edit
                // for that tab.
                return SelectedTabItem == PurchasesTabEnum.INVOICE ? Visibility.Visible : Visibility.Collapsed;
            }
        }
        #endregion
        #region Filters Property
        public ItemsSearchViewModel Filter
        {
            get
            {
                // Picks the current tab's filter. Any unlisted tab value falls back to the order
                // filter, and before Initialize every branch returns null.
                switch (SelectedTabItem)
                {
                    case PurchasesTabEnum.ORDER:
                        return _orderFilter;
                    case PurchasesTabEnum.INVOICE:
                        return _invoiceFilter;

                    case PurchasesTabEnum.GOOD_RECEIPT:
                        return _goodFilter;

                    case PurchasesTabEnum.HAVE:
                        return _haveFilter;

                    case PurchasesTabEnum.DEPOSITES:
                        return _advanceFilter;

                    case PurchasesTabEnum.REGULATIONS:
                        return _paymentFilter;
                    default:
                        return _orderFilter;

                }
            }
            // The assigned value is ignored. A set only re-raises the change, so the binding
            // rereads the tab-selected filter.
            set
            {
                RaisePropertyChanged("Filter");
            }
        }
        #endregion
        #region Pagination Properties

        public PaginationViewModel Pagination
        {
            get
            {
                // Same per-tab selection as Filter, with the order pager as the fallback.
                switch (SelectedTabItem)
                {
                    case PurchasesTabEnum.ORDER:
                        return _orderPagination;
                    case PurchasesTabEnum.INVOICE:
                        return _invoicePagination;

                    case PurchasesTabEnum.GOOD_RECEIPT:
                        return _goodPagination;

                    case PurchasesTabEnum.HAVE:
                        return _havePagination;

                    case PurchasesTabEnum.DEPOSITES:
                        return _advancePagination;

                    case PurchasesTabEnum.REGULATIONS:
                        return _paymentPagination;
                    default:
                        return _orderPagination;

                }
            }
            // The assigned value is discarded; the setter only notifies so the view rereads the
            // tab's pager.
            set
            {
                RaisePropertyChanged("Pagination");
            }
        }

        #endregion
        #region Selected Properties
        public SupplierInvoiceViewModel SelectedSupplierInvoice
        {
            get
            {
                return _selectedSupplierInvoice;
            }
            set
            {
                _selectedSupplierInvoice = value;
                RaisePropertyChanged("SelectedSupplierInvoice");
            }
        }
        public GoodReceiptViewModel SelectedGoodReceipt
        {
            get
            {
                return _selectedGoodReceipt;
            }
            set
            {
                _selectedGoodReceipt = value;
                RaisePropertyChanged("SelectedGoodReceipt");
            }
        }

        public ObservableCollection<SupplierInvoiceViewModel> SupplierInvoiceList
        {
            get
            {
                // Created on first read, so the event handlers and Refreshitem never get null
                // through this property.
                return _supplierInvoiceList ?? (_supplierInvoiceList = new ObservableCollection<SupplierInvoiceViewModel>());
            }
            set
            {
                _supplierInvoiceList = value;
                RaisePropertyChanged("SupplierInvoiceList");
            }
        }

        public ObservableCollection<GoodReceiptViewModel> GoodReceiptList
        {
            get
            {
                return _goodReceiptList ?? (_goodReceiptList = new ObservableCollection<GoodReceiptViewModel>());
            }
            set
            {
                _goodReceiptList = value;
                RaisePropertyChanged("GoodReceiptList");
            }
        }

        public SupplierOrderViewModel SelectedSupplierOrder
        {
            get
            {
                return _selectedSupplierOrder;
            }
            set
            {
                _selectedSupplierOrder = value;
                RaisePropertyChanged("SelectedSupplierOrder");
            }
        }

        public ObservableCollection<SupplierOrderViewModel> SupplierOrderList
        {
            get
            {
                return _supplierOrderList ?? (_supplierOrderList = new ObservableCollection<SupplierOrderViewModel>());
            }
            set
            {
                _supplierOrderList = value;
                RaisePropertyChanged("SupplierOrderList");
            }
        }

        public SupplierPaymentViewModel SelectedSupplierPayment
        {
            get
            {
                return _selectedSupplierPayment;
            }
            set
            {
                _selectedSupplierPayment = value;
                RaisePropertyChanged("SelectedSupplierPayment");
            }
        }

        public ObservableCollection<SupplierPaymentViewModel> SupplierPaymentList
        {
            get
            {
                return _supplierPaymentList ?? (_supplierPaymentList = new ObservableCollection<SupplierPaymentViewModel>());
            }
            set
            {
                _supplierPaymentList = value;
                RaisePropertyChanged("SupplierPaymentList");
            }
        }

        public SupplierAdvanceViewModel SelectedSupplierAdvance
        {
            get
            {
                return _selectedSupplierAdvance;
            }
            set
            {
                _selectedSupplierAdvance = value;
                RaisePropertyChanged("SelectedSupplierAdvance");
            }
        }

        public ObservableCollection<SupplierAdvanceViewModel> SupplierAdvanceList
        {
            get
            {
                // Unlike the other lists, the first-read branch goes through the property setter,
                // so creating the empty list also raises SupplierAdvanceList change.
                return _supplierAdvanceList ?? (SupplierAdvanceList = new ObservableCollection<SupplierAdvanceViewModel>());
            }
            set
            {
                _supplierAdvanceList = value;
                RaisePropertyChanged("SupplierAdvanceList");
            }
        }
        public SupplierHaveViewModel SelectedSupplierHave
        {
            get
            {
                return _selectedSupplierHave;
            }
            set
            {
                _selectedSupplierHave = value;
                RaisePropertyChanged("SelectedSupplierHave");
            }
        }

        public ObservableCollection<SupplierHaveViewModel> SupplierHaveList
        {
            get
            {
                return _supplierHaveList ?? (_supplierHaveList = new ObservableCollection<SupplierHaveViewModel>());
            }
            set
            {
                _supplierHaveList = value;
                RaisePropertyChanged("SupplierHaveList");
            }
        }

        /// <summary>
        /// The current tab. Every tab-dependent property is computed from this value, so the setter
        /// raises change for each of them itself.
        /// </summary>
        public PurchasesTabEnum SelectedTabItem
        {
            get
            {
                return _selectedTabItem;
            }
            set
            {
                _selectedTabItem = value;

                RaisePropertyChanged("SelectedTabItem");
                RaisePropertyChanged("PaymentVisibility");
                RaisePropertyChanged("BtnTransVisibility");
                RaisePropertyChanged("BtnTransInvoiceVisibility");
                RaisePropertyChanged("BtnTransGoodVisibility");
                RaisePropertyChanged("BtnTransHaveVisibility");
                RaisePropertyChanged("Filter");
                RaisePropertyChanged("Pagination");
                // Refresh(true) loads the new tab only while its list is empty. Returning to a tab
                // therefore keeps its last results and page instead of querying again.
                Refresh(true);

            }
        }
        #endregion
        #endregion

        #region Methodes
        #region ViewModel Initialization
        /// <summary>
        /// Builds commands, filters, pagers and rights, hooks pager and dispatcher events, loads
        /// the order tab, and returns this instance. Run it once: each call adds another
        /// subscription to every event hooked here.
        /// </summary>
        public override object Initialize(Dictionary<string, object> items)
        {

            AddCommand = new RelayCommand(AddNew, CanAdd);
            EditCommand = new RelayCommand(Edit, CanEdit);
            RefreshCommand = new RelayCommand(Refresh);
            ValidateCommand = new RelayCommand(Validate, CanValidate);
            TransferCommand = new RelayCommand(Transfer, CanTransfer);
            SearchCommand = new RelayCommand(SearchAsync);
            PaymentCommand = new RelayCommand(Payment, CanPaye);
            AdvanceCommand = new RelayCommand(Advance, CanAdvance);
            RemoveCommand = new RelayCommand(Remove, CanRemove);
            // Refund is enabled only when both rights allow Edit and the selected have is
            // validated with Status still false. A have whose Status is already true cannot be
            // refunded again.
            RefundCommand = new RelayCommand(Refund, op => _right.Edit && _haveRight.Edit && SelectedSupplierHave != null && SelectedSupplierHave.IsValidated && !SelectedSupplierHave.Status);
            PrintCommand = new RelayCommand(Print, CanPrint);
            PayDeadlineEdiCommand = new RelayCommand(OpenPayDeadline);

            // Goes through the setter, which already calls Refresh(true). At that moment the
            // filters, pagers and rights below still hold their initial values, and the
            // Refresh(true) near the end of this method repeats the load once they are assigned.
            SelectedTabItem = PurchasesTabEnum.ORDER;
            #region Init Filters 
            _orderFilter = new ItemsSearchViewModel(ThirdPartyFamilyTypeEnum.SUPPLIER, ItemsEnum.SupplierOrder);
            _invoiceFilter = new ItemsSearchViewModel(ThirdPartyFamilyTypeEnum.SUPPLIER, ItemsEnum.SupplierInvoice);
            _goodFilter = new ItemsSearchViewModel(ThirdPartyFamilyTypeEnum.SUPPLIER, ItemsEnum.GoodReceipt);
            _haveFilter = new ItemsSearchViewModel(ThirdPartyFamilyTypeEnum.SUPPLIER, ItemsEnum.SupplierHave);
            _advanceFilter = new ItemsSearchViewModel(ThirdPartyFamilyTypeEnum.SUPPLIER, ItemsEnum.SupplierDeposite);
            _paymentFilter = new ItemsSearchViewModel(ThirdPartyFamilyTypeEnum.SUPPLIER, ItemsEnum.SupplierRegulation);
            #endregion
            #region Init Pagination
            // Initialize returns object, hence the as cast. The returned instance is the one
            // stored here and subscribed below.
            _orderPagination = new PaginationViewModel(ItemsEnum.SupplierOrder).Initialize(null) as PaginationViewModel;
            _invoicePagination = new PaginationViewModel(ItemsEnum.SupplierInvoice).Initialize(null) as PaginationViewModel;
            _goodPagination = new PaginationViewModel(ItemsEnum.GoodReceipt).Initialize(null) as PaginationViewModel;
            _havePagination = new PaginationViewModel(ItemsEnum.SupplierHave).Initialize(null) as PaginationViewModel;
            _advancePagination = new PaginationViewModel(ItemsEnum.SupplierDeposite).Initialize(null) as PaginationViewModel;
            _paymentPagination = new PaginationViewModel(ItemsEnum.SupplierRegulation).Initialize(null) as PaginationViewModel;
            #endregion
            #region Init Rights

            // Each right is looked up by its feature name string. These names must match what
            // AppContext.Current knows.
            _right = AppContext.Current.GetFeatureRight("Purchases");
            _orderRight = AppContext.Current.GetFeatureRight("SupplierOrder");
            _invoiceRight = AppContext.Current.GetFeatureRight("SupplierInvoice");
            _receiptRight = AppContext.Current.GetFeatureRight("GoodReceipt");
            _haveRight = AppContext.Current.GetFeatureRight("SupplierHave");
            _advanceRight = AppContext.Current.GetFeatureRight("SupplierAdvance");
            _paymentRight = AppContext.Current.GetFeatureRight("SupplierPayment");
            #endregion

            // Every pager routes to the same handler, which searches the current tab.
            _orderPagination.PropertyChanged += Pagination_Changed;
            _invoicePagination.PropertyChanged += Pagination_Changed;
            _goodPagination.PropertyChanged += Pagination_Changed;
            _havePagination.PropertyChanged += Pagination_Changed;
            _advancePagination.PropertyChanged += Pagination_Changed;
            _paymentPagination.PropertyChanged += Pagination_Changed;


            // Loads the order tab with firstLoad true, so it fetches only if the order list is
            // still empty. Dispatcher subscriptions come after this first load.
            Refresh(true);
            RegisterEvents();
            return this;
        }

        private void OpenPayDeadline(object obj)
        {
            // ShowModal and HideModal bracket the blocking ShowDialog call, so HideModal runs only
            // once the dialog is closed.
            ShowModal();
            Views.PayDeadlineDialog pmDialog = new Views.PayDeadlineDialog();

            pmDialog.ShowDialog();
            HideModal();
        }

        private void Pagination_Changed(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only the Page property leads to a search. Other property changes on a pager,
            // including the Pagination value a search assigns, do nothing here unless they also
            // raise Page.
            if (e.PropertyName == "Page")
            {
                // Searches whichever tab is current, whatever the sender is.
                SearchAsync(null);
            }
        }

        private void RegisterEvents()
        {
            // Subscribes to the shared dispatchers held by SPropertyInstanceManager, so saves made
            // on other screens update rows here. Invoice rows change only through
            // OnPaymentChanged, Refreshitem and this class's own commands.
            SPropertyInstanceManager<EventDispatcher<SupplierOrder>>.Instance.OnItemChanged += OnOrderChanged;
            SPropertyInstanceManager<EventDispatcher<GoodReceipt>>.Instance.OnItemChanged += OnReceiptChanged;
            SPropertyInstanceManager<EventDispatcher<SupplierHave>>.Instance.OnItemChanged += OnHaveChanged;
            SPropertyInstanceManager<EventDispatcher<SupplierAdvance>>.Instance.OnItemChanged += OnAdvanceChanged;
            SPropertyInstanceManager<EventDispatcher<SupplierPayment>>.Instance.OnItemChanged += OnPaymentChanged;
        }

        /// <summary>
        /// Marks each invoice or have referenced by the payment's items through Status. For
        /// example, an Added event whose items include SupplierInvoice 12 sets invoice row 12's
        /// Status to true; any other action on the same payment sets it back to false. Only rows
        /// already in the loaded lists are touched.
        /// </summary>
        private void OnPaymentChanged(object sender, EventArg<SupplierPayment> e)
        {
            if (e.Model == null || e.Model.Items == null)
                return;

            if (e.Model != null && e.Model.Items != null)
            {
                foreach (PaymentItem item in e.Model.Items)
                {
                    if (item.ItemTypeId == ItemsEnum.SupplierInvoice)
                    {
                        SupplierInvoiceViewModel invoice = SupplierInvoiceList?.FirstOrDefault(a => a.Id == item.ItemId);
                        if (invoice != null)
                        {
                            // Any action other than Added, such as Updated or Deleted, sets Status
                            // to false.
                            invoice.Status = e.Action == EventAction.Added;
                        }
                    }
                    else if (item.ItemTypeId == ItemsEnum.SupplierHave)
                    {
                        SupplierHaveViewModel have = SupplierHaveList?.FirstOrDefault(a => a.Id == item.ItemId);
                        if (have != null)
                        {
                            have.Status = e.Action == EventAction.Added;
                        }
                    }
                }
            }
        }

        private void OnAdvanceChanged(object sender, EventArg<SupplierAdvance> e)
        {
            // Returns early when no advance row is loaded, so events that arrive before the first
            // search are dropped. The property getter creates the list, so the null test never
            // fires. Added events are ignored; new rows appear only through a search or
            // Refreshitem.
            if (e.Model == null || SupplierAdvanceList == null || !SupplierAdvanceList.Any())
                return;

            if (e.Action == EventAction.Updated)
            {
                SupplierAdvanceViewModel Advance = SupplierAdvanceList.FirstOrDefault(c => c.Id == e.Model.Id);

                if (Advance != null)
                {
                    // Replaces only the wrapped model. The row object keeps its place in the list,
                    // and a selection that points to it stays valid.
                    Advance.SupplierAdvance = e.Model;
                }

            }
            else if (e.Action == EventAction.Deleted)
            {
                SupplierAdvanceViewModel Advance = SupplierAdvanceList.FirstOrDefault(c => c.Id == e.Model.Id);

                if (Advance != null)
                {
                    // A deleted advance is removed locally. The invoice, order or receipt amounts
                    // tied to it are not adjusted here.
                    SupplierAdvanceList.Remove(Advance);
                }

            }
        }

        private void OnReceiptChanged(object sender, EventArg<GoodReceipt> e)
        {
            // Same pattern as OnAdvanceChanged, applied to good receipt rows.
            if (e.Model == null || GoodReceiptList == null || !GoodReceiptList.Any())
                return;

            if (e.Action == EventAction.Updated)
            {
                GoodReceiptViewModel Receipt = GoodReceiptList.FirstOrDefault(c => c.Id == e.Model.Id);

                if (Receipt != null)
                {
                    Receipt.GoodReceipt = e.Model;
                }

            }
            else if (e.Action == EventAction.Deleted)
            {
                GoodReceiptViewModel Receipt = GoodReceiptList.FirstOrDefault(c => c.Id == e.Model.Id);

                if (Receipt != null)
                {
                    GoodReceiptList.Remove(Receipt);
                }

            }
        }

        private void OnOrderChanged(object sender, EventArg<SupplierOrder> e)
        {
            // Same pattern as OnAdvanceChanged, applied to supplier order rows.
            if (e.Model == null || SupplierOrderList == null || !SupplierOrderList.Any())
                return;

            if (e.Action == EventAction.Updated)
            {
                SupplierOrderViewModel Order = SupplierOrderList.FirstOrDefault(c => c.Id == e.Model.Id);

                if (Order != null)
                {
                    Order.SupplierOrder = e.Model;
                }

            }
            else if (e.Action == EventAction.Deleted)
            {
                SupplierOrderViewModel Order = SupplierOrderList.FirstOrDefault(c => c.Id == e.Model.Id);

                if (Order != null)
                {
                    SupplierOrderList.Remove(Order);
                }

            }
        }

        private void OnHaveChanged(object sender, EventArg<SupplierHave> e)
        {
            // Same pattern as OnAdvanceChanged. Refund dispatches Updated for the have it saves,
            // so that path arrives here in this same instance.
            if (e.Model == null || SupplierHaveList == null || !SupplierHaveList.Any())
                return;

            if (e.Action == EventAction.Updated)
            {
                SupplierHaveViewModel Have = SupplierHaveList.FirstOrDefault(c => c.Id == e.Model.Id);

                if (Have != null)
                {
                    Have.SupplierHave = e.Model;
                }

            }
            else if (e.Action == EventAction.Deleted)
            {
                SupplierHaveViewModel Have = SupplierHaveList.FirstOrDefault(c => c.Id == e.Model.Id);

                if (Have != null)
                {
                    SupplierHaveList.Remove(Have);
                }

            }
        }

        #endregion

        #region Commands
        /// <summary>
        /// Command handler declared async void, so nothing awaits it and failures must be caught
        /// here. The loading indicator starts before the tab switch and stops after the catch.
        /// </summary>
        private async void Print(object obj)
        {
            try
            {
                StartLoading();
                switch (SelectedTabItem)
                {
                    case PurchasesTabEnum.ORDER:
                        // LoadItemsAsync runs before Print, so the printout is built after the
                        // row's items have been fetched. The same two steps apply to each document
                        // tab.
                        await SelectedSupplierOrder.LoadItemsAsync();
                        SelectedSupplierOrder.Print(null);
                        break;
                    case PurchasesTabEnum.INVOICE:
                        await SelectedSupplierInvoice.LoadItemsAsync();
                        SelectedSupplierInvoice.Print(null);
                        break;
                    case PurchasesTabEnum.GOOD_RECEIPT:
                        await SelectedGoodReceipt.LoadItemsAsync();
                        SelectedGoodReceipt.Print(null);
                        break;
                    case PurchasesTabEnum.HAVE:
                        await SelectedSupplierHave.LoadItemsAsync();
                        SelectedSupplierHave.Print(null);
                        break;
                    // The advance and payment tabs fall through without printing.
                    case PurchasesTabEnum.DEPOSITES:
                        break;
                    case PurchasesTabEnum.REGULATIONS:
                        break;
                    default:
                        break;
                }
            }
            catch (System.Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
                Utility.AlerteError("L'operation n'a pas réussi, Merci de contactez l'administrateur svp !!!");
            }
            // Placed after the catch so it runs on success and on a caught failure alike.
            EndLoading();
        }
        private bool CanPrint(object obj)
        {
            // Printing needs both the Purchases print right and the print right of the current
            // tab's type, plus a selected row.
            if (!_right.Print)
                return false;
            switch (SelectedTabItem)
            {
                case PurchasesTabEnum.ORDER:
                    return SelectedSupplierOrder != null && _orderRight.Print;
                case PurchasesTabEnum.INVOICE:
                    return SelectedSupplierInvoice != null && _invoiceRight.Print;
                case PurchasesTabEnum.GOOD_RECEIPT:
                    return SelectedGoodReceipt != null && _receiptRight.Print;
                case PurchasesTabEnum.HAVE:
                    return SelectedSupplierHave != null && _haveRight.Print;
                case PurchasesTabEnum.DEPOSITES:
                    return SelectedSupplierAdvance != null && _advanceRight.Print;
                case PurchasesTabEnum.REGULATIONS:
                    return SelectedSupplierPayment != null && _paymentRight.Print;
                default:
                    return false;
            }
        }

        private bool CanRemove(object obj)
        {
            // On the four document tabs a validated piece cannot be removed; it must be
            // unvalidated first. Advances and payments have no validation test, only the delete
            // right.
            if (!_right.Delete)
                return false;
            switch (SelectedTabItem)
            {
                case PurchasesTabEnum.ORDER:
                    return SelectedSupplierOrder != null && !SelectedSupplierOrder.IsValidated && _orderRight.Delete;
                case PurchasesTabEnum.INVOICE:
                    return SelectedSupplierInvoice != null && !SelectedSupplierInvoice.IsValidated && _invoiceRight.Delete;
                case PurchasesTabEnum.GOOD_RECEIPT:
                    return SelectedGoodReceipt != null && !SelectedGoodReceipt.IsValidated && _receiptRight.Delete;
                case PurchasesTabEnum.HAVE:
                    return SelectedSupplierHave != null && !SelectedSupplierHave.IsValidated && _haveRight.Delete;
                case PurchasesTabEnum.DEPOSITES:
                    return SelectedSupplierAdvance != null && _advanceRight.Delete;
                case PurchasesTabEnum.REGULATIONS:
                    return SelectedSupplierPayment != null && _paymentRight.Delete;

                default:
                    return false;
            }
        }

        private bool CanAdd(object target)
        {
            if (!_right.Edit)
                return false;

            // The target is an ItemsEnum name from the button's CommandParameter. If parsing
            // fails, type keeps the enum's default value and the switch decides on that value.
            // SupplierDeposite has no case, so adding an advance from here always returns false.
            if (target is string)
            {
                ItemsEnum type;
                System.Enum.TryParse(target as string, out type);
                switch (type)
                {
                    case ItemsEnum.SupplierOrder:
                        return _orderRight.Edit;
                    case ItemsEnum.SupplierInvoice:
                        return _invoiceRight.Edit;
                    case ItemsEnum.GoodReceipt:
                        return _receiptRight.Edit;
                    case ItemsEnum.SupplierHave:
                        return _haveRight.Edit;
                    case ItemsEnum.SupplierRegulation:
                        return _paymentRight.Edit;
                    default:
                        break;
                }
            }

            return false;
        }



        /// <summary>
        /// Asks for confirmation first. If the have is linked to an invoice whose Status is true,
        /// it opens a payment dialog for the have and returns. Otherwise it marks the have's Status
        /// true, saves it and broadcasts the change.
        /// </summary>
        private async void Refund(object obj)
        {


            if (!Utility.AlerteQuestion("êtes-vous sûr pour que cet avoir est remboursé ?"))
                return;

            try
            {
                // The linked invoice is fetched from the service, so this check does not depend on
                // the invoice tab having been loaded.
                if (SelectedSupplierHave.InvoiceId != null)
                {
                    ServiceMessage<SupplierInvoice> invoiceResult = await AppContext.Current.GetSupplierInvoicesAsync(SelectedSupplierHave.InvoiceId);
                    SupplierInvoice invoice = invoiceResult?.List?.FirstOrDefault();

                    // When the invoice already has Status set, the have model is placed under
                    // Sales.SelectedSupplierHave and a new payment dialog opens. The method then
                    // returns without saving the have.
                    if (invoice != null && invoice.Status)
                    {
                        ShowModal();
                        Utility.Set(AppContext.Items, "Sales.SelectedSupplierHave", SelectedSupplierHave.SupplierHave);
                        PaymentViewDialog pmDialog = new PaymentViewDialog(new SupplierPaymentViewModel());

                        pmDialog.ShowDialog();
                        HideModal();

                        return;
                    }
                }


                // Status is set on the row first, then its model is saved. The Dispatch call
                // reaches OnHaveChanged here and any other subscriber with an Updated action.
                SelectedSupplierHave.Status = true;
                await AppContext.Current.SaveSupplierHaveAsync(SelectedSupplierHave.SupplierHave);
                SPropertyInstanceManager<EventDispatcher<SupplierHave>>.Instance.Dispatch(SelectedSupplierHave.SupplierHave, EventAction.Updated);
                Utility.AlerteSuccess("votre operation a bien réussi");

            }
            catch (System.Exception ex)
            {
                // Failures are logged only; no alert is shown to the user.
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
            }


        }

        /// <summary>
        /// Deletes the selected piece of the current tab on the service after confirmation. On
        /// success it removes the row and undoes local links: it drops linked advance rows, clears
        /// IsTransferred on the source piece, or lowers the advance total on the linked piece.
        /// </summary>
        private async void Remove(object obj)
        {
            try
            {
                StartLoading();
                switch (SelectedTabItem)
                {
                    case PurchasesTabEnum.ORDER:
                        if (Utility.AlerteQuestion("êtes-vous sûr pour supprimer cette commande ?"))
                        {
                            // A false result means the service refused the delete, and the message
                            // then assumes the order was already transferred.
                            if (await AppContext.Current.DeleteSupplierOrderAsync(SelectedSupplierOrder.Id))
                            {
                                // Advance rows tied to the deleted order are matched by OrderId
                                // and removed locally. Only rows in the loaded advance page are
                                // affected.
                                List<SupplierAdvanceViewModel> advances = SupplierAdvanceList?.Where(a => a.OrderId == SelectedSupplierOrder.Id)?.ToList();

                                if (advances != null && advances.Any())
                                {
                                    foreach (var item in advances)
                                        SupplierAdvanceList.Remove(item);
                                }

                                // Removing the selected row leaves SelectedSupplierOrder pointing
                                // at that object until the grid's selection changes it.
                                SupplierOrderList.Remove(SelectedSupplierOrder);
                                Utility.AlerteSuccess("votre operation a bien réussi");
                            }
                            else
                            {
                                Utility.AlerteError("Cette commande est déjà transferée en bon réception/facture, impossible de la supprimer");
                            }

                        }
                        break;
                    case PurchasesTabEnum.INVOICE:
                        if (Utility.AlerteQuestion("êtes-vous sûr pour supprimer cette facture ?"))
                        {
                            if (await AppContext.Current.DeleteSupplierInvoiceAsync(SelectedSupplierInvoice.Id))
                            {
                                List<SupplierAdvanceViewModel> advances = SupplierAdvanceList?.Where(a => a.InvoiceId == SelectedSupplierInvoice.Id)?.ToList();

                                if (advances != null && advances.Any())
                                {
                                    foreach (var item in advances)
                                    {
                                        SupplierAdvanceList.Remove(item);
                                    }

                                }
                                // ReceiptId is tested first, so an invoice linked to both a
                                // receipt and an order reopens only the receipt for transfer.
                                if (SelectedSupplierInvoice.ReceiptId != null)
                                {
                                    var receipt = GoodReceiptList?.FirstOrDefault(a => a.Id == SelectedSupplierInvoice.ReceiptId);
                                    if (receipt != null)
                                    {
                                        receipt.IsTransferred = false;
                                    }

                                }
                                else if (SelectedSupplierInvoice.OrderId != null)
                                {
                                    var order = SupplierOrderList?.FirstOrDefault(a => a.Id == SelectedSupplierInvoice.OrderId);
                                    if (order != null)
                                    {
                                        order.IsTransferred = false;
                                    }
                                }
                                SupplierInvoiceList.Remove(SelectedSupplierInvoice);
                                Utility.AlerteSuccess("votre operation a bien réussi");
                            }
                            else
                            {
                                Utility.AlerteError("Cette commande est déjà transferée en avoir, impossible de la supprimer");
                            }
                        }
                        break;
                    case PurchasesTabEnum.GOOD_RECEIPT:
                        if (Utility.AlerteQuestion("êtes-vous sûr pour supprimer ce bon de réception ?"))
                        {
                            if (await AppContext.Current.DeleteGoodReceiptAsync(SelectedGoodReceipt.Id))
                            {
                                List<SupplierAdvanceViewModel> advances = SupplierAdvanceList?.Where(a => a.ReceiptId == SelectedGoodReceipt.Id)?.ToList();

                                if (advances != null && advances.Any())
                                {
                                    foreach (var item in advances)
                                    {
                                        SupplierAdvanceList.Remove(item);
                                    }

                                }

                                // Deleting a receipt made from an order clears the order's
                                // IsTransferred flag, so CanTransfer can enable the order again.
                                if (SelectedGoodReceipt.OrderId != null)
                                {
                                    var order = SupplierOrderList?.FirstOrDefault(a => a.Id == SelectedGoodReceipt.OrderId);
                                    if (order != null)
                                    {
                                        order.IsTransferred = false;
                                    }
                                }
                                GoodReceiptList.Remove(SelectedGoodReceipt);
                                Utility.AlerteSuccess("votre operation a bien réussi");
                            }
                            else
                            {
                                Utility.AlerteError("Ce bon de réception est déjà transferé en facture, impossible du supprimer");
                            }
                        }
                        break;
                    case PurchasesTabEnum.HAVE:
                        if (Utility.AlerteQuestion("êtes-vous sûr pour supprimer cet avoir ?"))
                        {
                            if (await AppContext.Current.DeleteSupplierHaveAsync(SelectedSupplierHave.Id))
                            {
                                // Deleting a have made from an invoice reopens that invoice for
                                // transfer. A refused delete shows no message on this tab.
                                if (SelectedSupplierHave.InvoiceId != null)
                                {
                                    var invoice = SupplierInvoiceList?.FirstOrDefault(a => a.Id == SelectedSupplierHave.InvoiceId);
                                    if (invoice != null)
                                        invoice.IsTransferred = false;

                                }
                                SupplierHaveList.Remove(SelectedSupplierHave);
                                Utility.AlerteSuccess("votre operation a bien réussi");
                            }


                        }
                        break;
                    case PurchasesTabEnum.REGULATIONS:
                        if (Utility.AlerteQuestion("êtes-vous sûr pour supprimer ce règlement ?"))
                        {
                            // A refused payment delete shows no message either.
                            if (await AppContext.Current.DeleteSupplierPaymentAsync(SelectedSupplierPayment.Id))
                            {
                                SupplierPaymentList.Remove(SelectedSupplierPayment);
                                Utility.AlerteSuccess("votre operation a bien réussi");
                            }
                        }
                        break;

                    case PurchasesTabEnum.DEPOSITES:
                        if (Utility.AlerteQuestion("êtes-vous sûr pour supprimer cet avance ?"))
                        {
                            if (await AppContext.Current.DeleteSupplierAdvanceAsync(SelectedSupplierAdvance.Id))
                            {

                                // The advance's links are checked in the order invoice, then
                                // order, then receipt, and only the first one set is adjusted.
                                if (SelectedSupplierAdvance.InvoiceId != null)
                                {
                                    var invoice = SupplierInvoiceList.FirstOrDefault(a => a.Id == SelectedSupplierAdvance.InvoiceId);
                                    if (invoice != null)
                                    {
                                        // Subtracts the advance and clamps the result at zero. For
                                        // example, 800 - 500 leaves 300, while 300 - 500 gives
                                        // -200, which is stored as 0.
                                        invoice.AdvancePayment -= SelectedSupplierAdvance.Value;
                                        invoice.AdvancePayment = invoice.AdvancePayment >= 0 ? invoice.AdvancePayment : 0;
                                    }
                                }
                                else if (SelectedSupplierAdvance.OrderId != null)
                                {
                                    var order = SupplierOrderList.FirstOrDefault(a => a.Id == SelectedSupplierAdvance.OrderId);
                                    if (order != null)
                                    {
                                        order.AdvancePayment -= SelectedSupplierAdvance.Value;
                                        order.AdvancePayment = order.AdvancePayment >= 0 ? order.AdvancePayment : 0;
                                    }
                                }
                                else if (SelectedSupplierAdvance.ReceiptId != null)
                                {
                                    var receipt = GoodReceiptList.FirstOrDefault(a => a.Id == SelectedSupplierAdvance.ReceiptId);
                                    if (receipt != null)
                                    {
                                        receipt.AdvancePayment -= SelectedSupplierAdvance.Value;
                                        receipt.AdvancePayment = receipt.AdvancePayment >= 0 ? receipt.AdvancePayment : 0;
                                    }
                                }

                                SupplierAdvanceList.Remove(SelectedSupplierAdvance);
                                Utility.AlerteSuccess("votre operation a bien réussi");
                            }


                        }
                        break;
                    default:
                        break;
                }
            }
            catch (System.Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
                // The same generic alert covers every tab's failure. The exception detail goes
                // only to the log.
                Utility.AlerteError("L'operation n'a pas réussi, Merci de contactez l'administrateur svp !!!");
            }
            EndLoading();
        }
        private bool CanAdvance(object obj)
        {
            // False only when neither the Purchases right nor the advance right allows Edit;
            // either one is enough.
            if (!_right.Edit && !_advanceRight.Edit)
                return false;

            switch (SelectedTabItem)
            {
                case PurchasesTabEnum.ORDER:

                    // An advance can be taken on any validated order or receipt, but on an invoice
                    // only while its Status is false.
                    return SelectedSupplierOrder != null && SelectedSupplierOrder.IsValidated;

                case PurchasesTabEnum.INVOICE:

                    return SelectedSupplierInvoice != null && SelectedSupplierInvoice.IsValidated && !SelectedSupplierInvoice.Status;

                case PurchasesTabEnum.GOOD_RECEIPT:

                    return SelectedGoodReceipt != null && SelectedGoodReceipt.IsValidated;

                default:
                    return false;

            }
        }

        /// <summary>
        /// Leaves the selected document model in AppContext.Items under the current tab's key, then
        /// opens the advance dialog. Other tabs store nothing but still open the dialog.
        /// </summary>
        private void Advance(object obj)
        {
            try
            {
                ShowModal();
                switch (SelectedTabItem)
                {
                    case PurchasesTabEnum.ORDER:
                        Utility.Set(AppContext.Items, "Purchases.SelectedOrder", SelectedSupplierOrder.SupplierOrder);
                        break;
                    case PurchasesTabEnum.INVOICE:
                        Utility.Set(AppContext.Items, "Purchases.SelectedInvoice", SelectedSupplierInvoice.SupplierInvoice);
                        break;
                    case PurchasesTabEnum.GOOD_RECEIPT:
                        Utility.Set(AppContext.Items, "Purchases.SelectedReceipt", SelectedGoodReceipt.GoodReceipt);
                        break;
                }
                // The dialog gets a new SupplierAdvanceViewModel. The document chosen above is
                // reachable only through the AppContext.Items key.
                Views.Dialog.AdvanceViewDialog advanceDialog = new Views.Dialog.AdvanceViewDialog(new SupplierAdvanceViewModel());

                advanceDialog.ShowDialog();
                // Re-searches the current tab after the dialog closes, with the same filter and
                // page.
                Refresh(false);
            }
            catch (System.Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
            }
            HideModal();
        }

        private bool CanPaye(object obj)
        {
            if (!_right.Edit && !_paymentRight.Edit)
                return false;
            // Payment is allowed only on the invoice tab, for a validated invoice whose Status is
            // still false.
            return SelectedSupplierInvoice != null && SelectedSupplierInvoice.IsValidated && SelectedTabItem == PurchasesTabEnum.INVOICE && !SelectedSupplierInvoice.Status;
        }

        private void Payment(object obj)
        {
            try
            {
                ShowModal();

                // The invoice model, not its row view model, is stored under
                // Purchases.SelectedInvoice before the payment dialog opens. Nothing is refreshed
                // afterwards; rows change through OnPaymentChanged.
                Utility.Set(AppContext.Items, "Purchases.SelectedInvoice", SelectedSupplierInvoice.SupplierInvoice);
                PaymentViewDialog pmDialog = new PaymentViewDialog(new SupplierPaymentViewModel());

                pmDialog.ShowDialog();
            }
            catch (System.Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
            }
            HideModal();
        }

        /// <summary>
        /// Creates a new piece of type Itarget from the selected row of the current tab through
        /// AppContext.Current.Transfer. It then reloads the target list, marks the source row
        /// transferred, and offers to open the new piece.
        /// </summary>
        private async void Transfer(object Itarget)
        {
            try
            {
                StartLoading();
                if (Itarget is string)
                {
                    List<string> msg = new List<string>();
                    string Isource = string.Empty;
                    // On any tab other than the three document tabs, Isource stays empty and id
                    // stays 0. Parsing the empty name fails, so nothing is sent.
                    int id = 0;
                    switch (SelectedTabItem)
                    {
                        case PurchasesTabEnum.ORDER:
                            Isource = nameof(ItemsEnum.SupplierOrder);
                            id = SelectedSupplierOrder.Id;
                            break;
                        case PurchasesTabEnum.INVOICE:
                            Isource = nameof(ItemsEnum.SupplierInvoice);
                            id = SelectedSupplierInvoice.Id;
                            break;
                        case PurchasesTabEnum.GOOD_RECEIPT:
                            Isource = nameof(ItemsEnum.GoodReceipt);
                            id = SelectedGoodReceipt.Id;
                            break;

                    }
                    ItemsEnum source;
                    ItemsEnum target;
                    if (System.Enum.TryParse(Isource, out source) && System.Enum.TryParse(Itarget as string, out target))
                    {
                        // The service returns a list of messages. The first is shown in the
                        // question below, and the last is passed to AppHelper.OpenItem with the
                        // target type.
                        msg = await AppContext.Current.Transfer(id, source, target);
                        // Reloads the target list with firstLoad false, which forces a search even
                        // when that tab is not current. The Load_* methods are async void, so this
                        // method continues without waiting for the reload.
                        switch (target)
                        {
                            case ItemsEnum.SupplierOrder:
                                Load_SupplierOrder(false);
                                break;
                            case ItemsEnum.SupplierInvoice:
                                Load_SupplierInvoice(false);
                                break;
                            case ItemsEnum.GoodReceipt:
                                Load_GoodReceipt(false);
                                break;
                            default:
                                break;
                        }
                        // Marks the source row locally. CanTransfer and CanValidate then disable
                        // further transfer and validation on it without a reload.
                        switch (source)
                        {
                            case ItemsEnum.SupplierOrder:
                                SelectedSupplierOrder.IsTransferred = true;
                                break;
                            case ItemsEnum.SupplierInvoice:
                                SelectedSupplierInvoice.IsTransferred = true;
                                break;
                            case ItemsEnum.GoodReceipt:
                                SelectedGoodReceipt.IsTransferred = true;
                                break;
                            default:
                                break;
                        }
                        if (Utility.AlerteQuestion(msg.FirstOrDefault() + ", Voulez-vous ouvrir cette pièce ?"))
                        {
                            AppHelper.OpenItem(msg.LastOrDefault(), target);
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Errors here show their own message and are not logged.
                Utility.AlerteError(ex.Message);
            }
            EndLoading();
        }
        private bool CanTransfer(object obj)
        {
            // Transfer needs a validated source that is not yet transferred, plus edit rights on a
            // possible target type. From an order either the invoice or the receipt right is
            // enough.
            switch (SelectedTabItem)
            {
                case PurchasesTabEnum.ORDER:
                    return SelectedSupplierOrder != null && SelectedSupplierOrder.IsValidated && (_invoiceRight.Edit || _receiptRight.Edit) && !SelectedSupplierOrder.IsTransferred;
                case PurchasesTabEnum.INVOICE:
                    return SelectedSupplierInvoice != null && SelectedSupplierInvoice.IsValidated && _haveRight.Edit && !SelectedSupplierInvoice.IsTransferred;
                case PurchasesTabEnum.GOOD_RECEIPT:
                    return SelectedGoodReceipt != null && SelectedGoodReceipt.IsValidated && _invoiceRight.Edit && !SelectedGoodReceipt.IsTransferred;
                default:
                    return false;

            }
        }

        #region Validation Purshase item
        /// <summary>
        /// The parameter "Validate" validates the current row; any other value, including
        /// "UnValidate", unvalidates it. Stock and quantity checks run first and can throw before
        /// anything is saved.
        /// </summary>
        private async void Validate(object name)
        {
            bool _validate = name as string == "Validate";
            string action = _validate ? "valider" : "dévalider";
            StartLoading();
            try
            {
                switch (SelectedTabItem)
                {

                    case PurchasesTabEnum.GOOD_RECEIPT:
                        if (Utility.AlerteQuestion($"êtes-vous sûr pour {action} ce bon de réception"))
                        {
                            if (!_validate)
                            {
                                // Only unvalidating a receipt runs the stock check. Validating one
                                // goes straight to save.
                                await SelectedGoodReceipt.CheckStock();
                            }
                            SelectedGoodReceipt.IsValidated = _validate;
                            // The model returned by the save replaces the row's model, so the row
                            // shows what the service returned.
                            SelectedGoodReceipt.GoodReceipt = await AppContext.Current.SaveGoodReceiptAsync(SelectedGoodReceipt.GoodReceipt);
                            Utility.AlerteSuccess($"Le Bon de réception N° {SelectedGoodReceipt.Number} est bien validé");
                        }
                        break;
                    case PurchasesTabEnum.INVOICE:
                        if (Utility.AlerteQuestion($"êtes-vous sûr pour {action} cette facture"))
                        {
                            if (_validate)
                            {
                                // Validating an invoice runs Quantity_Check. An
                                // InvalidOperationException thrown from here leads to the catch
                                // below, which offers to open the linked receipt.
                                await SelectedSupplierInvoice.Quantity_Check();
                            }
                            else if (SelectedSupplierInvoice.ReceiptId == null)
                            {
                                // Unvalidating an invoice that came from a receipt skips the stock
                                // check.
                                await SelectedSupplierInvoice.CheckStock();
                            }
                            SelectedSupplierInvoice.IsValidated = _validate;
                            SelectedSupplierInvoice.SupplierInvoice = await AppContext.Current.SaveSupplierInvoiceAsync(SelectedSupplierInvoice.SupplierInvoice);
                            Utility.AlerteSuccess($"La Facture N° {SelectedSupplierInvoice.Number} est bien validée");
                        }
                        break;
                    case PurchasesTabEnum.ORDER:
                        if (Utility.AlerteQuestion($"êtes-vous sûr pour {action} cette commande"))
                        {
                            SelectedSupplierOrder.IsValidated = _validate;
                            SelectedSupplierOrder.SupplierOrder = await AppContext.Current.SaveSupplierOrderAsync(SelectedSupplierOrder.SupplierOrder);
                            Utility.AlerteSuccess($"La commande N° {SelectedSupplierOrder.Number} est bien validée");
                        }
                        break;
                    case PurchasesTabEnum.HAVE:
                        if (Utility.AlerteQuestion($"êtes-vous sûr pour {action} cet avoir"))
                        {
                            if (_validate)
                            {
                                // Unlike receipts, haves run the stock check when being validated.
                                // Unvalidating goes straight to save.
                                await SelectedSupplierHave.CheckStock();
                            }
                            SelectedSupplierHave.IsValidated = _validate;
                            SelectedSupplierHave.SupplierHave = await AppContext.Current.SaveSupplierHaveAsync(SelectedSupplierHave.SupplierHave);
                            Utility.AlerteSuccess($"L'avoir N° {SelectedSupplierHave.Number} est bien validé");
                        }

                        break;
                    default:
                        break;
                }



            }
            catch (System.InvalidOperationException ex)
            {
                Utility.AlerteError(ex.Message);
                // This handler reads the selected invoice whatever the tab. When the invoice has a
                // receipt and the user agrees, the receipt is fetched and opened in the receipt
                // editor.
                if (SelectedSupplierInvoice.ReceiptId != null && Utility.AlerteQuestion("Es que vous voulez mettre à jour le bon de réception ?"))
                {
                    ServiceMessage<GoodReceipt> result = await AppContext.Current.GetGoodReceiptsAsync(SelectedSupplierInvoice.ReceiptId);
                    GoodReceipt receipt = result?.List?.FirstOrDefault();
                    if (receipt != null)
                    {
                        // The receipt is stored wrapped in a GoodReceiptViewModel under the same
                        // key that Advance fills with the bare model.
                        Utility.Set(AppContext.Items, "Purchases.SelectedReceipt", new GoodReceiptViewModel(receipt));
                        AppContext.AppViewModel.OpenCommand.Execute("GoodReceipt");

                    }


                }
            }
            catch (MiteNiaStockNotEnoughException ex)
            {
                Utility.AlerteError(ex.Message);
            }
            catch (MiteNiaNonSaveException ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
                // The service signals an invalid stock state through the exact message
                // "Invalid_Stock_State". Any other message gets the generic alert.
                if (ex.Message.Equals("Invalid_Stock_State")) Utility.AlerteError("L'état du stock ne permet pas de dévalider cette pièce");
                else Utility.AlerteError("L'operation n'a pas réussi, Merci de contactez l'administrateur svp !!!");
            }
            catch (System.Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
                Utility.AlerteError("L'operation n'a pas réussi, Merci de contactez l'administrateur svp !!!");
            }

            // Runs after every catch clause. A failure inside a catch body would skip it.
            EndLoading();
        }
        #endregion
        private async void SearchAsync(object name)
        {
            try
            {
                StartLoading();

                // "Reset" clears the current tab's filter before the search, so the reset search
                // returns that tab's unfiltered results.
                if ((name as string) == "Reset")
                {
                    Filter.Reset();
                }

                switch (SelectedTabItem)
                {
                    case PurchasesTabEnum.ORDER:

                        await SearchOrdersAsync();

                        break;
                    case PurchasesTabEnum.INVOICE:

                        await SearchInvoicesAsync();

                        break;

                    case PurchasesTabEnum.GOOD_RECEIPT:

                        await SearchGoodsAsync();

                        break;

                    case PurchasesTabEnum.HAVE:

                        await SearchHavesAsync();

                        break;

                    case PurchasesTabEnum.DEPOSITES:

                        await SearchAdvancesAsync();

                        break;

                    case PurchasesTabEnum.REGULATIONS:

                        await SearchPaymentsAsync();

                        break;

                    default:
                        break;

                }
                // Renotifies Pagination so the pager bound to the current tab rereads the values
                // the search just stored.
                RaisePropertyChanged("Pagination");

            }
            catch (System.Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);

            }
            EndLoading();
        }


        /// <summary>
        /// Queries orders with the order filter and the order pager's current page, then replaces
        /// the list and stores the returned pagination. It does nothing without the Read right.
        /// </summary>
        private async System.Threading.Tasks.Task SearchOrdersAsync()
        {

            if (!_orderRight.Read)
                return;

            // The supplier criterion is the filter's selected third cast to Supplier. Any other
            // third type, or none, passes null.
            ServiceMessage<SupplierOrder> result = await AppContext.Current.GetSupplierOrdersAsync(
                keyword: _orderFilter.Keywords,
                statusId: _orderFilter.StatusId,
                supplierId: (_orderFilter.SelectedThird as Supplier)?.Id,
                startDate: _orderFilter.GetStartDate(),
                endDate: _orderFilter.GetEndDate(),
                page: _orderPagination.Page);

            // Each model is wrapped in a new row view model, and a new collection is assigned
            // through the setter, which raises the change the grid binds to. The old rows,
            // including the selected one, are dropped from the list.
            SupplierOrderList = new ObservableCollection<SupplierOrderViewModel>(result.List.ConvertAll(a => new SupplierOrderViewModel(a)) ?? new List<SupplierOrderViewModel>());
            // The stored pagination reflects the page the service returned.
            _orderPagination.Pagination = result.Pagination;
        }

        private async System.Threading.Tasks.Task SearchInvoicesAsync()
        {
            if (!_invoiceRight.Read)
                return;

            // Same flow as SearchOrdersAsync, with the invoice filter and pager.
            ServiceMessage<SupplierInvoice> result = await AppContext.Current.GetSupplierInvoicesAsync(
                keyword: _invoiceFilter.Keywords,
                statusId: _invoiceFilter.StatusId,
                supplierId: (_invoiceFilter.SelectedThird as Supplier)?.Id,
                startDate: _invoiceFilter.GetStartDate(),
                endDate: _invoiceFilter.GetEndDate(),
                page: _invoicePagination.Page);
            SupplierInvoiceList = new ObservableCollection<SupplierInvoiceViewModel>(result.List.ConvertAll(a => new SupplierInvoiceViewModel(a)) ?? new List<SupplierInvoiceViewModel>());
            _invoicePagination.Pagination = result.Pagination;
        }

        private async System.Threading.Tasks.Task SearchGoodsAsync()
        {
            if (!_receiptRight.Read)
                return;

            // Same flow as SearchOrdersAsync, with the receipt filter and pager.
            ServiceMessage<GoodReceipt> result = await AppContext.Current.GetGoodReceiptsAsync(
                keyword: _goodFilter.Keywords,
                statusId: _goodFilter.StatusId,
                supplierId: (_goodFilter.SelectedThird as Supplier)?.Id,
                startDate: _goodFilter.GetStartDate(),
                endDate: _goodFilter.GetEndDate(),
                page: _goodPagination.Page);

            GoodReceiptList = new ObservableCollection<GoodReceiptViewModel>(result.List.ConvertAll(a => new GoodReceiptViewModel(a)) ?? new List<GoodReceiptViewModel>());
            _goodPagination.Pagination = result.Pagination;
        }
        private async System.Threading.Tasks.Task SearchHavesAsync()
        {
            if (!_haveRight.Read)
                return;

            // This service call takes positional arguments, with null in the first and seventh
            // places, and it is the only search here that passes a page size, 200.
            ServiceMessage<SupplierHave> result = await AppContext.Current.GetSupplierHavesAsync(
                null,
                _haveFilter.Keywords,
                _haveFilter.GetStartDate(),
                _haveFilter.GetEndDate(),
                (_haveFilter.SelectedThird as Supplier)?.Id,
                _haveFilter.StatusId,
                null,
                page: _havePagination.Page,
                size: 200);
            SupplierHaveList = new ObservableCollection<SupplierHaveViewModel>(result.List.ConvertAll(a => new SupplierHaveViewModel(a)) ?? new List<SupplierHaveViewModel>());
            _havePagination.Pagination = result.Pagination;
        }
        private async System.Threading.Tasks.Task SearchAdvancesAsync()
        {
            if (!_advanceRight.Read)
                return;

            // The advance search takes no status criterion, unlike the document searches.
            ServiceMessage<SupplierAdvance> result = await AppContext.Current.GetSupplierAdvancesAsync(
                keyword: _advanceFilter.Keywords,
                startDate: _advanceFilter.GetStartDate(),
                endDate: _advanceFilter.GetEndDate(),
                supplierId: (_advanceFilter.SelectedThird as Supplier)?.Id,
                page: _advancePagination.Page);

            SupplierAdvanceList = new ObservableCollection<SupplierAdvanceViewModel>(result.List.ConvertAll(a => new SupplierAdvanceViewModel(a)) ?? new List<SupplierAdvanceViewModel>());
            _advancePagination.Pagination = result.Pagination;
        }

        private async System.Threading.Tasks.Task SearchPaymentsAsync()
        {
            if (!_paymentRight.Read)
                return;

            // The payment search also filters on deadline dates and payment mode, which the other
            // tabs do not use.
            ServiceMessage<SupplierPayment> result = await AppContext.Current.GetSupplierPaymentsAsync(
                keyword: _paymentFilter.Keywords,
                startDate: _paymentFilter.GetStartDate(),
                endDate: _paymentFilter.GetEndDate(),
                deadLineStartDate: _paymentFilter.GetDeadLineStartDate(),
                deadLineEndDate: _paymentFilter.GetDeadLineEndDate(),
                paymentModeId: _paymentFilter.PaymentModeId,
                supplierId: (_paymentFilter.SelectedThird as Supplier)?.Id,
                page: _paymentPagination.Page);

            SupplierPaymentList = new ObservableCollection<SupplierPaymentViewModel>(result.List.ConvertAll(a => new SupplierPaymentViewModel(a)) ?? new List<SupplierPaymentViewModel>());
            _paymentPagination.Pagination = result.Pagination;
        }
        #region Load Methodes & Refresh
        /// <summary>
        /// The parameter is turned into text and parsed as a bool. For example, true or "True"
        /// gives firstLoad true, while null (RefreshCommand without a parameter) or any other text
        /// gives false, which forces a new search.
        /// </summary>
        private void Refresh(object param)
        {
            bool firstLoad = false;
            bool.TryParse($"{param}", out firstLoad);
            switch (SelectedTabItem)
            {


                case PurchasesTabEnum.ORDER:
                    Load_SupplierOrder(firstLoad);
                    break;
                case PurchasesTabEnum.INVOICE:
                    Load_SupplierInvoice(firstLoad);
                    break;
                case PurchasesTabEnum.GOOD_RECEIPT:
                    Load_GoodReceipt(firstLoad);
                    break;
                case PurchasesTabEnum.HAVE:
                    Load_Have(firstLoad);
                    break;
                case PurchasesTabEnum.DEPOSITES:
                    Load_Advance(firstLoad);
                    break;
                case PurchasesTabEnum.REGULATIONS:
                    Load_Payment(firstLoad);
                    break;

                default:
                    break;

            }
        }

        private async void Load_SupplierOrder(bool firstLoad)
        {
            try
            {

                // Without the Read right the method returns before StartLoading. The return inside
                // the try also skips EndLoading, so the indicator stays balanced.
                if (!_orderRight.Read)
                    return;
                StartLoading();
                // A search runs when this is not a first load, or when the list is empty. For
                // example, a tab switch with 20 rows already loaded does nothing, while
                // Refresh(false) always queries.
                if (!firstLoad || SupplierOrderList == null || SupplierOrderList.Count == 0)
                {
                    await SearchOrdersAsync();
                }
            }
            catch (System.Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);

            }
            EndLoading();
        }


        private async void Load_SupplierInvoice(bool firstLoad)
        {
            try
            {

                if (!_invoiceRight.Read)
                    return;
                StartLoading();

                // Same rule as Load_SupplierOrder, applied to the invoice list.
                if (!firstLoad || SupplierInvoiceList == null || SupplierInvoiceList.Count == 0)
                {
                    await SearchInvoicesAsync();
                }
            }
            catch (System.Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);

            }
            EndLoading();
        }

        private async void Load_GoodReceipt(bool firstLoad)
        {
            try
            {

                if (!_receiptRight.Read)
                    return;
                StartLoading();
                // Same rule as Load_SupplierOrder, applied to the receipt list.
                if (!firstLoad || GoodReceiptList == null || GoodReceiptList.Count == 0)
                {
                    await SearchGoodsAsync();
                }
            }
            catch (System.Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);

            }
            EndLoading();
        }
        private async void Load_Payment(bool firstLoad)
        {
            try
            {
                if (!_paymentRight.Read)
                    return;
                StartLoading();
                // Tests the field rather than the property, so a list never created counts as
                // empty without being created here.
                if (!firstLoad || _supplierPaymentList == null || _supplierPaymentList.Count == 0)
                {
                    await SearchPaymentsAsync();
                }
            }
            catch (System.Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);

            }
            EndLoading();
        }

        private async void Load_Advance(bool firstLoad)
        {
            try
            {
                if (!_advanceRight.Read)
                    return;
                StartLoading();
                // Same field test as Load_Payment, applied to the advance list.
                if (!firstLoad || _supplierAdvanceList == null || _supplierAdvanceList.Count == 0)
                {
                    await SearchAdvancesAsync();
                }
            }
            catch (System.Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);

            }
            EndLoading();

        }

        private async void Load_Have(bool firstLoad)
        {
            try
            {
                if (!_haveRight.Read)
                    return;
                StartLoading();
                // Same field test as Load_Payment, applied to the have list.
                if (!firstLoad || _supplierHaveList == null || _supplierHaveList.Count == 0)
                {
                    await SearchHavesAsync();
                }
            }
            catch (System.Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);

            }
            EndLoading();
        }
        #endregion

        #region AddNew & Edit Methodes
        /// <summary>
        /// Document tabs store the selected row view model in AppContext.Items and open the
        /// matching editor by name. Advance and payment tabs edit in a modal dialog and then
        /// re-search the current tab.
        /// </summary>
        private void Edit(object obj)
        {
            switch (SelectedTabItem)
            {
                case PurchasesTabEnum.ORDER:
                    // Edit stores the row view model under this key, while Advance stores the bare
                    // model under the same key.
                    Utility.Set(AppContext.Items, "Purchases.SelectedOrder", SelectedSupplierOrder);

                    AppContext.AppViewModel.OpenCommand.Execute("SupplierOrder");
                    break;
                case PurchasesTabEnum.INVOICE:
                    Utility.Set(AppContext.Items, "Purchases.SelectedInvoice", SelectedSupplierInvoice);

                    AppContext.AppViewModel.OpenCommand.Execute("SupplierInvoice");
                    break;
                case PurchasesTabEnum.GOOD_RECEIPT:
                    Utility.Set(AppContext.Items, "Purchases.SelectedReceipt", SelectedGoodReceipt);

                    AppContext.AppViewModel.OpenCommand.Execute("GoodReceipt");
                    break;
                case PurchasesTabEnum.HAVE:
                    // The have goes under the Sales.SelectedSupplierHave key, the same key Refund
                    // uses.
                    Utility.Set(AppContext.Items, "Sales.SelectedSupplierHave", SelectedSupplierHave);

                    AppContext.AppViewModel.OpenCommand.Execute("SupplierHave");
                    break;
                case PurchasesTabEnum.DEPOSITES:
                    ShowModal();
                    // The dialog receives the selected row itself, not a copy.
                    AdvanceViewDialog advanceDialog = new AdvanceViewDialog(SelectedSupplierAdvance);

                    advanceDialog.ShowDialog();
                    Refresh(false);
                    HideModal();

                    break;
                case PurchasesTabEnum.REGULATIONS:
                    ShowModal();
                    PaymentViewDialog pmDialog = new PaymentViewDialog(SelectedSupplierPayment);

                    pmDialog.ShowDialog();
                    Refresh(false);
                    HideModal();
                    break;

                default:
                    break;
            }
            // Runs for every tab, including those that never called ShowModal.
            HideModal();
        }
        private void AddNew(object target)
        {

            // Stores Refreshitem under UpdatePurchasesList only if the key is absent, so the first
            // callback stored stays in place. It then opens the editor for the parsed type.
            if (target is string && target != null)
            {
                if (!Utility.Existe(AppContext.Items, "UpdatePurchasesList"))
                    Utility.Set(AppContext.Items, "UpdatePurchasesList", new Action<object>(Refreshitem));

                ItemsEnum type;

                // If parsing fails, type keeps the enum's default value and the switch picks the
                // case, if any, for that value.
                System.Enum.TryParse(target as string, out type);

                switch (type)
                {

                    case ItemsEnum.SupplierOrder:

                        AppContext.AppViewModel.OpenCommand.Execute("SupplierOrder");

                        break;
                    case ItemsEnum.SupplierInvoice:

                        AppContext.AppViewModel.OpenCommand.Execute("SupplierInvoice");

                        break;
                    case ItemsEnum.GoodReceipt:

                        AppContext.AppViewModel.OpenCommand.Execute("GoodReceipt");

                        break;

                    case ItemsEnum.SupplierHave:
                        AppContext.AppViewModel.OpenCommand.Execute("SupplierHave");

                        break;

                    // A new payment opens in a modal dialog with a fresh view model rather than in
                    // a separate editor, and no refresh follows here.
                    case ItemsEnum.SupplierRegulation:
                        ShowModal();
                        PaymentViewDialog pmDialog = new PaymentViewDialog(new SupplierPaymentViewModel());

                        pmDialog.ShowDialog();
                        HideModal();
                        break;

                    default:
                        break;
                }

            }


        }

        #endregion
        /// <summary>
        /// Callback stored under UpdatePurchasesList. It takes a changed row view model of any
        /// purchases type and upserts a fresh wrapper of its model into the matching list by Id.
        /// Invoices, receipts and haves flagged IsDeleted are removed instead.
        /// </summary>
        private void Refreshitem(object ovm)
        {
            try
            {
                if (ovm == null)
                    return;

                if (ovm is SupplierOrderViewModel)
                {
                    SupplierOrderViewModel vm = ovm as SupplierOrderViewModel;
                    SupplierOrderViewModel line = SupplierOrderList.FirstOrDefault(c => c.Id == vm.Id);
                    // The incoming view model is rewrapped, so the list never holds the caller's
                    // instance.
                    vm = new SupplierOrderViewModel(vm.SupplierOrder);
                    if (line == null) SupplierOrderList.Add(vm);
                    else
                    {
                        // Inserting at the old index and then removing the old row keeps the
                        // position. For example, with the old row at index 3, the insert pushes it
                        // to 4, and removing it leaves the new row at 3.
                        SupplierOrderList.Insert(SupplierOrderList.IndexOf(line), vm);
                        SupplierOrderList.Remove(line);
                        // The self-assignment goes through the setter and raises SupplierOrderList
                        // change, and the new row then becomes the selection. A newly added row is
                        // not selected.
                        SupplierOrderList = SupplierOrderList;
                        SelectedSupplierOrder = vm;
                    }

                }
                else if (ovm is SupplierInvoiceViewModel)
                {
                    SupplierInvoiceViewModel vm = ovm as SupplierInvoiceViewModel;
                    SupplierInvoiceViewModel line = SupplierInvoiceList.FirstOrDefault(c => c.Id == vm.Id);
                    // A deleted invoice is removed by Id. When no row matches, Remove receives
                    // null and leaves the list as it is.
                    if (vm.IsDeleted)
                    {
                        SupplierInvoiceList.Remove(line);
                        return;
                    }
                    vm = new SupplierInvoiceViewModel(vm.SupplierInvoice);
                    if (line == null) SupplierInvoiceList.Add(vm);
                    else
                    {
                        SupplierInvoiceList.Insert(SupplierInvoiceList.IndexOf(line), vm);
                        SupplierInvoiceList.Remove(line);
                        SupplierInvoiceList = SupplierInvoiceList;
                        SelectedSupplierInvoice = vm;
                    }

                }
                else if (ovm is GoodReceiptViewModel)
                {
                    GoodReceiptViewModel vm = ovm as GoodReceiptViewModel;
                    GoodReceiptViewModel line = GoodReceiptList.FirstOrDefault(c => c.Id == vm.Id);
                    // Same deletion rule as for invoices, applied to receipts.
                    if (vm.IsDeleted)
                    {
                        GoodReceiptList.Remove(line);
                        return;
                    }
                    vm = new GoodReceiptViewModel(vm.GoodReceipt);
                    if (line == null) GoodReceiptList.Add(vm);
                    else
                    {
                        GoodReceiptList.Insert(GoodReceiptList.IndexOf(line), vm);
                        GoodReceiptList.Remove(line);
                        GoodReceiptList = GoodReceiptList;
                        SelectedGoodReceipt = vm;
                    }

                }
                else if (ovm is SupplierHaveViewModel)
                {
                    SupplierHaveViewModel vm = ovm as SupplierHaveViewModel;
                    SupplierHaveViewModel line = SupplierHaveList.FirstOrDefault(c => c.Id == vm.Id);
                    // Same deletion rule as for invoices, applied to haves.
                    if (vm.IsDeleted)
                    {
                        SupplierHaveList.Remove(line);
                        return;
                    }
                    vm = new SupplierHaveViewModel(vm.SupplierHave);
                    if (line == null) SupplierHaveList.Add(vm);
                    else
                    {
                        SupplierHaveList.Insert(SupplierHaveList.IndexOf(line), vm);
                        SupplierHaveList.Remove(line);
                        SupplierHaveList = SupplierHaveList;
                        SelectedSupplierHave = vm;
                    }

                }
                else if (ovm is SupplierPaymentViewModel)
                {
                    // Payments and advances have no IsDeleted branch and are always upserted.
                    SupplierPaymentViewModel vm = ovm as SupplierPaymentViewModel;
                    SupplierPaymentViewModel line = SupplierPaymentList.FirstOrDefault(c => c.Id == vm.Id);
                    vm = new SupplierPaymentViewModel(vm.SupplierPayment);
                    if (line == null) SupplierPaymentList.Add(vm);

                    else
                    {
                        SupplierPaymentList.Insert(SupplierPaymentList.IndexOf(line), vm);
                        SupplierPaymentList.Remove(line);
                        SupplierPaymentList = SupplierPaymentList;
                        SelectedSupplierPayment = vm;
                    }
                }
                else if (ovm is SupplierAdvanceViewModel)
                {
                    SupplierAdvanceViewModel vm = ovm as SupplierAdvanceViewModel;
                    SupplierAdvanceViewModel line = SupplierAdvanceList.FirstOrDefault(c => c.Id == vm.Id);
                    vm = new SupplierAdvanceViewModel(vm.SupplierAdvance);
                    if (line == null) SupplierAdvanceList.Add(vm);

                    else
                    {
                        SupplierAdvanceList.Insert(SupplierAdvanceList.IndexOf(line), vm);
                        SupplierAdvanceList.Remove(line);
                        SupplierAdvanceList = SupplierAdvanceList;
                        SelectedSupplierAdvance = vm;
                    }
                    // After the advance row, the piece it is linked to is upserted as well, using
                    // the order, invoice or receipt embedded in the advance model. Only the first
                    // link set is followed.
                    if (vm.OrderId != null)
                    {
                        Refreshitem(new SupplierOrderViewModel(vm.SupplierAdvance.Order));
                    }
                    else if (vm.InvoiceId != null)
                    {
                        Refreshitem(new SupplierInvoiceViewModel(vm.SupplierAdvance.Invoice));

                    }
                    else if (vm.ReceiptId != null)
                    {
                        Refreshitem(new GoodReceiptViewModel(vm.SupplierAdvance.Receipt));
                    }

                }
            }
            catch (System.Exception ext)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ext);

            }


        }
        private bool CanEdit(object obj)
        {
            // Editing needs the Details right on Purchases and on the current type, plus a
            // selected row.
            if (!_right.Details)
                return false;

            // Also registers the Refreshitem callback here. WPF queries can-execute before any
            // edit runs, so the key is in place when Edit opens an editor.
            if (!Utility.Existe(AppContext.Items, "UpdatePurchasesList"))
                Utility.Set(AppContext.Items, "UpdatePurchasesList", new Action<object>(Refreshitem));
            switch (SelectedTabItem)
            {
                case PurchasesTabEnum.ORDER:

                    return SelectedSupplierOrder != null && _orderRight.Details;

                case PurchasesTabEnum.INVOICE:

                    return SelectedSupplierInvoice != null && _invoiceRight.Details;

                case PurchasesTabEnum.GOOD_RECEIPT:

                    return SelectedGoodReceipt != null && _receiptRight.Details;

                case PurchasesTabEnum.HAVE:

                    return SelectedSupplierHave != null && _haveRight.Details;

                case PurchasesTabEnum.DEPOSITES:

                    return SelectedSupplierAdvance != null && _advanceRight.Details;

                case PurchasesTabEnum.REGULATIONS:

                    return SelectedSupplierPayment != null && _paymentRight.Details;


                default:
                    return false;

            }
        }

        private bool CanValidate(object name)
        {
            // The two buttons share one command and differ by parameter. "Validate" is allowed
            // only on an unvalidated row and "UnValidate" only on a validated one; any other
            // parameter returns false.
            if (!_right.Validate)
                return false;
            string IName = name as string;
            switch (SelectedTabItem)
            {

                case PurchasesTabEnum.ORDER:

                    return SelectedSupplierOrder != null && _orderRight.Validate && ((!SelectedSupplierOrder.IsValidated && IName == "Validate") || (SelectedSupplierOrder.IsValidated && IName == "UnValidate")) && !SelectedSupplierOrder.IsTransferred;

                case PurchasesTabEnum.INVOICE:

                    // An invoice with Status true, or one already transferred, can be neither
                    // validated nor unvalidated.
                    return SelectedSupplierInvoice != null && !SelectedSupplierInvoice.Status && _invoiceRight.Validate && ((!SelectedSupplierInvoice.IsValidated && IName == "Validate") || (SelectedSupplierInvoice.IsValidated && IName == "UnValidate")) && !SelectedSupplierInvoice.IsTransferred;

                case PurchasesTabEnum.GOOD_RECEIPT:

                    return SelectedGoodReceipt != null && _receiptRight.Validate && ((!SelectedGoodReceipt.IsValidated && IName == "Validate") || (SelectedGoodReceipt.IsValidated && IName == "UnValidate")) && !SelectedGoodReceipt.IsTransferred;

                case PurchasesTabEnum.HAVE:

                    // Haves block on Status but not on IsTransferred.
                    return SelectedSupplierHave != null && !SelectedSupplierHave.Status && _haveRight.Validate && ((!SelectedSupplierHave.IsValidated && IName == "Validate") || (SelectedSupplierHave.IsValidated && IName == "UnValidate"));

                default:
                    return false;

            }
        }

        #endregion
        #endregion
    }
}
