/*
 * Edits a supplier goods receipt: it loads it by id, edits its lines, saves, validates or
 * unvalidates it, transfers it to another document type, deletes it, prints it and records
 * supplier advances against it. All data lives in the base class's order object, which the private
 * property reads as a GoodReceipt, and server calls go through AppContext.Current. LoadDataAsync
 * fetches the feature rights, the receipt and its lines, then wires each line's change events to
 * Recalculate_Order. Each save, validation, deletion or transfer then sends an event through the
 * shared GoodReceipt dispatcher. HasChanged is cleared only after a successful load or save, and
 * New relies on that to tell whether a save worked.
 */
using MiteNia.Common.Events;
using MiteNia.Gestion.Service.Data;
using MiteNia.Gestion.Service.Data.Enum;
using MiteNia.WPF.Gestion.Helper;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using MiteNia.Common;
using MiteNia.Common.Exception;
using MiteNia.Common.Log;
using MiteNia.Common.Pattern;
using MiteNia.Common.Util;
using MiteNia.Common.WPF;
using MiteNia.WPF.Gestion.Views.Dialog;

namespace MiteNia.WPF.Gestion.ViewModel
{
    /// <summary>
    /// Line items are GoodReceiptItemViewModel instances kept in the inherited ItemsList, and
    /// removed lines wait in _removedItemsList until the next save.
    /// </summary>
    public class GoodReceiptViewModel : SupplierOrderBaseViewModel<GoodReceiptItemViewModel>
    {
        /// <summary>
        /// This is a typed view over the inherited _orderbase. It returns null if that object is
        /// not a GoodReceipt, so every member that dereferences it assumes a receipt is loaded.
        /// </summary>
        private GoodReceipt _goodreceipt { get { return _orderbase as GoodReceipt; } set { _orderbase = value; } }

        public bool IsDeleted { get; set; }

        /// <summary>
        /// The setter raises a change notification with an empty property name so that bindings to
        /// every property refresh after the whole receipt is replaced.
        /// </summary>
        public GoodReceipt GoodReceipt
        {
            get { return _orderbase as GoodReceipt; }
            set
            {
                _orderbase = value;
                RaisePropertyChanged(string.Empty, true);
            }
        }

        public DateTime? ReceiptDate
        {
            get { return _goodreceipt.ReceiptDate; }
            set { _goodreceipt.ReceiptDate = value; RaisePropertyChanged(); }
        }

        public bool IsReadOnly
        {
            get { return !IsValidated; }
        }

        public int? OrderId
        {
            get { return _goodreceipt.OrderId; }
            set { _goodreceipt.OrderId = value; RaisePropertyChanged(); }
        }

        /// <summary>
        /// This property reads and writes ExerciceId on the receipt.
        /// </summary>
        public int CompanyId
        {
            get { return _goodreceipt.ExerciceId; }
            set { _goodreceipt.ExerciceId = value; RaisePropertyChanged(); }
        }
        /// <summary>
        /// Transfer takes precedence over validation. A receipt that is both transferred and
        /// validated shows "Transferé", and one that is neither shows "Brouillon".
        /// </summary>
        public override string State
        {
            get
            {
                if (IsTransferred)
                    return "Transferé";
                else
                if (IsValidated)
                    return "Validé";
                else
                    return "Brouillon";
            }
        }

        /// <summary>
        /// These rights start as default objects and are replaced in LoadDataAsync. The command
        /// predicates read them, so a command's availability can change once loading finishes.
        /// </summary>
        private FeatureRight _invoiceRight = new FeatureRight();
        private FeatureRight _advanceRight = new FeatureRight();

