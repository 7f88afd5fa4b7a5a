/*
 * Backs the editing screen for one supplier credit note, kept as a service entity in the base
 * class field _orderbase. Initialize takes an optional callback from the shared AppContext.Items,
 * builds RefundCommand and starts LoadDataAsync, which fetches the note by Id and then its items,
 * workflow chain and audit trail. Save and Validate send the entity to SaveSupplierHaveAsync and
 * replace it with the returned copy. Save, Validate and Remove then broadcast Added, Updated or
 * Deleted through a shared EventDispatcher so other screens can refresh. Handlers are mostly async
 * void, so they log failures and show alert dialogs rather than throwing.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

using MiteNia.Common.Events;
using MiteNia.Common.Log;
using MiteNia.Common.Pattern;
using MiteNia.Common.Util;
using MiteNia.Common.WPF;

using MiteNia.Gestion.Service.Data;
using MiteNia.Gestion.Service.Data.Enum;

using MiteNia.WPF.Gestion.Helper;
using MiteNia.WPF.Gestion.Views.Dialog;
using System.Data;
using MiteNia.Common.Exception;

namespace MiteNia.WPF.Gestion.ViewModel
{
    /// <summary>
    /// Item rows are SupplierHaveItemViewModel instances. The base class owns ItemsList,
    /// _orderbase, the loading indicator and the workflow and audit properties used here.
    /// </summary>
    public class SupplierHaveViewModel: SupplierOrderBaseViewModel<SupplierHaveItemViewModel>
    {
        /// <summary>
        /// Assigned only in Initialize, so it is null before that. It can run only when there are
        /// no unsaved edits, Status is false and both the purchases right and the SupplierHave
        /// right allow editing.
        /// </summary>
        public RelayCommand RefundCommand { get; set; }

        #region Constructor

        /// <summary>
        /// LoadDataAsync fetches from the service only when Id &gt; 0.
        /// </summary>
        public SupplierHaveViewModel(): base(new MiteNia.Gestion.Service.Data.SupplierHave { Date = DateTime.Today })
        {
        }
       
        public SupplierHaveViewModel(MiteNia.Gestion.Service.Data.SupplierHave supplierhave) : base(supplierhave)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Private typed view of the base field; the cast yields null if _orderbase holds another
        /// type. Unlike the public SupplierHave setter, assigning here raises no change
        /// notification, so callers raise it themselves where the form must refresh.
        /// </summary>
        private MiteNia.Gestion.Service.Data.SupplierHave _supplierhave
        { 
            get { return _orderbase as MiteNia.Gestion.Service.Data.SupplierHave; }
            set { _orderbase = value; }
        }

        public bool IsDeleted { get; set; }

        public MiteNia.Gestion.Service.Data.SupplierHave SupplierHave
        {
            get { return _orderbase as MiteNia.Gestion.Service.Data.SupplierHave; }
            set
            {
                _orderbase = value;
                // An empty property name tells WPF bindings that every property changed, so the
                // whole form redraws after the entity is swapped.
                RaisePropertyChanged(string.Empty, true);
            }
        }

        public int? InvoiceId
        {
            get { return _supplierhave.InvoiceId; }
            set
            {
                _supplierhave.InvoiceId = value;
                RaisePropertyChanged("InvoiceId");
            }
        }

        public MiteNia.Gestion.Service.Data.SupplierInvoice Invoice
        {
            get { return _supplierhave.Invoice; }
            set
            {
                _supplierhave.Invoice = value;
                RaisePropertyChanged("Invoice");
            }
        }

        public override string State
        {
            get
            {
                // Status takes priority over IsValidated: a note that is both validated and
                // refunded shows "Remboursé".
                if (Status)
                    return "Remboursé";
                else if (IsValidated)
                    return "Validée";
                else
                    return "Brouillon";
            }
        }

        #endregion

        #region Methods

        public override object Initialize(Dictionary<string, object> items)
        {
            if (Utility.Existe(AppContext.Items, "UpdatePurchasesList"))
            {
                // The callback is removed from the shared dictionary once taken, so a screen
                // opened later does not pick up the same one.
                callback = Utility.Get<Action<object>>(AppContext.Items, "UpdatePurchasesList");
                AppContext.Items.Remove("UpdatePurchasesList");
            }

            RefundCommand = new RelayCommand(Refund, op => !HasChanged && !Status && _purchasesRight.Edit && _right.Edit);
            // LoadDataAsync is async void, so base.Initialize runs and returns before loading
            // finishes.
            LoadDataAsync();
            return base.Initialize(items);
        }

        internal async override void Print(object obj)
        {
            try
            {
                // isCustom chooses how path is used: as a report file path when true, as an
                // embedded resource name otherwise. Only one of the two viewer properties receives
                // it.
                var (isCustom, path) = await Reporting2Helper.GetReport();

                var parameters = AppContext.Items;

                var rp = new ReportViewerViewModel()
                {
                    Title = "Aperçu - Avoir fournisseur",                    
                    TypeId = Id,
                    EmbeddedResourceName = !isCustom ? path : null,
                    ReportPath = isCustom ? path : null,
                    ReportDataTableList = new List<DataTable>
                    {
                        await Reporting2Helper.GetOrderData(_supplierhave, _supplierhave.Items)
                    }
                };

                // The viewer model travels through the shared item dictionary under a fixed key,
                // and the application command opens the viewer screen by name.
                Utility.Set(parameters, "ReportViewerViewModel", rp);
                AppContext.AppViewModel?.OpenCommand?.Execute("ShowReportViewer");
            }
            catch (Exception e)
            {
                // Failures are only logged; the user sees no message.
                Logger.TraceLog(LProjectEnum.GESTION_WPF, e);
            }
        }

        private async void Refund(object obj)
        {
            if (Utility.AlerteQuestion("êtes-vous sûr pour que cet avoir est remboursé ?"))
            {
                // With a linked invoice whose Status is true, the refund goes through the payment
                // dialog, and the early return skips the local save below.
                if (InvoiceId != null)
                {
                    var invoice = (await AppContext.Current.GetSupplierInvoicesAsync(InvoiceId)).List?.FirstOrDefault();

                    if (invoice?.Status == true)
                    {
                        ShowModal();

                        // The payment view model gets the note through this shared key, not
                        // through its constructor.
                        Utility.Set(AppContext.Items, "Sales.SelectedSupplierHave", SupplierHave);

                        var dialog = new PaymentViewDialog(new SupplierPaymentViewModel());
                        dialog.ShowDialog();

                        // HideModal comes after ShowDialog returns, so the overlay stays up for as
                        // long as the dialog is open.
                        HideModal();

                        return;
                    }
                }

                // Without a linked invoice still found, or when that invoice's Status is not set,
                // the note is marked refunded locally and saved in full. A failed save puts Status
                // back and tells the user.
                Status = true;
                HasChanged = false;

                try
                {
                    await AppContext.Current.SaveSupplierHaveAsync(SupplierHave);
                    Utility.AlerteSuccess("votre operation a bien réussi");
                }
                catch (Exception e)
                {
                    Logger.TraceLog(LProjectEnum.GESTION_WPF, e);
                    Status = false;
                    HasChanged = false;
                    Utility.AlerteError("L'operation n'a pas réussi, Merci de contactez l'administrateur svp !!!");
                }
            }
        }

        protected override async void Remove(object obj)
        {
            try
            {
                if (Utility.AlerteQuestion("êtes-vous sûr pour supprimer cet avoir ?"))
                {
                    // The event, the success alert and the tab close happen only when the service
                    // returns true. A false result ends silently and leaves the screen open.
                    if (await AppContext.Current.DeleteSupplierHaveAsync(Id))
                    {
                        SPropertyInstanceManager<EventDispatcher<MiteNia.Gestion.Service.Data.SupplierHave>>.Instance.Dispatch(SupplierHave, EventAction.Deleted);

                        Utility.AlerteSuccess("votre operation a bien réussi");

                        CloseCommand.Execute(null);
                    }
                }
            }
            catch (Exception e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, e);
                Utility.AlerteError("L'operation n'a pas réussi, Merci de contactez l'administrateur svp !!!");
            }
        }

        protected override async void New(object obj)
        {
            if (HasChanged)
            {
                // If the user declines, pending edits are dropped. If the user accepts and the
                // save fails, HasChanged stays true, because Save clears it only on success, and
                // the reset is abandoned so nothing is lost.
                if (Utility.AlerteQuestion("Voulez-vous enregister les modifications ?"))
                {
                    await Save();
                    if (HasChanged) return;
                }
            }

            SupplierHave = new MiteNia.Gestion.Service.Data.SupplierHave { Date = DateTime.Today };
            SearchSupplier = string.Empty;
            ItemsList.Clear();
            // Deletions queued for the previous note must not be applied when the new one is
            // saved.
            _removedItemsList = new List<SupplierHaveItemViewModel>();
            AppContext.AppViewModel.ChangeCurrentTabTitle("Nouvel avoir");
            HasChanged = false;
        }

        public async Task CheckStock()
        {
            // Items are fetched only when the entity holds none. A null reply becomes an empty
            // list so CheckItemsStock never receives null.
            if (_supplierhave.Items == null || !_supplierhave.Items.Any())
            {
                _supplierhave.Items = await AppContext.Current.GetSupplierHaveItemsAsync(Id);
                _supplierhave.Items = _supplierhave.Items ?? new List<SupplierHaveItem>();
            }

            await CheckItemsStock(_supplierhave.Items);
        }

        protected override async void Validate(object name)
        {
            var saved = false;

            try
            {
                // The command parameter selects the direction: the exact string "Validate"
                // validates, and any other value, null included, devalidates.
                var validate = (name as string) == "Validate";

                if (Utility.AlerteQuestion("êtes-vous sûr pour " + (validate ? "valider" : "dévalider") + " cet avoir"))
                {
                    StartLoading();
                    
                    if (validate)
                        await CheckStock();

                    // The flag is set before the save so the stored entity carries the new state.
                    // If the save does not complete, the finally block puts back the opposite
                    // value. For example, a failed "Validate" leaves IsValidated false.
                    IsValidated = validate;
                    _supplierhave = await AppContext.Current.SaveSupplierHaveAsync(_supplierhave);
                    saved = true;

                    LoadAuditAsync();
                    HasChanged = false;

                    SPropertyInstanceManager<EventDispatcher<MiteNia.Gestion.Service.Data.SupplierHave>>.Instance.Dispatch(SupplierHave, EventAction.Updated);

                    Utility.AlerteSuccess("L'avoir N° " + Number + " est bien validé");
                }
            }
            catch (MiteNiaNonSaveException ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);

                // The service reports this case through the exception message string, which gets
                // its own user text.
                if (ex.Message.Equals("Invalid_Stock_State"))
                    Utility.AlerteError("L'état du stock ne permet pas de dévalider cette pièce");
                else
                    Utility.AlerteError("L'operation n'a pas réussi, Merci de contactez l'administrateur svp !!!");
            }
            catch(MiteNiaStockNotEnoughException ex)
            {
                Utility.AlerteError(ex.Message);
            }
            catch (Exception e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, e);
                Utility.AlerteError("L'operation n'a pas réussi, Merci de contactez l'administrateur svp !!!");
            }
            finally
            {
                if (!saved)
                    IsValidated = (name as string) != "Validate";

                // Cleared even on failure, so a failed toggle of IsValidated is not left as a
                // pending edit.
                HasChanged = false;
            }

            EndLoading();
        }

        public override async void Save(object obj = null)
        {
            await Save();
        }

        public async override Task Save()
        {
            try
            {
                StartLoading();

                BeforeSave();

                // Chosen before the call, from the state the note had before this save: Id 0 means
                // the note is being created.
                var action = Id == 0 ? EventAction.Added : EventAction.Updated;

                // Rows removed by the user are absent from this list. They are deleted separately
                // below, after the note itself is saved.
                _supplierhave.Items = ItemsList?.Select(a => a.SupplierHaveItem).ToList();

                // The returned entity replaces the local one, so numbering and Ids assigned by the
                // service become visible; Number is then announced explicitly.
                _supplierhave = await AppContext.Current.SaveSupplierHaveAsync(SupplierHave);

                RaisePropertyChanged("Number", true);

                #region Save order items

                // Copies Ids assigned by the service back onto the rows by matching ProductId.
                // When two rows share a product, every returned item of that product matches the
                // first such row.
                foreach (var item in _supplierhave.Items)
                {
                    var newitem = ItemsList.FirstOrDefault(i => i.ProductId == item.ProductId);
                    newitem.Id = item.Id;
                }

                // Deletions run one at a time after the main save, and the list is cleared so they
                // are not sent again.
                if (_removedItemsList.Any())
                {
                    foreach (var item in _removedItemsList)
                        await AppContext.Current.DeleteSupplierHaveItemAsync(item.Id);
                }
                _removedItemsList.Clear();

                #endregion

                LoadAuditAsync();

                AppContext.AppViewModel.ChangeCurrentTabTitle("Avoir fourn: " + Number);

                SPropertyInstanceManager<EventDispatcher<MiteNia.Gestion.Service.Data.SupplierHave>>.Instance.Dispatch(SupplierHave, action);

                Utility.AlerteSuccess("vos informations sont bien enregistrés");

                HasChanged = false;
            }
            catch (MiteNiaNonSaveException ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
                ShowNonSaveErrorMessage(ex.Message);
            }
            catch (InvalidOperationException e)
            {
                Utility.AlerteError(e.Message);
            }
            catch (Exception e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, e);
                Utility.AlerteError("Un problème technique empêche actuellement le bon fonctionnement de votre application, Merci de contactez votre administrateur.");
            }

            EndLoading();
        }

        /// <summary>
        /// The row starts empty. Its change handler recomputes the order totals on any property
        /// change, and Reload gives it the shared product refresh callback.
        /// </summary>
        protected override void AddItem(object obj)
        {
            var item = new SupplierHaveItemViewModel(null, true);
            item.PropertyChanged += (s, e)=>Recalculate_Order();
            item.Reload = ProductReloadCallback;

            ItemsList.Add(item);
        }

        public async override void LoadDataAsync()
        {
            StartLoading();

            try
            {
                // Rights are read first because RefundCommand's condition depends on them.
                _right = AppContext.Current.GetFeatureRight("SupplierHave");

                if (Id > 0)
                {
                    var supplierhave = await AppContext.Current.GetSupplierHavesAsync(Id);
                    _supplierhave = supplierhave?.List?.FirstOrDefault();

                    RaisePropertyChanged(string.Empty, true);
                }

                _removedItemsList = new List<SupplierHaveItemViewModel>(); 

                // Called after the entity is fetched, so the base class works on the loaded note
                // rather than the blank one.
                base.LoadDataAsync();

                // LoadItemsAsync replaces ItemsList with a new collection. The handlers are
                // attached only afterwards, because handlers attached earlier would stay on the
                // discarded collection.
                await LoadItemsAsync();

                LoadWorkFlowAsync();

                ItemsList.CollectionChanged += (s, e)=>Recalculate_Order();

                ItemsList?.ToList()?.ForEach(item =>
                {
                    item.PropertyChanged += (s, e)=>Recalculate_Order();
                    item.Reload = ProductReloadCallback;
                });

                // Cleared last because loading raises property changes that would otherwise count
                // as edits.
                HasChanged = false;
            }
            catch (Exception e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, e);
            }

            EndLoading();
        }

        /// <summary>
        /// Builds the document chain from the furthest linked source. A note with an invoice uses
        /// the invoice's order if it has one, otherwise its goods receipt, otherwise the invoice
        /// itself. A note without an invoice shows only its own step, and an unsaved note gets no
        /// chain.
        /// </summary>
        protected async void LoadWorkFlowAsync()
        {
            if (_supplierhave.Id == 0) return;

            var wlist = new List<ItemWorkflow>();

            if (_supplierhave.InvoiceId != null)
            {
                var invoice = (await AppContext.Current.GetSupplierInvoicesAsync(_supplierhave.InvoiceId)).List?.FirstOrDefault();

                // A note whose invoice is no longer found shows its own chain.
                if (invoice == null)
                    wlist.AddRange(LoadHaveWorkFlowAsync(_supplierhave));
                else if (invoice.OrderId != null)
                {
                    var order = (await AppContext.Current.GetSupplierOrdersAsync(invoice.OrderId)).List?.FirstOrDefault();
                    if (order != null)
                        wlist.AddRange(await LoadOrderWorkFlowAsync(order));
                }
                else if (invoice.ReceiptId != null)
                {
                    var delivery = (await AppContext.Current.GetGoodReceiptsAsync(invoice.ReceiptId)).List?.FirstOrDefault();
                    if (delivery != null)
                        wlist.AddRange(await LoadReceiptWorkFlowAsync(delivery));
                }
                else
                    wlist.AddRange(await LoadInvoiceWorkFlowAsync(invoice));
            }
            else
            {
                wlist.AddRange(LoadHaveWorkFlowAsync(_supplierhave));
            }

            wlist.FirstOrDefault(a => a.Order == 4)?.SetCurrent();

            // Sorting by Order makes the display follow chain order whatever order the loaders
            // produced.
            WorkflowItems = new ObservableCollection<ItemWorkflow>(wlist.OrderBy(a => a.Order));
        }

        internal async Task LoadItemsAsync()
        {
            var items = new List<SupplierHaveItemViewModel>();

            // For a new note the list stays empty, so the screen starts with no rows.
            if (Id > 0)
            {
                _supplierhave.Items = await AppContext.Current.GetSupplierHaveItemsAsync(Id);
                items = _supplierhave.Items?.ConvertAll<SupplierHaveItemViewModel>(a => new SupplierHaveItemViewModel(a, null));

                LoadAuditAsync();
            }

            ItemsList = new ObservableCollection<SupplierHaveItemViewModel>(items);
        }

        protected async override void LoadAuditAsync()
        {
            // Audits are looked up by the enum name of the document type together with the note's
            // Id.
            var auditList = await AppContext.Current.GetAuditsAsync(ItemsEnum.SupplierHave.ToString(), Id);

            Audit = new AuditControlViewModel
            {
                List = auditList?.ConvertAll<AuditViewModel>(a => new AuditViewModel(a))
            };
        }

        protected override void AddItemFromBareCode(Product product)
        {
            // Unlike AddItem, the row is created with the current supplier's Id and already holds
            // the scanned product with a quantity of 1.
            var item = new SupplierHaveItemViewModel(SupplierId, true)
            {
                Product = product,
                ProductId = product.Id,
                Quantity = 1,
            };

            item.PropertyChanged += (s, e) => Recalculate_Order();
            item.Reload = ProductReloadCallback;

            ItemsList.Add(item);
        }

        #endregion
    }
}
