/*
 * Drives the customer order screen: the order sits in the base's _orderbase field, read here as a
 * CustomerOrder, and its lines are CustomerOrderItemViewModel entries in ItemsList. Initialize
 * wires the transfer and advance commands and starts LoadDataAsync, which rereads a saved order,
 * fetches feature rights, rebuilds ItemsList and then the workflow chain. Each line added by any
 * path, and the collection itself, is hooked to Recalculate_Order so totals follow edits. Save,
 * Validate, Remove and Transfer go through AppContext.Current and then dispatch the order on the
 * shared EventDispatcher<CustomerOrder>. Lines removed from the grid wait in _removedItemsList and
 * are deleted only after the order itself has been saved.
 */
using MiteNia.Common.Events;
using MiteNia.Common.Log;
using MiteNia.Common.Pattern;
using MiteNia.Common.Util;
using MiteNia.Common.WPF;
using MiteNia.Gestion.Service.Data;
using MiteNia.Gestion.Service.Data.Enum;
using MiteNia.WPF.Gestion.Helper;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace MiteNia.WPF.Gestion.ViewModel
{
    /// <summary>
    /// Customer order screen, built like the quotation screen; a validated order transfers to a
    /// delivery note or an invoice.
    /// </summary>
    public class CustomerOrderViewModel : CustomerOrderBaseViewModel<CustomerOrderItemViewModel>
    {
        #region Properties
        /// <summary>
        /// Reading casts _orderbase with as, so it yields null if the base holds some other order
        /// type; writing stores straight into the base field.
        /// </summary>
        private CustomerOrder _customerorder { get => _orderbase as CustomerOrder; set => _orderbase = value; }

        public CustomerOrder CustomerOrder
        {
            get => _customerorder;
            // An empty property name notifies every binding, so all fields refresh when the whole
            // order is replaced.
            set { _customerorder = value; RaisePropertyChanged(string.Empty); }
        }

        public DateTime? DeliveryDate { get { return _customerorder.DeliveryDate; } set { _customerorder.DeliveryDate = value; RaisePropertyChanged(); } }
        public int? QuotationId { get { return _customerorder.QuotationId; } set { _customerorder.QuotationId = value; RaisePropertyChanged(); } }

        /// <summary>
        /// The rights start as blank objects so the command predicates can read Edit before
        /// LoadDataAsync replaces them with the real rights.
        /// </summary>
        private FeatureRight _invoiceRight = new FeatureRight();
        private FeatureRight _deliveryRight = new FeatureRight();
        private FeatureRight _advanceRight = new FeatureRight();

        public override string State
        {
            get
            {
                // Transferred is tested first, so an order that is both validated and transferred
                // shows the transferred label.
                if (IsTransferred)
                    return "Transferé";
                else if (IsValidated)
                    return "Validé";
                else
                    return "Brouillon";
            }
        }
        #endregion

        #region .ctor
        public CustomerOrderViewModel() : base(new CustomerOrder { Date = DateTime.Today })
        {
        }

        public CustomerOrderViewModel(CustomerOrder customerOrder) : base(customerOrder)
        {
        }
        #endregion

        #region Methods
        public override object Initialize(Dictionary<string, object> items)
        {
            TransferCommand = new RelayCommand(Transfer, CanTransfert);
            // Advance is enabled only with no unsaved changes, a validated order, and edit rights
            // on both advances and sales.
            AdvanceCommand = new RelayCommand(Advance, (op) => !HasChanged && IsValidated && _advanceRight.Edit && _salesRight.Edit);
            LoadDataAsync();
            return base.Initialize(items);
        }

        protected override async void Remove(object obj)
        {
            try
            {
                if (Utility.AlerteQuestion("êtes-vous sûr pour supprimer cette commande ?"))
                {
                    // A false result is taken to mean the order was already transferred, which is
                    // the error shown in the else branch.
                    if (await AppContext.Current.DeleteCustomerOrderAsync(Id))
                    {
                        Utility.AlerteSuccess("votre operation a bien réussi");
                        // HasChanged is cleared before the Deleted event is dispatched and the
                        // tab's close command runs.
                        HasChanged = false;
                        SPropertyInstanceManager<EventDispatcher<CustomerOrder>>.Instance.Dispatch(_customerorder, EventAction.Deleted);
                        CloseCommand.Execute(null);
                    }
                    else
                    {
                        Utility.AlerteError("Cette commande est déjà transferée en bon livraison/facture, impossible de la supprimer");
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
                Utility.AlerteError("L'operation n'a pas réussi, Merci de contactez l'administrateur svp !!!");
            }
        }

        protected override async void New(object obj)
        {
            if (HasChanged && Utility.AlerteQuestion("Voulez-vous enregister les modifications ?"))
            {
                await Save();
                // Save clears HasChanged only when it succeeds, so a flag still set here means the
                // save failed and the current order is kept on screen.
                if (HasChanged) return;
            }
            CustomerOrder = new CustomerOrder { Date = DateTime.Today };

            SearchClient = string.Empty;
            ItemsList.Clear();
            // The removal list is reset so lines removed from the previous order are not deleted
            // on the next save.
            _removedItemsList = new List<CustomerOrderItemViewModel>();
            AppContext.AppViewModel.ChangeCurrentTabTitle("Nouvelle Cmde");
            HasChanged = false;
        }

        private void Advance(object obj)
        {
            try
            {
                ShowModal();
                // The order is put in AppContext.Items under this key before the dialog opens;
                // afterwards AdvancePayment is copied back only when the dialog's view model, its
                // advance and that advance's order are all present.
                Utility.Set(AppContext.Items, "Sales.SelectedCustomerOrder", _customerorder);
                var window = new Views.Dialog.AdvanceViewDialog();
                window.ShowDialog();
                var viewmodel = window.DataContext as CustomerAdvanceViewModel;
                if (viewmodel != null && viewmodel.CustomerAdvance != null && viewmodel.CustomerAdvance.Order != null)
                {
                    AdvancePayment = viewmodel.CustomerAdvance.Order.AdvancePayment;
                }
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
            }
            // HideModal sits after the catch so it runs on failure as well.
            HideModal();
        }

        private bool CanTransfert(object info)
        {
            if (IsTransferred)
                return false;
            // A parameter that does not parse leaves target at the enum's default, so only the
            // base conditions apply; for example "CustomerInvoice" additionally requires the
            // invoice edit right.
            System.Enum.TryParse<ItemsEnum>(info as string, out var target);
            var r = IsValidated && Id != 0 && _salesRight.Edit;
            switch (target)
            {
                case ItemsEnum.CustomerInvoice:
                    r &= _invoiceRight.Edit;
                    break;
                case ItemsEnum.GoodDelivery:
                    r &= _deliveryRight.Edit;
                    break;
            }
            return r;
        }

        private async void Transfer(object info)
        {
            try
            {
                if (info is string)
                {
                    var msg = new List<string>();
                    // Stock is checked before any transfer; a MiteNiaStockNotEnoughException is
                    // caught below and only its message is shown, without logging.
                    await CheckStock();
                    if (System.Enum.TryParse<ItemsEnum>(info.ToString(), out var target))
                    {
                        // The returned list is used twice: its first entry goes into the
                        // confirmation text and its last entry is the item passed to OpenItem.
                        msg = await AppContext.Current.Transfer(Id, ItemsEnum.CustomerOrder, target);
                    }
                    // The order is marked transferred locally and Updated is dispatched so other
                    // open views pick up the change.
                    _customerorder.IsTransferred = true;
                    SPropertyInstanceManager<EventDispatcher<CustomerOrder>>.Instance.Dispatch(_customerorder, EventAction.Updated);
                    if (Utility.AlerteQuestion(msg.FirstOrDefault() + ", Voulez-vous ouvrir cette pièce ?"))
                    {
                        AppHelper.OpenItem(msg.LastOrDefault(), target);
                    }
                }
            }
            catch (MiteNia.Common.Exception.MiteNiaStockNotEnoughException ex)
            {
                Utility.AlerteError(ex.Message);
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
                Utility.AlerteError(ex.Message);
            }
        }

        public async Task CheckStock()
        {
            // Lines are reread from the store only when none are in memory; a null result becomes
            // an empty list, so CheckItemsStock always receives a list.
            if (_customerorder.Items == null || !_customerorder.Items.Any())
            {
                _customerorder.Items = await AppContext.Current.GetCustomerOrderItemsAsync(null, Id);
                _customerorder.Items = _customerorder.Items ?? new List<CustomerOrderItem>();
            }
            await CheckItemsStock(_customerorder.Items);
        }

        internal override async void Print(object obj)
        {
            try
            {
                StartLoading();
                // Exactly one of EmbeddedResourceName or ReportPath is set, depending on whether
                // GetReport reports a custom report.
                var (isCustom, path) = await Reporting2Helper.GetReport();
                var items = AppContext.Items;
                items.Set(nameof(ReportViewerViewModel), new ReportViewerViewModel
                {
                    Title = "Aperçu - Commande client",
                    TypeId = Id,
                    EmbeddedResourceName = !isCustom ? path : null,
                    ReportPath = isCustom ? path : null,
                    ReportDataTableList = new List<System.Data.DataTable> { await Reporting2Helper.GetOrderData(_customerorder, _customerorder.Items) }
                });
                // The viewer's view model is placed in AppContext.Items under its type name before
                // the open command runs.
                AppContext.AppViewModel?.OpenCommand?.Execute("ShowReportViewer");
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
            }
            EndLoading();
        }

        protected override async void Validate(object name)
        {
            try
            {
                // Only the string "Validate" validates; any other parameter unvalidates the order.
                var validate = (name as string) == "Validate";
                if (Utility.AlerteQuestion($"êtes-vous sûr pour {(validate ? "valider" : "dévalider")} cette commande"))
                {
                    IsValidated = validate;
                    // The saved order returned by the service replaces the local one.
                    _customerorder = await AppContext.Current.SaveCustomerOrderAsync(_customerorder);
                    LoadAuditAsync();
                    HasChanged = false;
                    SPropertyInstanceManager<EventDispatcher<CustomerOrder>>.Instance.Dispatch(_customerorder, EventAction.Updated);
                    Utility.AlerteSuccess($"La commande N° {Number} est bien {(validate ? "validée" : "dévalidée")}");
                }
            }
            catch (Exception ex)
            {
                // On failure the flag is set to the opposite of the request, restoring the state
                // the order had before, and the change flag is cleared.
                IsValidated = (name as string) != "Validate";
                HasChanged = false;
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
                Utility.AlerteError($"L'operation n'a pas réussi, Merci de contactez l'administrateur svp !!!");
            }
        }

        /// <summary>
        /// The command overload only routes to the awaitable Save.
        /// </summary>
        public override async void Save(object obj = null) => await Save();

        public override async Task Save()
        {
            try
            {
                StartLoading();
                BeforeSave();
                // The action is chosen before saving because a new order has Id 0 until the
                // service returns it.
                var action = Id == 0 ? EventAction.Added : EventAction.Updated;
                // Order lines are rebuilt from the grid's view models; a null ItemsList leaves
                // Items null.
                _customerorder.Items = ItemsList?.Select(a => a.CustomerOrderItem).ToList();
                _customerorder = await AppContext.Current.SaveCustomerOrderAsync(_customerorder);
                RaisePropertyChanged("Number");
                foreach (var item in _customerorder.Items ?? new List<CustomerOrderItem>())
                {
                    // Each saved line's Id is copied to the first grid entry with the same
                    // ProductId, so lines are matched by product, not by position.
                    var iTem = ItemsList.FirstOrDefault(i => i.ProductId == item.ProductId);
                    if (iTem != null) iTem.Id = item.Id;
                }
                // Removed lines are deleted only after the order save succeeds, then the list is
                // emptied.
                if (_removedItemsList.Any())
                    foreach (var item in _removedItemsList)
                        await AppContext.Current.DeleteCustomerOrderItemAsync(item.Id);
                _removedItemsList.Clear();
                LoadAuditAsync();
                AppContext.AppViewModel.ChangeCurrentTabTitle($"Cmde client: {Number}");
                Utility.AlerteSuccess("vos informations sont bien enregistrés");
                SPropertyInstanceManager<EventDispatcher<CustomerOrder>>.Instance.Dispatch(_customerorder, action);
                HasChanged = false;
            }
            catch (MiteNia.Common.Exception.MiteNiaNonSaveException ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
                base.ShowNonSaveErrorMessage(ex.Message);
            }
            catch (InvalidOperationException ex)
            {
                // An InvalidOperationException is shown to the user as is, without logging.
                Utility.AlerteError(ex.Message);
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
                Utility.AlerteError("Un problème technique empêche actuellement le bon fonctionnement de votre application, Merci de contactez votre administrateur.");
            }
            EndLoading();
        }

        protected override void AddItem(object obj)
        {
            var item = new CustomerOrderItemViewModel(CustomerId, true);
            // A new line is hooked to recalculation and to the product reload callback before it
            // joins the collection.
            item.PropertyChanged += (s, e) => Recalculate_Order();
            item.Reload = ProductReloadCallback;
            ItemsList.Add(item);
        }

        public override async void LoadDataAsync()
        {
            try
            {
                StartLoading();
                // Only a saved order is reread; a new order keeps the object built by the
                // constructor.
                if (Id > 0)
                {
                    var rM = await AppContext.Current.GetCustomerOrdersAsync(Id);
                    _customerorder = rM?.List?.FirstOrDefault();
                    RaisePropertyChanged(string.Empty);
                }
                // Rights are fetched by feature name and replace the blank defaults the commands
                // read.
                _right = AppContext.Current.GetFeatureRight("CustomerOrder");
                _invoiceRight = AppContext.Current.GetFeatureRight("CustomerInvoice");
                _deliveryRight = AppContext.Current.GetFeatureRight("GoodDelivery");
                _advanceRight = AppContext.Current.GetFeatureRight("CustomerAdvance");
                _removedItemsList = new List<CustomerOrderItemViewModel>();
                base.LoadDataAsync();
                // Items load before the workflow so LoadWorkFlowAsync runs against the reread
                // order.
                await LoadItemsAsync();
                LoadWorkFlowAsync();
                HasChanged = false;
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
            }
            EndLoading();
        }

        internal async Task LoadItemsAsync()
        {
            var items = new List<CustomerOrderItemViewModel>();
            if (Id > 0)
            {
                // Lines are fetched by order Id with the first filter null; a null result keeps
                // the empty list.
                _customerorder.Items = await AppContext.Current.GetCustomerOrderItemsAsync(null, Id);
                items = _customerorder.Items?.ConvertAll(a => new CustomerOrderItemViewModel(a, CustomerId)) ?? items;
                LoadAuditAsync();
            }
            // A new collection replaces the old one, so its CollectionChanged handler and each
            // line's PropertyChanged handler are wired afresh here.
            ItemsList = new ObservableCollection<CustomerOrderItemViewModel>(items);
            ItemsList.CollectionChanged += (s, e) => Recalculate_Order();
            ItemsList?.ToList()?.ForEach(item =>
            {
                item.PropertyChanged += (s, e) => Recalculate_Order();
                item.Reload = ProductReloadCallback;
            });
        }

        protected override async void LoadAuditAsync()
        {
            // Audits are looked up by the enum name and order Id; a null result leaves the audit
            // List null.
            var auditList = await AppContext.Current.GetAuditsAsync(ItemsEnum.CustomerOrder.ToString(), Id);
            Audit = new AuditControlViewModel
            {
                List = auditList?.ConvertAll(a => new AuditViewModel(a))
            };
        }

        protected override void AddProdutFromSuggestion(SuggestionViewModel item, Product produt)
        {
            if (produt != null)
            {
                // The line takes its prices and tax from the suggestion; a null product adds
                // nothing.
                var orderItem = new CustomerOrderItemViewModel(CustomerId, false)
                {
                    ProductId = produt.Id,
                    Product = produt,
                    WithoutTaxUnitPrice = item.WithoutTaxUnitPrice,
                    UnitPrice = item.UnitPrice,
                    TavId = item.TavId
                };
                orderItem.PropertyChanged += (s, e) => Recalculate_Order();
                ItemsList.Add(orderItem);
            }
        }

        protected override void AddItemFromBareCode(Product product)
        {
            // A scanned product is added as a new line with quantity 1.
            var item = new CustomerOrderItemViewModel(CustomerId, true) { Product = product, ProductId = product.Id, Quantity = 1 };
            item.PropertyChanged += (s, e) => Recalculate_Order();
            item.Reload = ProductReloadCallback;
            ItemsList.Add(item);
        }

        /// <summary>
        /// The chain starts at the quotation the order came from, else at the order itself.
        /// </summary>
        protected async void LoadWorkFlowAsync()
        {
            // An unsaved order has no chain to show.
            if (_customerorder.Id == 0) return;
            var wlist = new List<ItemWorkflow>();
            // With a QuotationId the quotation is fetched and the chain is built from it; if there
            // is none or it is not found, the chain starts at the order itself.
            var quotation = QuotationId != null ? (await AppContext.Current.GetQuotationsAsync(QuotationId))?.List?.FirstOrDefault() : null;
            if (quotation != null)
                wlist.AddRange(await LoadQuotationWorkFlowAsync(quotation));
            else
                wlist.AddRange(await LoadOrderWorkFlowAsync(_customerorder));
            // The customer order step is marked current and the steps are shown sorted by their
            // Order value.
            wlist.FirstOrDefault(a => a.ItemId == ItemsEnum.CustomerOrder)?.SetCurrent();
            WorkflowItems = new ObservableCollection<ItemWorkflow>(wlist.OrderBy(a => a.Order));
        }
        #endregion
    }
}