        public GoodReceiptViewModel() : base(new GoodReceipt() { Date = DateTime.Today })
        {
        }
        public GoodReceiptViewModel(GoodReceipt goodreceipt) : base(goodreceipt)
        {
        }
        /// <summary>
        /// The commands are built here with predicates that combine validation state, the saved id,
        /// pending changes and the feature rights. Transfer needs a saved, validated,
        /// not-yet-transferred receipt. Advance needs a validated receipt with no unsaved changes.
        /// </summary>
        public override object Initialize(Dictionary<string, object> items)
        {
            TransferCommand = new RelayCommand(Transfer, op => IsValidated && Id != 0 && _invoiceRight.Edit && _purchasesRight.Edit && IsTransferred == false);
            AdvanceCommand = new RelayCommand(Advance, op => HasChanged == false && IsValidated && _advanceRight.Edit && _purchasesRight.Edit);
            // The list-refresh callback is taken out of the shared item bag and removed. Only the
            // first view model initialized after it was stored receives it.
            if (Utility.Existe(AppContext.Items, "UpdatePurchasesList"))
            {
                callback = Utility.Get<Action<object>>(AppContext.Items, "UpdatePurchasesList");
                AppContext.Items.Remove("UpdatePurchasesList");
            }
            // LoadDataAsync is async void and is not awaited, so base.Initialize runs while the
            // data is still loading.
            LoadDataAsync();
            return base.Initialize(items);
        }

        /// <summary>
        /// Préparer et charger les données pour l'impression
        /// </summary>
        internal override async void Print(object obj)
        {
            try
            {
                // The helper says whether the report is a custom file. A custom report is loaded
                // from the returned path, and a built-in report uses the path as an embedded
                // resource name.
                var (isCustom, path) = await Reporting2Helper.GetReport();

                var data = AppContext.Items;
                var reportViewer = new ReportViewerViewModel
                {
                    Title = "Aperçu - Bon de réception",
                    TypeId = -860 * Id,
                    EmbeddedResourceName = isCustom ? default : path,
                    ReportPath = isCustom ? path : default,
                    ReportDataTableList = new List<System.Data.DataTable>
                    {
                        (await Reporting2Helper.GetOrderData(_goodreceipt, _goodreceipt.Items))
                    }
                };
                // The viewer model is passed to the viewer through the shared item bag under this
                // key, and the viewer is opened by command name. The key must be set before the
                // command runs.
                Utility.Set(data, "ReportViewerViewModel", reportViewer);
                AppContext.AppViewModel?.OpenCommand?.Execute("ShowReportViewer");
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
            }
        }

