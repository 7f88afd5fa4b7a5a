/*
 * Runs the sales screen as seven tabs, one per kind of customer document. Each tab keeps its own
 * filter, pagination and last loaded list in arrays indexed by the selected tab. Selecting a tab,
 * changing its page, or running Search or Refresh calls SearchAsync, which checks the tab's read
 * right and loads one page through LoadAsync, wrapping each entity in its row view model. Add
 * opens the tab's creation screen when both the Sales right and the tab's own edit right allow it.
 * Edit opens the selected document, or a dialog for advances and payments.
 */
using MiteNia.Common.Log;
using MiteNia.Common.WPF;
using MiteNia.Gestion.Service.Data;
using MiteNia.Gestion.Service.Data.Enum;
using MiteNia.WPF.Gestion.Helper;
using MiteNia.WPF.Gestion.ViewModel.Enum;
using MiteNia.WPF.Gestion.Views.Dialog;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace MiteNia.WPF.Gestion.ViewModel
{
    /// <summary>
    /// Sales screen, the customer side of PurchasesViewModel: one tab per document kind, each with
    /// its own filter and pagination; documents open in their own screen.
    /// </summary>
    internal class SalesViewModel : ViewModelBase
    {
        /// <summary>
        /// TabItems, TabScreens and TabRights are parallel arrays read with (int)SelectedTabItem,
        /// so each position must match the SalesTabEnum value of its tab. For example, position 5
        /// pairs CustomerDeposite, no screen and the CustomerAdvance right.
        /// </summary>
        private static readonly ItemsEnum[] TabItems =
        {
            ItemsEnum.Quotation, ItemsEnum.CustomerOrder, ItemsEnum.GoodDelivery, ItemsEnum.CustomerInvoice,
            ItemsEnum.CustomerHave, ItemsEnum.CustomerDeposite, ItemsEnum.CustomerRegulation
        };
        /// <summary>
        /// A null screen means the tab has no creation screen, which disables AddCommand for
        /// advances and payments.
        /// </summary>
        private static readonly string[] TabScreens = { "Quotation", "CustomerOrder", "GoodDelivery", "CustomerInvoice", "CustomerHave", null, null };
        private static readonly string[] TabRights = { "Quotation", "CustomerOrder", "GoodDelivery", "CustomerInvoice", "CustomerHave", "CustomerAdvance", "CustomerPayment" };

        private readonly ItemsSearchViewModel[] _filters = new ItemsSearchViewModel[TabItems.Length];
        private readonly PaginationViewModel[] _paginations = new PaginationViewModel[TabItems.Length];
        /// <summary>
        /// Each slot holds the last list loaded for its tab and stays null until that tab is first
        /// searched with read right.
        /// </summary>
        private readonly IList[] _lists = new IList[TabItems.Length];
        private FeatureRight _right = new FeatureRight();
        private SalesTabEnum _selectedTabItem;

        public RelayCommand AddCommand { get; set; }
        public RelayCommand EditCommand { get; set; }
        public RelayCommand RefreshCommand { get; set; }
        public RelayCommand SearchCommand { get; set; }

        /// <summary>
        /// Filter, Pagination and ItemsList read through the selected tab, so a tab switch changes
        /// what they return without assigning anything.
        /// </summary>
        public ItemsSearchViewModel Filter => _filters[(int)SelectedTabItem];
        public PaginationViewModel Pagination => _paginations[(int)SelectedTabItem];
        /// <summary>
        /// The current tab's documents (quotation, order, delivery, invoice or credit note view
        /// models, advances or payments).
        /// </summary>
        public IList ItemsList => _lists[(int)SelectedTabItem];
        public object SelectedItem { get; set; }

        /// <summary>
        /// The setter notifies Filter and Pagination, which depend on the tab, then starts a search
        /// that notifies ItemsList when it ends; SelectedItem is kept.
        /// </summary>
        public SalesTabEnum SelectedTabItem
        {
            get => _selectedTabItem;
            set
            {
                _selectedTabItem = value;
                RaisePropertyChanged(nameof(SelectedTabItem));
                RaisePropertyChanged(nameof(Filter));
                RaisePropertyChanged(nameof(Pagination));
                SearchAsync(null);
            }
        }

        public override object Initialize(Dictionary<string, object> items)
        {
            _right = AppContext.Current.GetFeatureRight("Sales");
            for (int i = 0; i < TabItems.Length; i++)
            {
                _filters[i] = new ItemsSearchViewModel(ThirdPartyFamilyTypeEnum.CUSTOMER, TabItems[i]);
                _paginations[i] = new PaginationViewModel(TabItems[i]).Initialize(null) as PaginationViewModel;
                // Only a Page change triggers a search, and that search runs for the currently
                // selected tab.
                _paginations[i].PropertyChanged += (s, e) => { if (e.PropertyName == "Page") SearchAsync(null); };
            }
            AddCommand = new RelayCommand(op => AppContext.AppViewModel?.OpenCommand?.Execute(TabScreens[(int)SelectedTabItem]),
                op => TabScreens[(int)SelectedTabItem] != null && _right.Edit && AppContext.Current.GetFeatureRight(TabRights[(int)SelectedTabItem]).Edit);
            EditCommand = new RelayCommand(Edit, op => SelectedItem != null);
            RefreshCommand = new RelayCommand(SearchAsync);
            SearchCommand = new RelayCommand(SearchAsync);
            // Set last, because the setter's search needs the filters and paginations built above.
            SelectedTabItem = SalesTabEnum.QUOTATION;
            return this;
        }

        private void Edit(object obj)
        {
            // Advances and payments open in their dialog, as the purchases list's do, and the tab is searched again after.
            switch (SelectedItem)
            {
                case CustomerAdvanceViewModel advance:
                    ShowModal();
                    new AdvanceViewDialog(advance).ShowDialog();
                    break;
                case CustomerPaymentViewModel payment:
                    ShowModal();
                    new PaymentViewDialog(payment).ShowDialog();
                    break;
                default:
                    // The document is reloaded by its screen, through the same path as the workflow links.
                    var id = SelectedItem.GetType().GetProperty("Id").GetValue(SelectedItem);
                    AppHelper.OpenItem($"{id}", TabItems[(int)SelectedTabItem]);
                    return;
            }
            // Reached after either dialog closes, so the tab shows what was changed in it.
            SearchAsync(null);
            HideModal();
        }

        private async void SearchAsync(object name)
        {
            // Filter is null until Initialize fills the arrays, so earlier searches do nothing.
            if (Filter == null) return;
            StartLoading();
            try
            {
                // The "Reset" command parameter clears the filter before loading.
                if ((name as string) == "Reset")
                    Filter.Reset();
                // The tab index is captured before the await, so a result that arrives after a tab
                // switch goes to the tab it was loaded for. Without read right, the tab's list is
                // left as it was.
                var tab = (int)SelectedTabItem;
                if (AppContext.Current.GetFeatureRight(TabRights[tab]).Read)
                {
                    _lists[tab] = await LoadAsync(SelectedTabItem, Filter, Pagination);
                    RaisePropertyChanged(nameof(ItemsList));
                    RaisePropertyChanged(nameof(Pagination));
                }
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
            }
            EndLoading();
        }

        private static async Task<IList> LoadAsync(SalesTabEnum tab, ItemsSearchViewModel f, PaginationViewModel p)
        {
            // A selected third that is not a Customer gives no customer filter.
            var customerId = (f.SelectedThird as Customer)?.Id;
            var exerciceId = AppContext.Current.Exercice?.Id;
            switch (tab)
            {
                case SalesTabEnum.QUOTATION:
                    var q = await AppContext.Current.GetQuotationsAsync(keyword: f.Keywords, startDate: f.GetStartDate(), endDate: f.GetEndDate(), customerId: customerId, statusId: f.StatusId, exerciceId: exerciceId, page: p.Page);
                    // Each branch stores the returned paging state on the tab's pagination before
                    // wrapping the entities.
                    p.Pagination = q.Pagination;
                    return q.List.ConvertAll(a => new QuotationViewModel(a));
                case SalesTabEnum.ORDER:
                    var o = await AppContext.Current.GetCustomerOrdersAsync(keyword: f.Keywords, startDate: f.GetStartDate(), endDate: f.GetEndDate(), customerId: customerId, statusId: f.StatusId, exerciceId: exerciceId, page: p.Page);
                    p.Pagination = o.Pagination;
                    return o.List.ConvertAll(a => new CustomerOrderViewModel(a));
                case SalesTabEnum.GOOD_DELIVERY:
                    var d = await AppContext.Current.GetGoodDeliverysAsync(keyword: f.Keywords, startDate: f.GetStartDate(), endDate: f.GetEndDate(), customerId: customerId, statusId: f.StatusId, exerciceId: exerciceId, page: p.Page);
                    p.Pagination = d.Pagination;
                    return d.List.ConvertAll(a => new GoodDeliveryViewModel(a));
                case SalesTabEnum.INVOICE:
                    var i = await AppContext.Current.GetCustomerInvoicesAsync(keyword: f.Keywords, startDate: f.GetStartDate(), endDate: f.GetEndDate(), customerId: customerId, statusId: f.StatusId, exerciceId: exerciceId, page: p.Page);
                    p.Pagination = i.Pagination;
                    return i.List.ConvertAll(a => new CustomerInvoiceViewModel(a));
                case SalesTabEnum.HAVE:
                    var h = await AppContext.Current.GetCustomerHavesAsync(keyword: f.Keywords, startDate: f.GetStartDate(), endDate: f.GetEndDate(), customerId: customerId, statusId: f.StatusId, exerciceId: exerciceId, page: p.Page);
                    p.Pagination = h.Pagination;
                    return h.List.ConvertAll(a => new CustomerHaveViewModel(a));
                // Advances take no status filter; payments, the default branch, use deadline dates
                // and payment mode instead of status.
                case SalesTabEnum.DEPOSITES:
                    var a0 = await AppContext.Current.GetCustomerAdvancesAsync(keyword: f.Keywords, startDate: f.GetStartDate(), endDate: f.GetEndDate(), customerId: customerId, exerciceId: exerciceId, page: p.Page);
                    p.Pagination = a0.Pagination;
                    return a0.List.ConvertAll(a => new CustomerAdvanceViewModel(a));
                // Every tab value not matched above loads customer payments.
                default:
                    var r = await AppContext.Current.GetCustomerPaymentsAsync(keyword: f.Keywords, startDate: f.GetStartDate(), endDate: f.GetEndDate(), deadLineStartDate: f.GetDeadLineStartDate(), deadLineEndDate: f.GetDeadLineEndDate(), paymentModeId: f.PaymentModeId, customerId: customerId, exerciceId: exerciceId, page: p.Page);
                    p.Pagination = r.Pagination;
                    return r.List.ConvertAll(a => new CustomerPaymentViewModel(a));
            }
        }
    }
}
