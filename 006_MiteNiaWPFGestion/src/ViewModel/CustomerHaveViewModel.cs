/*
 * View models for a CustomerHave document and its lines. The base classes hold the data objects:
 * CustomerHaveItemViewModel wraps a CustomerHaveItem, and CustomerHaveViewModel keeps its
 * CustomerHave in the base's _orderbase field and reads it through typed properties. Initialize
 * builds the commands and starts LoadDataAsync, which loads the document by Id, then its items,
 * audit and a workflow chain taken from the linked invoice. Save rebuilds the item list from
 * ItemsList, stores it through AppContext, copies the new item ids back and deletes removed lines.
 * Validate, Remove, Refund and Print each ask the user first, call the service, and then report
 * through alerts or events.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using MiteNia.Common.Communication;
using MiteNia.Common.Events;
using MiteNia.Common.Exception;
using MiteNia.Common.Log;
using MiteNia.Common.Pattern;
using MiteNia.Common.Util;
using MiteNia.Common.WPF;
using MiteNia.Gestion.Service.Data;
using MiteNia.Gestion.Service.Data.Enum;
using MiteNia.WPF.Gestion.ViewModel.Enum;
using MiteNia.WPF.Gestion.Helper;
using MiteNia.WPF.Gestion.Views.Dialog;

namespace MiteNia.WPF.Gestion.ViewModel
{
    public class CustomerHaveItemViewModel : CustomerOrderItemBaseViewModel
    {
        /// <summary>
        /// Casts the base's _orderitembase, so it is null if the base holds some other item type.
        /// </summary>
        public CustomerHaveItem CustomerHaveItem => _orderitembase as CustomerHaveItem;
        public int HaveId
        {
            // HaveId reads and writes straight through to the wrapped item, so the view model and
            // the object that gets saved always share one value.
            get => (_orderitembase as CustomerHaveItem).HaveId;
            set
            {
                (_orderitembase as CustomerHaveItem).HaveId = value;
                RaisePropertyChanged(nameof(HaveId));
            }
        }
        /// <summary>
        /// Builds a blank item; initialize is passed to the base, and AddProdutFromSuggestion
        /// passes false here.
        /// </summary>
        public CustomerHaveItemViewModel(int? customerId = null, bool initialize = true) : base(new CustomerHaveItem(), customerId, initialize) { }
        public CustomerHaveItemViewModel(CustomerHaveItem customerhaveitem, int? customerId = null) : base(customerhaveitem, customerId) { }
    }
    public class CustomerHaveViewModel : CustomerOrderBaseViewModel<CustomerHaveItemViewModel>
    {
        /// <summary>
        /// Set in Initialize, enabled only with no unsaved changes, Status false, and Edit allowed
        /// by both _right and _salesRight.
        /// </summary>
        public RelayCommand RefundCommand
        {
            get;
            set;
        }
        /// <summary>
        /// Internal alias over _orderbase that raises no change notification; the public
        /// CustomerHave setter is the one that refreshes bindings.
        /// </summary>
        private CustomerHave _customerhave
        {
            get => _orderbase as CustomerHave;
            set
            {
                _orderbase = value;
            }
        }
        public CustomerHave CustomerHave
        {
            get => _orderbase as CustomerHave;
            set
            {
                _orderbase = value;
                // An empty property name tells WPF bindings that every property of this view model
                // may have changed.
                RaisePropertyChanged(string.Empty);
            }
        }

        public int? InvoiceId
        {
            get
            {
                return _customerhave.InvoiceId;
            }
            set
            {
                _customerhave.InvoiceId = value;
                RaisePropertyChanged(nameof(InvoiceId));
            }
        }
        public CustomerInvoice Invoice
        {
            get
            {
                return _customerhave.Invoice;
            }
            set
            {
                _customerhave.Invoice = value;
                RaisePropertyChanged(nameof(Invoice));
            }
        }

        /// <summary>
        /// Status takes precedence: a note with Status true shows "Remboursé" even when IsValidated
        /// is false; otherwise IsValidated chooses "Validée" or "Brouillon".
        /// </summary>
        public override string State => Status ? "Remboursé" : IsValidated ? "Validée" : "Brouillon";

        public override object Initialize(Dictionary<string, object> items)
        {
            // The commands are created before the load starts; LoadDataAsync is async void, so
            // base.Initialize runs while loading is still pending after its first await.
            OrderHistoricCommand = new RelayCommand(SuggestionProduct, op => !IsValidated && CustomerId != 0 && _right.Edit && _salesRight.Edit);
            RefundCommand = new RelayCommand(Refund, op => !HasChanged && !Status && _salesRight.Edit && _right.Edit);
            LoadDataAsync();
            return base.Initialize(items);
        }
        public async Task CheckStock()
        {
            // Items are fetched only when the list is null or empty, and a null result becomes an
            // empty list before the stock check runs.
            if (_customerhave.Items == null || !_customerhave.Items.Any())
            {
                _customerhave.Items = await AppContext.Current.GetCustomerHaveItemsAsync(Id);
                _customerhave.Items = _customerhave.Items ?? new List<CustomerHaveItem>();
            }
            await CheckItemsStock(_customerhave.Items);
        }
        /// <summary>
        /// Async void, so every failure must be caught here; a name of "Validate" validates, and
        /// any other value unvalidates.
        /// </summary>
        protected async override void Validate(object name)
        {
            try
            {
                var validate = name as string == "Validate";
                if (Utility.AlerteQuestion("êtes-vous sûr pour " + (validate ? "valider" : "dévalider") + " cet avoir"))
                {
                    // Stock is checked only when unvalidating; a MiteNiaStockNotEnoughException
                    // thrown here stops the flow before IsValidated changes.
                    if (!validate) await CheckStock();
                    IsValidated = validate;
                    // The saved object returned by the service replaces the current document in
                    // _orderbase.
                    _customerhave = await AppContext.Current.SaveCustomerHaveAsync(_customerhave);
                    LoadAuditAsync();
                    HasChanged = false;
                    // Notifies listeners on EventDispatcher<CustomerHave> that this document was
                    // updated.
                    SPropertyInstanceManager<EventDispatcher<CustomerHave>>.Instance.Dispatch(_customerhave, EventAction.Updated);
                    Utility.AlerteSuccess("L'avoir N° " + Number + " est bien validé");
                }
            }
            catch (MiteNiaStockNotEnoughException stockex)
            {
                Utility.AlerteError(stockex.Message);
            }
            catch (MiteNiaNonSaveException ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
                // The refused save leaves the flag as it was stored.
                IsValidated = name as string != "Validate";
                if (ex.Message.Equals("Invalid_Stock_State"))
                    Utility.AlerteError("L'état du stock ne permet pas de dévalider cette pièce");
                else
                    Utility.AlerteError("L'operation n'a pas réussi, Merci de contactez l'administrateur svp !!!");
            }
            catch (Exception ex)
            {
                // The flag goes back to its previous value; a stock failure comes before it is
                // changed.
                IsValidated = name as string != "Validate";
                HasChanged = false;
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
                Utility.AlerteError("L'operation n'a pas réussi, Merci de contactez l'administrateur svp !!!");
            }
        }
        /// <summary>
        /// Async void with errors only logged; a custom report is passed as a file path, otherwise
        /// the path is used as an embedded resource name.
        /// </summary>
        internal async override void Print(object obj)
        {
            try
            {
                var (isCustom, path) = await Reporting2Helper.GetReport();
                var items = AppContext.Items;
                var vm = new ReportViewerViewModel()
                {
                    Title = "Aperçu - Avoir client",
                    TypeId = -993 * Id,
                    EmbeddedResourceName = isCustom ? null : path,
                    ReportPath = isCustom ? path : null,
                    ReportDataTableList = new List<DataTable> { await Reporting2Helper.GetOrderData(_customerhave, _customerhave.Items) }
                };
                // The viewer model is passed through AppContext.Items under
                // "ReportViewerViewModel" and is then opened with the "ShowReportViewer" command.
                Utility.Set(items, "ReportViewerViewModel", vm);

                AppContext.AppViewModel?.OpenCommand?.Execute("ShowReportViewer");
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
            }

        }
        /// <summary>
        /// Nothing is added when no product was chosen; prices and TavId come from the suggestion,
        /// and unlike AddItem no Reload callback is set.
        /// </summary>
        protected override void AddProdutFromSuggestion(SuggestionViewModel item, Product produt)
        {
            if (produt != null)
            {
                // initialize is false here, matching the second constructor argument.
                var newitem = new CustomerHaveItemViewModel(CustomerId, false)
                {
                    ProductId = produt.Id,
                    Product = produt,
                    WithoutTaxUnitPrice = item.WithoutTaxUnitPrice,
                    UnitPrice = item.UnitPrice,
                    TavId = item.TavId
                };
                newitem.PropertyChanged += (s, e) => Recalculate_Order();
                ItemsList.Add(newitem);
            }
        }
        /// <summary>
        /// The document goes into AppContext.Items under "Sales.SelectedCustomerHave" for the
        /// payment dialog; the return skips the final HideModal, which runs on decline or
        /// exception.
        /// </summary>
        private void Refund(object obj)
        {
            try
            {
                if (Utility.AlerteQuestion("êtes-vous sûr pour que cet avoir est remboursé ?"))
                {
                    ShowModal();
                    Utility.Set(AppContext.Items, "Sales.SelectedCustomerHave", _customerhave);
                    var dialog = new PaymentViewDialog();
                    dialog.ShowDialog();
                    this.HideModal();
                    return;
                }

            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
            }
            this.HideModal();
        }
        /// <summary>
        /// Async void; the event is dispatched and the tab closed only when the delete call returns
        /// true, and HasChanged is cleared before CloseCommand runs.
        /// </summary>
        protected async override void Remove(object obj)
        {
            try
            {
                if (Utility.AlerteQuestion("êtes-vous sûr pour supprimer cet avoir ?"))
                {
                    if (await AppContext.Current.DeleteCustomerHaveAsync(Id))
                    {
                        Utility.AlerteSuccess("votre operation a bien réussi");
                        HasChanged = false;
                        SPropertyInstanceManager<EventDispatcher<CustomerHave>>.Instance.Dispatch(_customerhave, EventAction.Deleted);
                        CloseCommand.Execute(null);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
                Utility.AlerteError("L'operation n'a pas réussi, Merci de contactez l'administrateur svp !!!");
            }
        }
        /// <summary>
        /// When there are unsaved changes and the user agrees to save, a failed save leaves
        /// HasChanged true and the current document is kept; declining discards the changes.
        /// </summary>
        protected async override void New(object obj)
        {
            if (HasChanged)
            {
                if (Utility.AlerteQuestion("Voulez-vous enregister les modifications ?"))
                {
                    await Save();
                    if (HasChanged) return;
                }
            }
            CustomerHave = new CustomerHave { Date = DateTime.Today };
            SearchClient = string.Empty;
            ItemsList.Clear();
            // Resets pending deletions so lines removed from the previous document are not deleted
            // on the next save.
            _removedItemsList = new List<CustomerHaveItemViewModel>();
            AppContext.AppViewModel.ChangeCurrentTabTitle("Nouvel avoir");
            HasChanged = false;
        }

        /// <summary>
        /// Command-bound wrapper that awaits the Task version.
        /// </summary>
        public async override void Save(object obj = null)
        {
            await Save();
        }

        public async override Task Save()
        {
            try
            {
                StartLoading();
                BeforeSave();
                // The action is chosen before saving because a new document (Id 0) gets its Id
                // from the save.
                var action = Id == 0 ? EventAction.Added : EventAction.Updated;
                // The saved item list is rebuilt from the current UI lines; removed lines are
                // handled separately below.
                _customerhave.Items = ItemsList?.Select(a => a.CustomerHaveItem).ToList();
                _orderbase = await AppContext.Current.SaveCustomerHaveAsync(_customerhave);
                RaisePropertyChanged("Number");
                // Service ids are copied back to the first UI line with the same ProductId, so
                // later saves update these lines instead of inserting them.
                foreach (var item in _customerhave.Items)
                {
                    var e_tem = ItemsList.FirstOrDefault(i => i.ProductId == item.ProductId);
                    e_tem.Id = item.Id;
                }
                // Lines removed in the UI are deleted only after the document save succeeds, each
                // with the current user's id, and the list is then emptied.
                if (_removedItemsList.Any())
                {
                    foreach (var item in _removedItemsList)
                        await AppContext.Current.DeleteCustomerHaveItemAsync(item.Id, AppContext.Current.User?.Id);
                }
                _removedItemsList.Clear();
                LoadAuditAsync();
                AppContext.AppViewModel.ChangeCurrentTabTitle("Avoir client: " + Number);
                SPropertyInstanceManager<EventDispatcher<CustomerHave>>.Instance.Dispatch(_customerhave, action);
                Utility.AlerteSuccess("vos informations sont bien enregistrés");
                HasChanged = false;
            }
            catch (MiteNiaNonSaveException ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
                ShowNonSaveErrorMessage(ex.Message);
            }
            catch (InvalidOperationException ex)
            {
                Utility.AlerteError(ex.Message);
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
                Utility.AlerteError("Un problème technique empêche actuellement le bon fonctionnement de votre application, Merci de contactez votre administrateur.");
            }
            // Reached on success and after every handled error, since all the catch blocks swallow
            // the exception.
            EndLoading();
        }

        /// <summary>
        /// Each new line recalculates the totals on any property change and gets the product reload
        /// callback.
        /// </summary>
        protected override void AddItem(object obj)
        {
            var newitem = new CustomerHaveItemViewModel(CustomerId);
            newitem.PropertyChanged += (s, e) => Recalculate_Order();
            newitem.Reload = ProductReloadCallback;
            ItemsList.Add(newitem);
        }
        /// <summary>
        /// Rights are read under "CustomerHave"; a saved document (Id above 0) is reloaded from the
        /// service, taking the first match.
        /// </summary>
        public override async void LoadDataAsync()
        {
            StartLoading();
            try
            {
                _right = AppContext.Current.GetFeatureRight("CustomerHave");
                if (Id > 0)
                {
                    var customerhave = await AppContext.Current.GetCustomerHavesAsync(Id);
                    _customerhave = customerhave?.List?.FirstOrDefault();
                    RaisePropertyChanged(string.Empty);
                }
                _removedItemsList = new List<CustomerHaveItemViewModel>();
                base.LoadDataAsync();
                // LoadItemsAsync replaces ItemsList, so the collection and item handlers below are
                // attached only after it finishes, on the new collection.
                await LoadItemsAsync();
                LoadWorkFlowAsync();
                ItemsList.CollectionChanged += (s, e) => Recalculate_Order();
                ItemsList?.ToList()?.ForEach(item =>
                {
                    item.PropertyChanged += (s, e) => Recalculate_Order();
                    item.Reload = ProductReloadCallback;
                });
                // Cleared after loading so a freshly loaded document starts with no pending
                // changes.
                HasChanged = false;
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
            }
            EndLoading();
        }

        /// <summary>
        /// Unsaved documents get no workflow; otherwise the chain starts from the invoice's
        /// quotation, then its order, then its delivery, then the invoice itself, and the first id
        /// present wins.
        /// </summary>
        protected async void LoadWorkFlowAsync()
        {
            if (_customerhave.Id == 0) return;
            var wlist = new List<ItemWorkflow>();
            if (_customerhave.InvoiceId.HasValue)
            {
                var all = (await AppContext.Current.GetCustomerInvoicesAsync(_customerhave.InvoiceId))?.List;
                var invoice = all?.FirstOrDefault();
                // A note whose invoice is no longer found shows its own chain.
                if (invoice == null)
                    wlist.AddRange(LoadHaveWorkFlowAsync(_customerhave));
                else if (invoice.QuotationId.HasValue)
                {
                    var quotation = (await AppContext.Current.GetQuotationsAsync(invoice.QuotationId))?.List?.FirstOrDefault();
                    if (quotation != null)
                    {
                        wlist.AddRange(await LoadQuotationWorkFlowAsync(quotation));
                    }
                }
                else if (invoice.OrderId.HasValue)
                {
                    var order = (await AppContext.Current.GetCustomerOrdersAsync(invoice.OrderId))?.List?.FirstOrDefault();
                    if (order != null)
                    {
                        wlist.AddRange(await LoadOrderWorkFlowAsync(order));
                    }
                }
                else if (invoice.DeliveryId.HasValue)
                {
                    var delivery = (await AppContext.Current.GetGoodDeliverysAsync(invoice.DeliveryId))?.List?.FirstOrDefault();
                    if (delivery != null)
                    {
                        wlist.AddRange(await LoadDeliveryWorkFlowAsync(delivery));
                    }
                }
                else
                {
                    wlist.AddRange(await LoadInvoiceWorkFlowAsync(invoice));
                }
            }
            else
            {
                wlist.AddRange(LoadHaveWorkFlowAsync(_customerhave));
            }
            // The Have step is marked current, and the steps are then sorted by Order for display.
            wlist.FirstOrDefault(a => a.Order == (int)WorkflowEnum.Have)?.SetCurrent();
            WorkflowItems = new ObservableCollection<ItemWorkflow>(wlist.OrderBy(a => a.Order));
        }

        /// <summary>
        /// A new document (Id 0) gets an empty collection; otherwise lines are fetched and wrapped,
        /// and the audit is reloaded.
        /// </summary>
        internal async Task LoadItemsAsync()
        {
            var items = new List<CustomerHaveItemViewModel>();
            if (this.Id > 0)
            {
                _customerhave.Items = await AppContext.Current.GetCustomerHaveItemsAsync(Id);
                items = _customerhave.Items?.ConvertAll(a => new CustomerHaveItemViewModel(a, CustomerId));
                LoadAuditAsync();
            }
            this.ItemsList = new ObservableCollection<CustomerHaveItemViewModel>(items);
        }

        protected async override void LoadAuditAsync()
        {
            // Audit entries are looked up by the ItemsEnum.CustomerHave name and the document Id.
            var auditList = await AppContext.Current.GetAuditsAsync(ItemsEnum.CustomerHave.ToString(), Id);
            this.Audit = new AuditControlViewModel { List = auditList?.ConvertAll(a => new AuditViewModel(a)) };
        }

        protected override void AddItemFromBareCode(Product product)
        {
            // A scanned product becomes a line with quantity 1 and the same change and reload
            // hooks as AddItem.
            var newitem = new CustomerHaveItemViewModel(CustomerId) { Product = product, ProductId = product.Id, Quantity = 1 };
            newitem.PropertyChanged += (s, e) => Recalculate_Order();
            newitem.Reload = ProductReloadCallback;
            ItemsList.Add(newitem);
        }

        /// <summary>
        /// A new document is dated today.
        /// </summary>
        public CustomerHaveViewModel() : base(new CustomerHave { Date = DateTime.Today })
        {
        }

        public CustomerHaveViewModel(CustomerHave customerhave) : base(customerhave)
        {

        }
    }
}
