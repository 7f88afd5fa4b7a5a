/*
 * Edits a single quotation, which is kept in the base class's _orderbase field. It exposes the
 * quotation's status and delivery time, and it handles saving, validating, deleting, printing and
 * transferring the quotation to an order, invoice or delivery note. Initialize creates
 * TransferCommand and starts LoadDataAsync without awaiting it. LoadDataAsync fetches the
 * quotation by Id, then the feature rights, lines, audit and workflow, all through
 * AppContext.Current. Each successful server change is announced on the shared
 * EventDispatcher<Quotation> instance as Added, Updated or Deleted. HasChanged is cleared only
 * after a successful operation, and rows removed from the grid wait in _removedItemsList until the
 * next Save deletes them on the server.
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
using System.Linq;
using System.Threading.Tasks;

namespace MiteNia.WPF.Gestion.ViewModel
{
    /// <summary>
    /// Defines the <see cref="QuotationViewModel" />
    /// </summary>
    public class QuotationViewModel : CustomerOrderBaseViewModel<QuotationItemViewModel>
    {
        #region Properties

        /// <summary>
        /// Defines the _statusList
        /// </summary>
        private List<DSelectItem> _statusList;
        /// <summary>
        /// Gets or sets the Quotation
        /// </summary>
        private Quotation _quotation { get => _orderbase as Quotation; set => _orderbase = value; }

        /// <summary>
        /// Gets or sets the Quotation
        /// </summary>
        public Quotation Quotation
        {
            // The cast yields null when _orderbase holds an object that is not a Quotation.
            get => _orderbase as Quotation;
            set
            {
                _orderbase = value;
                // In WPF, an empty property name tells bindings that every property may have
                // changed, so all views of the new quotation refresh together.
                this.RaisePropertyChanged(string.Empty);
            }
        }

        /// <summary>
        /// Gets or sets the StatusList
        /// </summary>
        public List<DSelectItem> StatusList
        {
            get { return _statusList; }
            set
            {
                _statusList = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the QuotationStatusId
        /// </summary>
        public int? QuotationStatusId
        {
            // Gives an int view of StatusId: a null status maps to null, and any int is cast
            // straight to the enum with no range check.
            get { return (int?)StatusId; }
            set
            {
                StatusId = (QuotationStatusEnum?)value;
                RaisePropertyChanged("Status");
            }
        }

        /// <summary>
        /// Gets or sets the StatusId
        /// </summary>
        public QuotationStatusEnum? StatusId
        {
            // Reads and writes go straight to the underlying quotation, so the value is whatever
            // the last load or save returned.
            get { return _quotation.StatusId; }
            set
            {
                _quotation.StatusId = value;
                RaisePropertyChanged();
                // State and StateColor depend on the status, so their bindings are notified along
                // with StatusId.
                RaisePropertyChanged("State");
                RaisePropertyChanged("StateColor");
            }
        }

        /// <summary>
        /// Gets or sets the DeliveryTime
        /// </summary>
        public double DeliveryTime { get { return _quotation.DeliveryTime; } set { _quotation.DeliveryTime = value; RaisePropertyChanged(); } }
        /// <summary>
        /// These start as default FeatureRight instances and are replaced in LoadDataAsync. Until
        /// that happens, CanTransfert sees the defaults.
        /// </summary>
        private FeatureRight _orderRight = new FeatureRight();
        private FeatureRight _invoiceRight = new FeatureRight();
        private FeatureRight _deliveryRight = new FeatureRight();

        /// <summary>
        /// Gets the State
        /// </summary>
        public override string State
        {
            get
            {
                // The checks run in a fixed order: transferred beats everything, validated then
                // looks at the status, and otherwise the quotation is a draft. For example, a
                // validated quotation marked Rejected gives "Rejeté", a validated one with a null
                // status gives "Validé", and an unvalidated one marked Accepted still gives
                // "Brouillon".
                if (IsTransferred)
                    return "Transferé";
                else if (IsValidated)
                {
                    if (StatusId == QuotationStatusEnum.Edited)
                        return "Edité";
                    else if (StatusId == QuotationStatusEnum.Rejected)
                        return "Rejeté";
                    else if (StatusId == QuotationStatusEnum.Accepted)
                        return "Accepté";
                    return "Validé";
                }
                else
                    return "Brouillon";
            }
        }
        #endregion

        #region .ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="QuotationViewModel"/> class.
        /// </summary>
        public QuotationViewModel() : base(new Quotation { Date = DateTime.Today })
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="QuotationViewModel"/> class.
        /// </summary>
        /// <param name="quotation">The quotation<see cref="Quotation"/></param>
        public QuotationViewModel(Quotation quotation) : base(quotation)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// The Initialize
        /// </summary>
        /// <param name="items">The items<see cref="Dictionary{string, object}"/></param>
        /// <returns>The <see cref="object"/></returns>
        public override object Initialize(Dictionary<string, object> items)
        {
            // The command gets the target document name as its parameter, and CanTransfert reads
            // that same parameter to pick which right to check.
            TransferCommand = new RelayCommand(Transfer, CanTransfert);
            // The load is async void and is not awaited, so base.Initialize runs while the server
            // calls are still pending.
            LoadDataAsync();
            return base.Initialize(items);
        }

        /// <summary>
        /// The Remove
        /// </summary>
        /// <param name="obj">The obj<see cref="object"/></param>
        protected override async void Remove(object obj)
        {
            try
            {
                // If the user declines, nothing is deleted and no message is shown.
                if (Utility.AlerteQuestion("êtes-vous sûr pour supprimer ce devis ?"))
                {
                    // A false result is read as "already transferred", and the quotation stays
                    // open.
                    if (await AppContext.Current.DeleteQuotationAsync(Id))
                    {
                        Utility.AlerteSuccess("votre operation a bien réussi");
                        // Cleared before closing so that the deleted quotation is no longer
                        // counted as holding unsaved edits.
                        HasChanged = false;
                        SPropertyInstanceManager<EventDispatcher<Quotation>>.Instance.Dispatch(_quotation, EventAction.Deleted);
                        CloseCommand.Execute(null);
                    }
                    else
                    {
                        Utility.AlerteError("Ce devis est déjà transferé en commande/bon livraison/facture, impossible du supprimer");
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
        /// The New
        /// </summary>
        /// <param name="obj">The obj<see cref="object"/></param>
        protected override async void New(object obj)
        {
            // Save clears HasChanged only when it succeeds. If the flag is still set after the
            // await, the save failed, and the method returns so the user's edits are kept.
            if (HasChanged && Utility.AlerteQuestion("Voulez-vous enregister les modifications ?"))
            {
                await Save();
                if (HasChanged)
                    return;
            }
            // Goes through the public setter so that the all-properties notification refreshes
            // every binding.
            Quotation = new Quotation { Date = DateTime.Today };

            SearchClient = string.Empty;
            ItemsList.Clear();
            // A fresh list keeps rows removed from the previous quotation from being deleted when
            // the new one is saved.
            _removedItemsList = new List<QuotationItemViewModel>();
            AppContext.AppViewModel.ChangeCurrentTabTitle("Nouveau devis");
            HasChanged = false;
        }

        /// <summary>
        /// The CanTransfert
        /// </summary>
        /// <param name="info">The info<see cref="object"/></param>
        /// <returns>The <see cref="bool"/></returns>
        private bool CanTransfert(object info)
        {
            // Once a quotation is transferred, it can never be transferred again.
            if (IsTransferred)
                return false;
            // The parse result is ignored. A null or unknown target leaves the enum at its
            // default, no case matches, and only the base condition applies.
            System.Enum.TryParse<ItemsEnum>(info as string, out var target);
            // The quotation must be validated, already saved (a non-zero Id) and editable under
            // _salesRight.
            var r = IsValidated && Id != 0 && _salesRight.Edit;
            // For example, a validated quotation with Id 12 and target "CustomerInvoice" gives
            // true only if both _salesRight.Edit and _invoiceRight.Edit are true.
            switch (target)
            {
                case ItemsEnum.CustomerOrder:
                    r &= _orderRight.Edit;
                    break;
                case ItemsEnum.CustomerInvoice:
                    r &= _invoiceRight.Edit;
                    break;
                case ItemsEnum.GoodDelivery:
                    r &= _deliveryRight.Edit;
                    break;
            }
            return r;
        }

        /// <summary>
        /// The Transfer
        /// </summary>
        /// <param name="info">The info<see cref="object"/></param>
        private async void Transfer(object info)
        {
            try
            {
                // A parameter that is not a string makes the command do nothing.
                if (info is string)
                {
                    var msg = new List<string>();
                    // The stock check runs before the server transfer. A shortage throws
                    // MiteNiaStockNotEnoughException, so the transfer is never attempted and only
                    // the message is shown.
                    await CheckStock();
                    // A name that fails to parse skips the server call and leaves msg empty.
                    if (System.Enum.TryParse<ItemsEnum>(info.ToString(), out var target))
                    {
                        msg = await AppContext.Current.Transfer(Id, ItemsEnum.Quotation, target);
                    }

                    // Setting the flag locally makes CanTransfert return false right away, without
                    // a reload.
                    _quotation.IsTransferred = true;
                    SPropertyInstanceManager<EventDispatcher<Quotation>>.Instance.Dispatch(_quotation, EventAction.Updated);
                    // The first message from the server is used as the prompt text, and the last
                    // is passed with the target to AppHelper.OpenItem. With a one-element list,
                    // both refer to the same string.
                    if (Utility.AlerteQuestion(msg.FirstOrDefault() + ", Voulez-vous ouvrir cette pièce ?"))
                    {
                        AppHelper.OpenItem(msg.LastOrDefault(), target);
                    }
                }
            }
            catch (MiteNia.Common.Exception.MiteNiaStockNotEnoughException ex)
            {
                // A stock shortage is shown as-is and not logged, unlike the other errors.
                Utility.AlerteError(ex.Message);
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
                Utility.AlerteError(ex.Message);
            }
        }

        /// <summary>
        /// The CheckStock
        /// </summary>
        /// <returns>The <see cref="Task"/></returns>
        public async Task CheckStock()
        {
            // The check runs on the quotation's saved lines, not on the grid. The lines are
            // fetched only when they are missing, and a null reply becomes an empty list so
            // CheckItemsStock never receives null.
            if (_quotation.Items == null || !_quotation.Items.Any())
            {
                _quotation.Items = await AppContext.Current.GetQuotationItemsAsync(Id);
                _quotation.Items = _quotation.Items ?? new List<QuotationItem>();
            }
            await CheckItemsStock(_quotation.Items);
        }

        /// <summary>
        /// The Print
        /// </summary>
        /// <param name="obj">The obj<see cref="object"/></param>
        internal override async void Print(object obj)
        {
            try
            {
                // EndLoading sits after the try/catch, so the loading indicator is cleared whether
                // printing succeeds or fails.
                StartLoading();
                // The flag decides how the path is used: a custom report is passed as a file path,
                // otherwise as an embedded resource name, and the other field is set to null.
                var (isCustom, path) = await Reporting2Helper.GetReport();
                var items = AppContext.Items;
                // The viewer model is stored in the shared AppContext.Items under its type name
                // before the open command runs. Its data table comes from _quotation.Items, which
                // holds the lines as of the last load or save.
                items.Set(nameof(ReportViewerViewModel), new ReportViewerViewModel
                {
                    Title = "Aperçu - Devis",
                    TypeId = Id,
                    EmbeddedResourceName = !isCustom ? path : null,
                    ReportPath = isCustom ? path : null,
                    ReportDataTableList = new List<System.Data.DataTable> { await Reporting2Helper.GetOrderData(_quotation, _quotation.Items) }
                });
                AppContext.AppViewModel?.OpenCommand?.Execute("ShowReportViewer");
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
            }
            EndLoading();
        }

        /// <summary>
        /// The Validate
        /// </summary>
        /// <param name="name">The name<see cref="object"/></param>
        protected override async void Validate(object name)
        {
            try
            {
                // Only the exact parameter "Validate" validates. Any other value, null included,
                // unvalidates.
                var validate = (name as string) == "Validate";
                if (Utility.AlerteQuestion($"êtes-vous sûr pour {(validate ? "valider" : "dévalider")} ce devis"))
                {
                    IsValidated = validate;
                    // The whole quotation is saved with the new flag, and the server's returned
                    // copy replaces the local one.
                    _quotation = await AppContext.Current.SaveQuotationAsync(_quotation);
                    LoadAuditAsync();
                    HasChanged = false;
                    SPropertyInstanceManager<EventDispatcher<Quotation>>.Instance.Dispatch(_quotation, EventAction.Updated);
                    Utility.AlerteSuccess($"Le devis N° {Number} est bien validé");
                }
            }
            catch (Exception ex)
            {
                // On failure, the flag is set back to the opposite of the requested value, and
                // HasChanged is cleared so this toggle is not seen as an edit.
                IsValidated = (name as string) != "Validate";
                HasChanged = false;
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
                Utility.AlerteError($"L'operation n'a pas réussi, Merci de contactez l'administrateur svp !!!");
            }
        }

        /// <summary>
        /// The Save
        /// </summary>
        /// <param name="obj">The obj<see cref="object"/></param>
        public override async void Save(object obj = null) => await Save();

        /// <summary>
        /// The Save
        /// </summary>
        /// <returns>The <see cref="Task"/></returns>
        public override async Task Save()
        {
            try
            {
                StartLoading();
                // Runs before any server call, so whatever it throws stops the save before
                // anything is sent.
                BeforeSave();

                // Decided before saving because the server assigns the Id. A new quotation with Id
                // 0 is announced as Added, and any other as Updated.
                var action = Id == 0 ? EventAction.Added : EventAction.Updated;
                // The grid rows are copied into the entity so the server receives the current
                // lines.
                _quotation.Items = ItemsList?.Select(a => a.QuotationItem).ToList();
                _quotation = await AppContext.Current.SaveQuotationAsync(_quotation);
                // The number may be assigned by the server, so its binding is refreshed from the
                // returned quotation.
                RaisePropertyChanged("Number");
                foreach (var item in _quotation.Items)
                {
                    // Server Ids are copied back to the rows by matching ProductId; BeforeSave has
                    // refused two rows of the same product.
                    var iTem = ItemsList.FirstOrDefault(i => i.ProductId == item.ProductId);
                    iTem.Id = item.Id;
                }

                // Pending removals are sent only after the main save succeeds. If one delete
                // throws, Clear is skipped and the rows stay queued for the next save.
                if (_removedItemsList.Any())
                    foreach (var item in _removedItemsList)
                        await AppContext.Current.DeleteQuotationItemAsync(item.Id);
                _removedItemsList.Clear();
                LoadAuditAsync();
                AppContext.AppViewModel.ChangeCurrentTabTitle($"Devis: {Number}");
                Utility.AlerteSuccess("vos informations sont bien enregistrés");
                SPropertyInstanceManager<EventDispatcher<Quotation>>.Instance.Dispatch(_quotation, action);
                // Cleared last, so any exception above leaves HasChanged set; New relies on this
                // to detect a failed save.
                HasChanged = false;
            }
            catch (MiteNia.Common.Exception.MiteNiaNonSaveException ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
                // Save-rejection errors are logged and shown through the base class's dedicated
                // message.
                base.ShowNonSaveErrorMessage(ex.Message);
            }
            catch (InvalidOperationException ex)
            {
                // InvalidOperationException messages are shown directly, without logging.
                Utility.AlerteError(ex.Message);
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
                Utility.AlerteError("Un problème technique empêche actuellement le bon fonctionnement de votre application, Merci de contactez votre administrateur.");
            }
            EndLoading();
        }

        /// <summary>
        /// The AddItem
        /// </summary>
        /// <param name="obj">The obj<see cref="object"/></param>
        protected override void AddItem(object obj)
        {
            // Each new row recalculates the order totals whenever any of its properties changes,
            // and it receives the product reload callback.
            var inter = new QuotationItemViewModel(CustomerId, true);
            inter.PropertyChanged += (s, e) => Recalculate_Order();
            inter.Reload = ProductReloadCallback;
            ItemsList.Add(inter);
        }

        /// <summary>
        /// The LoadDataAsync
        /// </summary>
        public override async void LoadDataAsync()
        {
            try
            {
                StartLoading();
                // Only a saved quotation is fetched again. A new one keeps the instance given to
                // the constructor.
                if (Id > 0)
                {
                    var rM = await AppContext.Current.GetQuotationsAsync(Id);
                    // Becomes null when the server returns no list or an empty one.
                    _quotation = rM?.List?.FirstOrDefault();
                    RaisePropertyChanged(string.Empty);
                }
                // Rights are looked up by feature name: _right for quotations, and one each for
                // the three transfer targets that CanTransfert checks.
                _right = AppContext.Current.GetFeatureRight("Quotation");
                _orderRight = AppContext.Current.GetFeatureRight("CustomerOrder");
                _invoiceRight = AppContext.Current.GetFeatureRight("CustomerInvoice");
                _deliveryRight = AppContext.Current.GetFeatureRight("GoodDelivery");
                _removedItemsList = new List<QuotationItemViewModel>();
                base.LoadDataAsync();
                // The lines are awaited before the workflow starts loading.
                await LoadItemsAsync();
                LoadWorkFlowAsync();
                // The status list is fetched only once for each view model instance.
                if (StatusList == null || !StatusList.Any())
                    StatusList = AppHelper.GetQuotationStatus();
                // Cleared at the end so that populating the properties during the load does not
                // count as an edit.
                HasChanged = false;
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
            }
            EndLoading();
        }

        /// <summary>
        /// The LoadItemsAsync
        /// </summary>
        /// <returns>The <see cref="Task"/></returns>
        internal async Task LoadItemsAsync()
        {
            // A new quotation starts with an empty grid.
            var items = new List<QuotationItemViewModel>();
            if (Id > 0)
            {
                _quotation.Items = await AppContext.Current.GetQuotationItemsAsync(Id);
                items = _quotation.Items?.ConvertAll(a => new QuotationItemViewModel(a,CustomerId));
                LoadAuditAsync();
            }
            // ItemsList is replaced with a new collection, so the handlers below are attached
            // fresh. Adding or removing rows also triggers a recalculation.
            ItemsList = new System.Collections.ObjectModel.ObservableCollection<QuotationItemViewModel>(items);
            ItemsList.CollectionChanged += (s, e) => Recalculate_Order();
            // Loaded rows get the same change handler and reload callback as rows added by hand.
            ItemsList?.ToList()?.ForEach(item =>
            {
                item.PropertyChanged += (s, e) => Recalculate_Order();
                item.Reload = ProductReloadCallback;
            });
        }

        /// <summary>
        /// The LoadAuditAsync
        /// </summary>
        protected override async void LoadAuditAsync()
        {
            // Audit entries are requested by the document type name and the quotation Id, and the
            // returned list replaces the whole Audit control.
            var auditList = await AppContext.Current.GetAuditsAsync(ItemsEnum.Quotation.ToString(), Id);
            Audit = new AuditControlViewModel
            {
                List = auditList?.ConvertAll(a => new AuditViewModel(a))
            };
        }

        /// <summary>
        /// The AddProdutFromSuggestion
        /// </summary>
        /// <param name="item">The item<see cref="SuggestionViewModel"/></param>
        /// <param name="produt">The produt<see cref="Product"/></param>
        protected override void AddProdutFromSuggestion(SuggestionViewModel item, Product produt)
        {
            if (produt != null)
            {
                // The prices and tax id come from the suggestion, not from the product.
                var inter = new QuotationItemViewModel(CustomerId)
                {
                    ProductId = produt.Id,
                    Product = produt,
                    WithoutTaxUnitPrice = item.WithoutTaxUnitPrice,
                    UnitPrice = item.UnitPrice,
                    TavId = item.TavId
                };
                inter.PropertyChanged += (s, e) => Recalculate_Order();
                ItemsList.Add(inter);
            }
        }

        /// <summary>
        /// Ajoute l'element lu depuis le code barre
        /// </summary>
        /// <param name="product">The product<see cref="Product"/></param>
        protected override void AddItemFromBareCode(Product product)
        {
            // A scanned product is added as a new row with a quantity of 1 each time it is read.
            var item = new QuotationItemViewModel(CustomerId, true) { Product = product, ProductId = product.Id, Quantity = 1 };
            item.PropertyChanged += (s, e) => Recalculate_Order();
            item.Reload = ProductReloadCallback;
            ItemsList.Add(item);
        }

        /// <summary>
        /// Defines the LoadWorkFlowAsync
        /// </summary>
        protected async void LoadWorkFlowAsync()
        {
            // An unsaved quotation has no workflow, so nothing is loaded.
            if (_quotation.Id == 0) return;
            var wlist = await LoadQuotationWorkFlowAsync(_quotation);
            // The step with Order 0 is marked current, and the steps are then shown sorted by
            // Order.
            wlist.FirstOrDefault(a => a.Order == 0)?.SetCurrent();
            WorkflowItems = new System.Collections.ObjectModel.ObservableCollection<ItemWorkflow>(wlist.OrderBy(a => a.Order));
        }
        #endregion
    }
}
