/*
 * Drives the supplier order screen: the order lives in the base class's _orderbase field, and each
 * line is wrapped in a SupplierOrderItemViewModel. Initialize builds the Transfer and Advance
 * commands, takes a one-time list-refresh callback from AppContext.Items and starts LoadDataAsync.
 * That load fetches feature rights, the order, its lines, the workflow and the audit, then ties
 * line changes to Recalculate_Order. Save, Validate, Transfer and Remove persist through
 * AppContext.Current and then publish the order on the shared EventDispatcher<SupplierOrder>
 * instance so other views can react.
 */
using MiteNia.Common;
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
using MiteNia.WPF.Gestion.Views.Dialog;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace MiteNia.WPF.Gestion.ViewModel
{
    /// <summary>
    /// Wraps one SupplierOrderItem in the base item view model, which holds it in _orderitembase.
    /// </summary>
    public class SupplierOrderItemViewModel : SupplierOrderItemBaseViewModel
    {
        /// <summary>
        /// The getter uses an 'as' cast, so it returns null when the stored item is not a
        /// SupplierOrderItem.
        /// </summary>
        public SupplierOrderItem SupplierOrderItem { 
            get { return _orderitembase as SupplierOrderItem; } 
            set
            {
                _orderitembase = value;
                RaisePropertyChanged(nameof(SupplierOrderItem));
            }
        }

        public int OrderId { 
            
            // Unlike SupplierOrderItem, this dereferences the cast result directly and throws
            // NullReferenceException if the stored item is not a SupplierOrderItem.
            get { return (_orderitembase as SupplierOrderItem).OrderId; } 
            set {
                (_orderitembase as SupplierOrderItem).OrderId = value;
                RaisePropertyChanged(nameof(OrderId));
            } 
        }
   

        /// <summary>
        /// Starts from a fresh, empty SupplierOrderItem; supplierId and initialized are passed
        /// through to the base unchanged.
        /// </summary>
        public SupplierOrderItemViewModel(int? supplierId = null, bool initialized = true):base(new SupplierOrderItem(),supplierId,initialized)
        {
        }

        public SupplierOrderItemViewModel(SupplierOrderItem supplierorderitem,int? supplierId = null):base(supplierorderitem,supplierId)
        {
        }
    }
    /// <summary>
    /// View model for one supplier order, with line items held as SupplierOrderItemViewModel in the
    /// base ItemsList.
    /// </summary>
    public class SupplierOrderViewModel : SupplierOrderBaseViewModel<SupplierOrderItemViewModel>
    {
        /// <summary>
        /// These rights start as default FeatureRight objects and are replaced in LoadDataAsync;
        /// until then, the command predicates read the defaults.
        /// </summary>
        FeatureRight _invoiceRight = new FeatureRight();
        FeatureRight _receiptRight = new FeatureRight();
        FeatureRight _advanceRight = new FeatureRight();


        /// <summary>
        /// Private typed alias over the same _orderbase field as the public SupplierOrder property,
        /// but its setter raises no change notification.
        /// </summary>
        private SupplierOrder _supplierorder { get { return _orderbase as SupplierOrder; } set { _orderbase = value; } }
        public SupplierOrder SupplierOrder
        {
            get { return _orderbase as SupplierOrder; }
            set
            {
                _orderbase = value;
                // An empty property name tells WPF bindings that every property may have changed,
                // which fits because the whole order object was swapped.
                RaisePropertyChanged(string.Empty, true);
            }
        }

        public DateTime? ReceiptDate { get { return _supplierorder.ReceiptDate; } set { _supplierorder.ReceiptDate = value; RaisePropertyChanged(nameof(ReceiptDate)); } }
        public bool IsReadOnly { get { return !IsValidated; } }

        /// <summary>
        /// Transfer takes priority over validation: an order that is both validated and transferred
        /// reports "Transferée"; an order that is neither reports "Brouillon".
        /// </summary>
        public override string State
        {
            get
            {
                if (IsTransferred)
                {
                    return "Transferée";
                }
                if (IsValidated)
                {
                    return "Validée";
                }
                return "Brouillon";
            }
        }


        /// <summary>
        /// A new order is dated today; Id stays 0, so LoadDataAsync and LoadItemsAsync skip their
        /// server fetches.
        /// </summary>
        public SupplierOrderViewModel() : base(new SupplierOrder() { Date = DateTime.Today })
        {
        }
        public SupplierOrderViewModel(SupplierOrder supplierorder) : base(supplierorder)
        {
        }

        /// <summary>
        /// The commands are created before loading starts. Because LoadDataAsync is async void,
        /// base.Initialize runs before the loading finishes.
        /// </summary>
        public override object Initialize(Dictionary<string, object> items)
        {
            TransferCommand = new RelayCommand(param => Transfer(param), param => CanTransfert(param));
            AdvanceCommand = new RelayCommand(param => Advance(param), param => !HasChanged && IsValidated && _advanceRight.Edit && _purchasesRight.Edit);

            // The callback is removed after it is read, so only this instance picks it up and a
            // later screen does not reuse it.
            if (AppContext.Items.Existe("UpdatePurchasesList"))
            {
                callback = AppContext.Items.Get<Action<object>>("UpdatePurchasesList");
                AppContext.Items.Remove("UpdatePurchasesList");
            }
            LoadDataAsync();
            return base.Initialize(items);
        }


        /// <summary>
        /// Transfer needs a validated, saved order (Id not 0) that is not yet transferred, plus
        /// edit rights on purchases and on the target. For example, "GoodReceipt" with no receipt
        /// edit right gives false. If info does not parse, target is the enum default and only the
        /// general checks apply.
        /// </summary>
        private bool CanTransfert(object info)
        {
            if (IsTransferred)
                return false;

            bool tranfert = IsValidated && Id != 0 && _purchasesRight.Edit;
            System.Enum.TryParse(info as string, out ItemsEnum target);
            switch (target)
            {
                case ItemsEnum.SupplierInvoice:
                    tranfert &= _invoiceRight.Edit;
                    break;
                case ItemsEnum.GoodReceipt:
                    tranfert &= _receiptRight.Edit;
                    break;
            }

            return tranfert;
        }
        /// <summary>
        /// Builds a report viewer model, stores it in AppContext.Items and asks the app to open the
        /// viewer. Failures are only logged; the user gets no message.
        /// </summary>
        internal async override void Print(object obj)
        {
            try
            {
                // isCustom selects a file path (ReportPath) over an embedded resource name;
                // exactly one of the two is set.
                var (isCustom, path) = await Reporting2Helper.GetReport();
                var items = AppContext.Items;

                // TypeId is -869 times the order Id; for example, Id 3 gives -2607.
                items.Set("ReportViewerViewModel", new ReportViewerViewModel()
                {
                    Title = "Aperçu - Commande",
                    TypeId = -869 * Id,
                    EmbeddedResourceName = !isCustom ? path : null,
                    ReportPath = isCustom ? path : null,
                    ReportDataTableList = new List<DataTable>() { 
                        (DataTable)await Reporting2Helper.GetOrderData(_supplierorder, _supplierorder.Items)
                    }
                });

                AppContext.AppViewModel?.OpenCommand?.Execute("ShowReportViewer");
            }
            catch (System.Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
            }
        }

        /// <summary>
        /// A false result from the delete call is treated as "already transferred". Only a
        /// successful delete publishes Deleted and closes the tab.
        /// </summary>
        protected async override void Remove(object obj)
        {
            try
            {
                if (Utility.AlerteQuestion("êtes-vous sûr pour supprimer cette commande ?"))
                {
                    if (await AppContext.Current.DeleteSupplierOrderAsync(Id))
                    {
                        Utility.AlerteSuccess("votre operation a bien réussi");
                        SPropertyInstanceManager<EventDispatcher<SupplierOrder>>.Instance.Dispatch(SupplierOrder, EventAction.Deleted);
                        CloseCommand.Execute(null);
                        return;
                    }
                    Utility.AlerteError("Cette commande est déjà transferée en bon réception/facture, impossible de la supprimer");
                }
            }
            catch (System.Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
                Utility.AlerteError("L'operation n'a pas réussi, Merci de contactez l'administrateur svp !!!");
            }
        }

        /// <summary>
        /// Resets the screen to a blank order. If the user chooses to save and Save fails,
        /// HasChanged stays true (Save does not clear it on error), so the early return keeps the
        /// current order on screen.
        /// </summary>
        protected override async void New(object obj)
        {

            if (HasChanged)
            {
                if (Utility.AlerteQuestion("Voulez-vous enregister les modifications ?"))
                {
                    await Save();
                    if (HasChanged) return;
                }
            }
            SupplierOrder = new SupplierOrder() { Date = DateTime.Today };
            SearchSupplier = string.Empty;
            ItemsList.Clear();
            // A fresh list is needed so lines removed from the previous order are not deleted
            // during the next Save.
            _removedItemsList = new List<SupplierOrderItemViewModel>();
            AppContext.AppViewModel.ChangeCurrentTabTitle("Nouvelle cde");
            HasChanged = false;
        }

        /// <summary>
        /// Hands the current order to the advance dialog through AppContext.Items under
        /// "Purchases.SelectedOrder". After the dialog closes, it copies back the order's
        /// AdvancePayment if the dialog produced one.
        /// </summary>
        private void Advance(object obj)
        {
            try
            {
                ShowModal();
                Utility.Set(AppContext.Items, "Purchases.SelectedOrder", SupplierOrder);
                AdvanceViewDialog screen = new AdvanceViewDialog(new SupplierAdvanceViewModel());
                screen.ShowDialog();
                if(screen.DataContext is SupplierAdvanceViewModel vm && vm.SupplierAdvance != null && vm.SupplierAdvance.Order != null)
                {
                    AdvancePayment = vm.SupplierAdvance.Order.AdvancePayment;
                }
            }
            catch (Exception e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, e);
            }
            // Sits outside the try, so the modal overlay is hidden even after a logged exception.
            HideModal();
        }

        /// <summary>
        /// The argument "Validate" validates the order; any other value unvalidates it. The flag is
        /// saved immediately, and on failure it is set back to the opposite state.
        /// </summary>
        protected async override void Validate(object name)
        {
            try
            {
                var validate = (name as string) == "Validate";
                if (Utility.AlerteQuestion("êtes-vous sûr pour " + (validate ? "valider" : "dévalider") + " cette commande"))
                {
                    StartLoading();
                    IsValidated = (name as string) == "Validate";
                    // The saved order returned by the service replaces the local one, so
                    // server-assigned values take effect.
                    _supplierorder = await AppContext.Current.SaveSupplierOrderAsync(_supplierorder);
                    LoadAuditAsync();
                    HasChanged = false;
                    SPropertyInstanceManager<EventDispatcher<SupplierOrder>>.Instance.Dispatch(SupplierOrder, EventAction.Updated);
                    Utility.AlerteSuccess("La commande N° " + Number + " est bien validée");
                }
            }
            catch (System.Exception ex)
            {
                IsValidated = (name as string) != "Validate";
                HasChanged = false;
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
                Utility.AlerteError("L'operation n'a pas réussi, Merci de contactez l'administrateur svp !!!");
            }
            EndLoading();

        }

        /// <summary>
        /// Transfers the order into the target document named by info. The service returns
        /// messages: the first is shown in the prompt and the last is passed to AppHelper.OpenItem
        /// to open the new document.
        /// </summary>
        private async void Transfer(object info)
        {
            try
            {
                StartLoading();
                if (info is string)
                {
                    List<string> msg = new List<string>();
                    if (System.Enum.TryParse<ItemsEnum>(info.ToString(), out ItemsEnum target))
                        msg = await AppContext.Current.Transfer(Id, ItemsEnum.SupplierOrder, target);

                    _supplierorder.IsTransferred = true;
                    SPropertyInstanceManager<EventDispatcher<SupplierOrder>>.Instance.Dispatch(SupplierOrder, EventAction.Updated);

                    if (Utility.AlerteQuestion(msg.FirstOrDefault() + ", Voulez-vous ouvrir cette pièce ?"))
                        AppHelper.OpenItem(msg.LastOrDefault(), target);
                }
            }
            catch (Exception ex)
            {
                // The exception text is shown to the user but not logged.
                Utility.AlerteError(ex.Message);
            }
            EndLoading();
        }

        /// <summary>
        /// Command entry point that forwards to the awaitable Save.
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
                // The action is chosen before saving, because an Id of 0 means the order has not
                // been created yet.
                EventAction action = Id == 0 ? EventAction.Added : EventAction.Updated;
                // The line view models are flattened back into the order so the service saves the
                // lines along with the header.
                _supplierorder.Items = ItemsList?.Select(a => a.SupplierOrderItem)?.ToList();
                _supplierorder = await AppContext.Current.SaveSupplierOrderAsync(_supplierorder);
                RaisePropertyChanged(nameof(Number), true);

                // Copies each saved line's Id back to the first on-screen row with the same
                // ProductId, so later saves update those rows instead of inserting them again.
                foreach (var item in _supplierorder.Items)
                {
                    var e_tem = ItemsList.FirstOrDefault(i => i.ProductId == item.ProductId);
                    e_tem.Id = item.Id;
                }

                // Lines the user removed are deleted only after the order itself has saved, each
                // call tagged with the current user's Id.
                if (_removedItemsList.Any())
                {
                    foreach (var item in _removedItemsList) await AppContext.Current.DeleteSupplierOrderItemAsync(item.Id, AppContext.Current.User?.Id);
                }
                _removedItemsList.Clear();


                LoadAuditAsync();

                AppContext.AppViewModel.ChangeCurrentTabTitle("Cmde fourn: " + Number);
                SPropertyInstanceManager<EventDispatcher<SupplierOrder>>.Instance.Dispatch(SupplierOrder, action);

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
            catch (System.Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
                Utility.AlerteError("Un problème technique empêche actuellement le bon fonctionnement de votre application, Merci de contactez votre administrateur.");
            }
            EndLoading();
        }

        /// <summary>
        /// Every added row recalculates the order totals whenever any of its properties changes.
        /// </summary>
        protected override void AddItem(object obj)
        {
            var item = new SupplierOrderItemViewModel(SupplierId);
            item.PropertyChanged += (s, e) => Recalculate_Order();
            item.Reload = ProductReloadCallback;
            ItemsList.Add(item);
        }

        /// <summary>
        /// Adding or removing rows also triggers a recalculation.
        /// </summary>
        private void itemsListCollectionChanged(object s, NotifyCollectionChangedEventArgs e) => Recalculate_Order();

        /// <summary>
        /// Gives rows loaded from the server the same wiring that AddItem gives new rows.
        /// </summary>
        private void initializeItem(SupplierOrderItemViewModel item)
        {
            item.PropertyChanged += (s, e) => Recalculate_Order();
            item.Reload = ProductReloadCallback;
        }

        /// <summary>
        /// Calls the base implementation explicitly, because this class overrides LoadDataAsync.
        /// </summary>
        private void initialize() => base.LoadDataAsync();

        public async override void LoadDataAsync()
        {
            StartLoading();
            ItemsEnum curentItem = ItemsEnum.SupplierOrder;
            try
            {
                // Rights are read first so the command predicates see real values once loading
                // ends.
                _right = AppContext.Current.GetFeatureRight(curentItem.ToString());
                _invoiceRight = AppContext.Current.GetFeatureRight("SupplierInvoice");
                _receiptRight = AppContext.Current.GetFeatureRight(ItemsEnum.GoodReceipt.ToString());
                _advanceRight = AppContext.Current.GetFeatureRight(ItemsEnum.SupplierDeposite.ToString());

                if (Id > 0)
                {
                    // Reloads the order from the server by Id, replacing whatever the constructor
                    // received.
                    _supplierorder = (await AppContext.Current.GetSupplierOrdersAsync(id: Id))?.List?.FirstOrDefault();
                    RaisePropertyChanged(string.Empty, true);
                }
                _removedItemsList = new List<SupplierOrderItemViewModel>();
                initialize();
                await LoadItemsAsync();
                LoadWorkFlowAsync();
                // Subscribed only after LoadItemsAsync has assigned a new ItemsList, because a
                // handler on the old collection would not carry over.
                ItemsList.CollectionChanged += itemsListCollectionChanged;
                ItemsList?.ToList()?.ForEach(initializeItem);
                // Cleared last so the loading steps above do not leave the order marked as
                // modified.
                HasChanged = false;
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
            }
            EndLoading();
        }

        /// <summary>
        /// Does nothing for an unsaved order. Otherwise it marks the step with Order 1 as current
        /// and shows the steps sorted by Order.
        /// </summary>
        protected async void LoadWorkFlowAsync()
        {
            if (_supplierorder.Id == 0) return;
            List<ItemWorkflow> wlist = new List<ItemWorkflow>();
            wlist.AddRange(await LoadOrderWorkFlowAsync(_supplierorder));

            wlist.FirstOrDefault(a => a.Order == 1)?.SetCurrent();

            WorkflowItems = new ObservableCollection<ItemWorkflow>(wlist.OrderBy(a => a.Order));
        }

        /// <summary>
        /// For an unsaved order (Id 0) ItemsList becomes an empty collection; a null result from
        /// the service is also treated as an empty list.
        /// </summary>
        internal async Task LoadItemsAsync()
        {
            List<SupplierOrderItemViewModel> items = new List<SupplierOrderItemViewModel>();

            if (Id > 0)
            {
                _supplierorder.Items = (await AppContext.Current.GetSupplierOrderItemsAsync(Id)) ?? new List<SupplierOrderItem>();
                items = _supplierorder.Items?.ConvertAll(a => new SupplierOrderItemViewModel(a, SupplierId));
                LoadAuditAsync();
            }

            ItemsList = new ObservableCollection<SupplierOrderItemViewModel>(items);
        }

        /// <summary>
        /// Rebuilds the audit panel from the service's audit records for this order Id.
        /// </summary>
        protected async override void LoadAuditAsync()
        {
            var auditList = await AppContext.Current.GetAuditsAsync(ItemsEnum.SupplierOrder.ToString(), Id);
            Audit = new AuditControlViewModel()
            {
                List = auditList?.ConvertAll(a => new AuditViewModel(a))
            };
        }

        /// <summary>
        /// A scan always adds a new row with quantity 1, even if the product is already on the
        /// order.
        /// </summary>
        protected override void AddItemFromBareCode(Product product)
        {
            var item = new SupplierOrderItemViewModel(SupplierId)
            {
                Product = product,
                ProductId = product.Id,
                Quantity = 1
            };
            item.PropertyChanged += (s, e) => Recalculate_Order();
            item.Reload = ProductReloadCallback;
            ItemsList.Add(item);
        }
    }
}