        protected override async void Remove(object obj)
        {
            try
            {
                if (Utility.AlerteQuestion("êtes-vous sûr pour supprimer ce bon de réception ?") == true)
                {
                    // A false result from the delete call is treated as the receipt having been
                    // transferred already, and that message is shown.
                    if (await AppContext.Current.DeleteGoodReceiptAsync(Id))
                    {
                        // The Deleted event is sent before the tab closes so that lists listening
                        // on the dispatcher can drop this receipt.
                        SPropertyInstanceManager<EventDispatcher<GoodReceipt>>.Instance.Dispatch(GoodReceipt, EventAction.Deleted);
                        Utility.AlerteSuccess("votre operation a bien réussi");
                        CloseCommand.Execute(null);
                    }
                    else
                    {
                        Utility.AlerteError("Ce bon de réception est déjà transferé en facture, impossible du supprimer");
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
        /// When there are unsaved edits and the user asks to save, Save clears HasChanged only on
        /// success. If the flag is still set afterwards the save failed, and the method returns to
        /// keep the edits. If the user declines, the edits are discarded.
        /// </summary>
        protected override async void New(object obj)
        {
            if (HasChanged)
            {
                if (Utility.AlerteQuestion("Voulez-vous enregister les modifications ?") == true)
                {
                    await Save();
                    if (HasChanged) return;
                }
            }
            GoodReceipt = new GoodReceipt { Date = DateTime.Today };
            SearchSupplier = string.Empty;
            ItemsList.Clear();
            // A fresh removal list keeps deletions queued for the previous receipt from being sent
            // on the next save.
            _removedItemsList = new List<GoodReceiptItemViewModel>();
            AppContext.AppViewModel.ChangeCurrentTabTitle("Nouveau bon récp");
            HasChanged = false;
        }

        /// <summary>
        /// The dialog finds the receipt through the shared item bag, so the receipt is stored
        /// before the dialog opens. HideModal sits after the catch block, so the overlay is removed
        /// even if the dialog throws.
        /// </summary>
        private void Advance(object obj)
        {
            try
            {
                ShowModal();
                Utility.Set(AppContext.Items, "Purchases.SelectedReceipt", this._goodreceipt);
                AdvanceViewDialog dialog = new AdvanceViewDialog(new SupplierAdvanceViewModel());
                dialog.ShowDialog();
                var vm = dialog.DataContext as SupplierAdvanceViewModel;
                // The advance payment and the callback are applied only when the dialog's model
                // comes back with a receipt attached. Closing the dialog without one leaves the
                // receipt unchanged.
                if (vm?.SupplierAdvance?.Receipt != null)
                {
                    AdvancePayment = vm.SupplierAdvance.Receipt.AdvancePayment;
                    callback?.Invoke(dialog.DataContext);
                }
            }
            catch (Exception e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, e);
            }
            HideModal();
        }

        private async void Transfer(object info)
        {
            try
            {
                StartLoading();
                // The command parameter names the target document type as an ItemsEnum member
                // name. The server reply is a list of strings: its first entry is shown in the
                // prompt, and its last entry is passed to OpenItem together with the target.
                if (info is string item)
                {
                    List<string> msg = new List<string>();
                    if (System.Enum.TryParse(item, out ItemsEnum target))
                    {
                        msg = await AppContext.Current.Transfer(Id, ItemsEnum.GoodReceipt, target);
                    }

                    _goodreceipt.IsTransferred = true;

                    SPropertyInstanceManager<EventDispatcher<GoodReceipt>>.Instance.Dispatch(_goodreceipt, EventAction.Updated);
                    if (Utility.AlerteQuestion(msg.FirstOrDefault() + ", Voulez-vous ouvrir cette pièce ?") == true)
                    {
                        AppHelper.OpenItem(msg.LastOrDefault(), target);
                    }
                }
            }
            catch (Exception ex)
            {
                Utility.AlerteError(ex.Message);
            }
            EndLoading();
        }

        /// <summary>
        /// Lines are fetched from the server only when none are in memory. A null reply becomes an
        /// empty list, so CheckItemsStock always receives a list.
        /// </summary>
        public async Task CheckStock()
        {
            if (_goodreceipt.Items == null || !_goodreceipt.Items.Any())
            {
                _goodreceipt.Items = await AppContext.Current.GetGoodReceiptItemsAsync(Id);
                _goodreceipt.Items = _goodreceipt.Items ?? new List<GoodReceiptItem>();
            }
            await CheckItemsStock(_goodreceipt.Items);
        }

        protected override async void Validate(object name)
        {
            var saved = false;
            try
            {
                // Only the parameter "Validate" validates. Any other value, including null,
                // unvalidates.
                bool validate = name as string == "Validate";
                if (Utility.AlerteQuestion("êtes-vous sûr pour " + (validate ? "valider" : "dévalider") + " ce bon de réception") == true)
                {
                    StartLoading();
                    IsValidated = validate;
                    // Stock is checked only on unvalidation, before the save. This is the step
                    // that may have to undo the stock this receipt added.
                    if (!validate) await CheckStock();
                    _goodreceipt = await AppContext.Current.SaveGoodReceiptAsync(_goodreceipt);
                    saved = true;
                    LoadAuditAsync();
                    HasChanged = false;

                    SPropertyInstanceManager<EventDispatcher<GoodReceipt>>.Instance.Dispatch(GoodReceipt, EventAction.Updated);
                    Utility.AlerteSuccess("Le bon de réception N° " + Number + " est bien validé");
                }
            }
            catch (MiteNiaNonSaveException ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
                // The server reports the stock failure through the exception message
                // "Invalid_Stock_State", which is compared exactly.
                if (ex.Message.Equals("Invalid_Stock_State"))
                    Utility.AlerteError("L'état du stock ne permet pas de dévalider cette pièce");
                else
                    Utility.AlerteError("L'operation n'a pas réussi, Merci de contactez l'administrateur svp !!!");
            }
            catch (MiteNiaStockNotEnoughException sex)
            {
                Utility.AlerteError(sex.Message);
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
                Utility.AlerteError("L'operation n'a pas réussi, Merci de contactez l'administrateur svp !!!");
            }
            finally
            {
                // A save failure leaves the flag at its value from before the attempt; once saved,
                // the server result stands.
                if (!saved)
                    IsValidated = name as string != "Validate";
                // HasChanged is cleared whether or not the save succeeded, because the only change
                // made here is the validation flag, and that flag has already been restored on
                // failure.
                HasChanged = false;
            }
            EndLoading();
        }

        /// <summary>
        /// This overload lets a command parameter call the awaitable Save.
        /// </summary>
        public override async void Save(object obj = null)
        {
            await Save();
        }

        public override async Task Save()
        {
            try
            {
                StartLoading();
                BeforeSave();
                // The event kind is chosen before saving because the save gives a new receipt its
                // id. For example, a receipt with Id 0 is announced as Added even though it has an
                // id afterwards.
                var action = Id == 0 ? EventAction.Added : EventAction.Updated;
                // The receipt's lines are rebuilt from the edited rows on every save, so the
                // server receives the current set of lines.
                _goodreceipt.Items = ItemsList?.Select(a => (a.GoodReceiptItem))?.ToList();

                _goodreceipt = await AppContext.Current.SaveGoodReceiptAsync(_goodreceipt);
                RaisePropertyChanged(nameof(Number), true);

                // Now Update Item IDs.
                foreach (var item in _goodreceipt.Items)
                {
                    GoodReceiptItemViewModel itemVM = ItemsList.FirstOrDefault(i => i.ProductId == item.ProductId);
                    itemVM.Id = item.Id;
                }
                // remove items
                if (_removedItemsList.Any())
                {
                    foreach (var item in _removedItemsList)
                        await AppContext.Current.DeleteGoodReceiptItemAsync(item.Id);
                }
                _removedItemsList.Clear();
                LoadAuditAsync();
                AppContext.AppViewModel.ChangeCurrentTabTitle($"Bon récep: {Number}");
                SPropertyInstanceManager<EventDispatcher<GoodReceipt>>.Instance.Dispatch(GoodReceipt, action);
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
            EndLoading();
        }

        protected override void AddItem(object obj)
        {
            var item = new GoodReceiptItemViewModel(SupplierId, true);
            // Any property change on the new row triggers Recalculate_Order. Reload stores the
            // typed text as the product search and starts a search.
            item.PropertyChanged += (s, e) => Recalculate_Order();
            item.Reload = (op) => { _searchProduct = op; SearchProductsAsync(); };
            ItemsList.Add(item);
        }

        private void ItemsList_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => Recalculate_Order();

        private void Invoice_SelectedItem(GoodReceiptItemViewModel item)
        {
            item.PropertyChanged += (s, e) => Recalculate_Order();
            item.Reload = new Action<string>(ProductReloadCallback);
        }

        public override async void LoadDataAsync()
        {
            try
            {
                StartLoading();
                // The rights are loaded first because the command predicates and the base loading
                // read them.
                _right = AppContext.Current.GetFeatureRight("GoodReceipt");
                _purchasesRight = AppContext.Current.GetFeatureRight("Purchases");
                _invoiceRight = AppContext.Current.GetFeatureRight("SupplierInvoice");
                _advanceRight = AppContext.Current.GetFeatureRight("SupplierAdvance");
                if (Id > 0)
                {
                    var serviceMessage = await AppContext.Current.GetGoodReceiptsAsync(Id);
                    // The receipt is replaced by the first result returned for this id. If nothing
                    // is returned it becomes null.
                    _goodreceipt = serviceMessage?.List?.FirstOrDefault();
                    RaisePropertyChanged(string.Empty, true);
                }
                _removedItemsList = new List<GoodReceiptItemViewModel>();
                base.LoadDataAsync();

                // LoadItemsAsync replaces ItemsList with a new collection. The CollectionChanged
                // handler below must be attached after that call, or it would be attached to the
                // discarded collection.
                await LoadItemsAsync();
                LoadWorkFlowAsync();
                ItemsList.CollectionChanged += (s, e) => Recalculate_Order();
                // Rows loaded from the server get the same recalculation and reload wiring that
                // AddItemFromBareCode gives new rows.
                ItemsList?.ToList()?.ForEach(item =>
                {
                    item.PropertyChanged += (s, e) => Recalculate_Order();
                    item.Reload = new Action<string>(ProductReloadCallback);
                });
                // This runs last because the loading steps above raise change notifications that
                // would otherwise mark the receipt as modified.
                HasChanged = false;
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
            }
            EndLoading();
        }

        protected async void LoadWorkFlowAsync()
        {
            // currently we don't have ID so we won't show workflow
            if (_goodreceipt.Id == 0)
                return;
            // A receipt made from a supplier order shows the order's workflow. One made without an
            // order shows its own workflow. If the order cannot be found, the list stays empty.
            var wlist = new List<ItemWorkflow>();
            if (_goodreceipt?.OrderId != null)
            {
                var order = (await AppContext.Current.GetSupplierOrdersAsync(_goodreceipt.OrderId)).List?.FirstOrDefault();
                if (order != null)
                {
                    wlist.AddRange(await LoadOrderWorkFlowAsync(order));
                }
            }
            else
            {
                wlist.AddRange(await LoadReceiptWorkFlowAsync(_goodreceipt));
            }
            // The step whose Order is 2 is marked current, and the steps are displayed sorted by
            // Order.
            wlist.FirstOrDefault(a => a.Order == 2)?.SetCurrent();
            WorkflowItems = new ObservableCollection<ItemWorkflow>(wlist.OrderBy(a => a.Order));
        }

        internal async Task LoadItemsAsync()
        {
            var items = new List<GoodReceiptItemViewModel>();

            // An unsaved receipt (Id 0) gets an empty collection. A saved one has its lines
            // reloaded from the server, and a null reply becomes an empty list.
            if (Id > 0)
            {
                _goodreceipt.Items = await AppContext.Current.GetGoodReceiptItemsAsync(Id) ?? new List<GoodReceiptItem>();
                items = _goodreceipt.Items?.ConvertAll(a => new GoodReceiptItemViewModel(a, SupplierId));
                LoadAuditAsync();
            }
            ItemsList = new ObservableCollection<GoodReceiptItemViewModel>(items);
        }

        protected override async void LoadAuditAsync()
        {
            // Audits are looked up by the receipt type's name and the receipt id.
            var auditList = await AppContext.Current.GetAuditsAsync(ItemsEnum.GoodReceipt.ToString(), Id);
            Audit = new AuditControlViewModel
            {
                List = auditList?.ConvertAll(a => new AuditViewModel(a))
            };
        }

        protected override void AddItemFromBareCode(Product product)
        {
            // A scanned product is added as a new row with quantity 1. It is not merged with an
            // existing row for the same product.
            var item = new GoodReceiptItemViewModel(SupplierId, true)
            {
                Product = product,
                ProductId = product.Id,
                Quantity = 1
            };
            item.PropertyChanged += (s, e) => Recalculate_Order();
            item.Reload = new Action<string>(ProductReloadCallback);
            ItemsList.Add(item);
        }
    }
}
