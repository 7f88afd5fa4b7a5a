/*
 * Backs the editing screen for one good-delivery document. It wraps a GoodDelivery record held in
 * the base class's _orderbase field, loads that record and its lines from AppContext.Current when
 * Id is positive, and lets the user add, remove, validate, transfer, print and save it. Initialize
 * builds the advance and transfer commands and starts LoadDataAsync, which reads feature rights,
 * the record, its lines, workflow and audit, then wires each line's PropertyChanged to
 * Recalculate_Order. Save, Validate, Transfer and Remove push changes to the service and then
 * broadcast the record through a shared EventDispatcher. HasChanged gates the Advance command and
 * the prompt shown by New.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;

using MiteNia.Common.WPF;
using MiteNia.Common.Util;
using MiteNia.Common.Communication;
using MiteNia.Common.Log;
using MiteNia.WPF.Gestion.Helper;
using MiteNia.WPF.Gestion.Reporting.Data;
using MiteNia.Common.Pattern;
using MiteNia.Common.Events;
using MiteNia.WPF.Gestion.Views.Dialog;

namespace MiteNia.WPF.Gestion.ViewModel
{
    /// <summary>
    /// Lines are GoodDeliveryItemViewModel instances, and every property here casts the base
    /// class's _orderbase back to GoodDelivery.
    /// </summary>
    public class GoodDeliveryViewModel : CustomerOrderBaseViewModel<GoodDeliveryItemViewModel>
    {
        #region ctor
        /// <summary>
        /// The new record is dated today and has no other fields set.
        /// </summary>
        public GoodDeliveryViewModel() : base(new MiteNia.Gestion.Service.Data.GoodDelivery { Date = DateTime.Today }) { }

        public GoodDeliveryViewModel(MiteNia.Gestion.Service.Data.GoodDelivery gooddelivery) : base(gooddelivery) { }
        #endregion

        #region Properties

        /// <summary>
        /// Private view of the same _orderbase field: the cast yields null if _orderbase holds
        /// another type, and setting it raises no change notification, unlike the public
        /// GoodDelivery property.
        /// </summary>
        MiteNia.Gestion.Service.Data.GoodDelivery _gooddelivery { get { return _orderbase as MiteNia.Gestion.Service.Data.GoodDelivery; } set { _orderbase = value; } }

        public MiteNia.Gestion.Service.Data.GoodDelivery GoodDelivery
        {
            get { return _orderbase as MiteNia.Gestion.Service.Data.GoodDelivery; }
            // An empty property name raises a change for every bound property, since the whole
            // record has been swapped.
            set { _orderbase = value; RaisePropertyChanged(string.Empty, true); }
        }

        public DateTime? DeliveryDate { get { return _gooddelivery.DeliveryDate; } set { _gooddelivery.DeliveryDate = value; RaisePropertyChanged("DeliveryDate", false); } }

        public int? OrderId { get { return _gooddelivery.OrderId; } set { _gooddelivery.OrderId = value; RaisePropertyChanged("OrderId", false); } }

        public int? QuotationId { get { return _gooddelivery.QuotationId; } set { _gooddelivery.QuotationId = value; RaisePropertyChanged("QuotationId", false); } }

        public override string State
        {
            get
            {
                // Transferred takes precedence over validated, so a record that is both shows as
                // transferred; a record that is neither is a draft.
                if (IsTransferred) { return "Transferé"; }
                if (IsValidated) { return "Validé"; }
                return "Brouillon";
            }
        }


        /// <summary>
        /// These start as fresh objects and are replaced in LoadDataAsync; until then the command
        /// predicates read the Edit flag of a default FeatureRight.
        /// </summary>
        MiteNia.Gestion.Service.Data.FeatureRight _invoiceRight = new MiteNia.Gestion.Service.Data.FeatureRight();
        MiteNia.Gestion.Service.Data.FeatureRight _advanceRight = new MiteNia.Gestion.Service.Data.FeatureRight();
        #endregion

        #region Methods
        public override object Initialize(Dictionary<string, object> items)
        {
            // Advance needs no unsaved edits, a validated record, and advance and sales edit
            // rights; Transfer needs a validated record that has an id and is not yet transferred,
            // plus invoice and sales edit rights.
            AdvanceCommand = new RelayCommand(Advance, (op) => !HasChanged && IsValidated && _advanceRight.Edit && _salesRight.Edit);
            TransferCommand = new RelayCommand(Transfer, (op) => IsValidated && Id != 0 && _invoiceRight.Edit && _salesRight.Edit && !IsTransferred);

            // LoadDataAsync is async void, so it returns at its first await and base.Initialize
            // runs before the load has finished.
            LoadDataAsync();
            return base.Initialize(items);
        }

        protected override void AddProdutFromSuggestion(SuggestionViewModel item, MiteNia.Gestion.Service.Data.Product produt)
        {
            if (produt != null)
            {
                // A suggested line takes its prices and tax from the suggestion and passes false
                // as the second constructor argument, where AddItem and AddItemFromBareCode pass
                // true.
                var elem = new GoodDeliveryItemViewModel(CustomerId, false) { ProductId = produt.Id, Product = produt, WithoutTaxUnitPrice = item.WithoutTaxUnitPrice, UnitPrice = item.UnitPrice, TavId = item.TavId };
                elem.PropertyChanged += (s, e) => Recalculate_Order();
                ItemsList.Add(elem);
            }
        }

        /// <summary>
        /// Asks for confirmation and then deletes by Id. A false reply from the service is reported
        /// as the document already being transferred to an invoice. On success, HasChanged is
        /// cleared and a Deleted event is dispatched before CloseCommand runs.
        /// </summary>
        protected override async void Remove(object obj)
        {
            try
            {
                if (Utility.AlerteQuestion("êtes-vous sûr pour supprimer ce bon de livraison ?"))
                {
                    if (await AppContext.Current.DeleteGoodDeliveryAsync(Id))
                    {
                        Utility.AlerteSuccess("votre operation a bien réussi");
                        HasChanged = false;
                        SPropertyInstanceManager<EventDispatcher<MiteNia.Gestion.Service.Data.GoodDelivery>>.Instance.Dispatch(_gooddelivery, EventAction.Deleted);
                        CloseCommand.Execute(null);
                    }
                    else
                    {
                        Utility.AlerteError("Ce bon de livraison  est déjà transferé facture, impossible du supprimer");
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
        /// If there are unsaved edits and the user agrees to save, a failed save leaves HasChanged
        /// set, so New stops and keeps the current document. If the user declines, the edits are
        /// discarded.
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
            GoodDelivery = new MiteNia.Gestion.Service.Data.GoodDelivery { Date = DateTime.Today };
            SearchClient = string.Empty;
            ItemsList.Clear();
            // Pending line deletions belong to the previous document and are dropped.
            _removedItemsList = new List<GoodDeliveryItemViewModel>();
            AppContext.AppViewModel.ChangeCurrentTabTitle("Nouveau bon de livr");
            HasChanged = false;
        }

        /// <summary>
        /// The command parameter names the target document type as an ItemsEnum string. The service
        /// returns messages: the first is shown in the prompt, and the last is passed to
        /// AppHelper.OpenItem with the target. A stock shortage is shown without logging, while any
        /// other error is logged and then shown.
        /// </summary>
        private async void Transfer(object info)
        {
            try
            {
                if (info is string)
                {
                    var msg = new List<string>();

                    if (MiteNia.Gestion.Service.Data.Enum.ItemsEnum.TryParse(info.ToString(), out MiteNia.Gestion.Service.Data.Enum.ItemsEnum target))
                    {
                        msg = await AppContext.Current.Transfer(Id, MiteNia.Gestion.Service.Data.Enum.ItemsEnum.GoodDelivery, target);
                    }
                    // The local record is marked transferred and an Updated event is dispatched
                    // before the user is asked whether to open the new document.
                    _gooddelivery.IsTransferred = true;
                    SPropertyInstanceManager<EventDispatcher<MiteNia.Gestion.Service.Data.GoodDelivery>>.Instance.Dispatch(_gooddelivery, EventAction.Updated);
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

        /// <summary>
        /// Lines are fetched only when the record holds none, and a null reply becomes an empty
        /// list, so CheckItemsStock always receives a list. Validate awaits this before it changes
        /// IsValidated.
        /// </summary>
        public async Task CheckStock()
        {
            if (_gooddelivery.Items == null || _gooddelivery.Items.Any() == false)
            {
                _gooddelivery.Items = await AppContext.Current.GetGoodDeliveryItemsAsync(Id);
                _gooddelivery.Items = _gooddelivery.Items ?? new List<MiteNia.Gestion.Service.Data.GoodDeliveryItem>();
            }
            await CheckItemsStock(_gooddelivery.Items);
        }

        /// <summary>
        /// The "OutReceipt" parameter forces the embedded OrderOutReceipt.rdlc layout with a "Bon
        /// de sortie" title. Otherwise GetReport decides between a custom file path and an embedded
        /// resource name. Example: GetReport returns (true, "x.rdlc") with OutReceipt, so isCustom
        /// becomes false, EmbeddedResourceName is "OrderOutReceipt.rdlc" and ReportPath is null.
        /// The viewer model is stored in AppContext.Items before ShowReportViewer opens it, and
        /// errors are only logged.
        /// </summary>
        internal override async void Print(object obj)
        {
            try
            {
                bool isOutReceipt = obj?.ToString() == "OutReceipt";
                var (isCustom, path) = await Reporting2Helper.GetReport();
                isCustom = isCustom && !isOutReceipt;
                path = !isOutReceipt ? path : "OrderOutReceipt.rdlc";
                var items = AppContext.Items;
                Utility.Set(items, "ReportViewerViewModel", new ReportViewerViewModel
                {
                    Title = "Aperçu - Bon Livraion",
                    TypeId = Id,
                    EmbeddedResourceName = !isCustom ? path : null,
                    ReportPath = isCustom ? path : null,
                    ReportDataTableList = new List<System.Data.DataTable>
                    {
                        await Reporting2Helper.GetOrderData(_gooddelivery, _gooddelivery.Items, null, isOutReceipt, isOutReceipt ? "Bon de sortie" : null)
                    }

                });
                AppContext.AppViewModel?.OpenCommand?.Execute("ShowReportViewer");
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
            }
        }

        /// <summary>
        /// The parameter "Validate" validates, and any other value unvalidates; only validation
        /// runs the stock check. The flag is then set, the record is saved, and the record returned
        /// by the service replaces the local one before the audit is reloaded and an Updated event
        /// is dispatched.
        /// </summary>
        protected override async void Validate(object name)
        {
            try
            {
                var validate = (name as string) == "Validate";
                if (Utility.AlerteQuestion($"êtes-vous sûr pour {(validate ? "valider" : "dévalider")} ce bon de livraison"))
                {
                    if (validate)
                    {
                        await CheckStock();
                    }

                    IsValidated = validate;
                    _gooddelivery = await AppContext.Current.SaveGoodDeliveryAsync(_gooddelivery);
                    LoadAuditAsync();
                    HasChanged = false;
                    SPropertyInstanceManager<EventDispatcher<MiteNia.Gestion.Service.Data.GoodDelivery>>.Instance.Dispatch(_gooddelivery, EventAction.Updated);
                    Utility.AlerteSuccess($"Le bon de livraison N° {Number} est bien validé");
                }
            }
            catch (MiteNia.Common.Exception.MiteNiaStockNotEnoughException ex)
            {
                Utility.AlerteError(ex.Message);
            }
            catch (MiteNia.Common.Exception.MiteNiaNonSaveException ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
                // The refused save leaves the flag as it was stored.
                IsValidated = (name as string) != "Validate";
                if (ex.Message.Equals("Invalid_Stock_State"))
                {
                    Utility.AlerteError("L'état du stock ne permet pas de dévalider cette pièce");
                }
                else
                {
                    Utility.AlerteError("L'operation n'a pas réussi, Merci de contactez l'administrateur svp !!!");
                }
            }
            catch (Exception ex)
            {
                // Any other failure also sets the flag back to the opposite of the requested state
                // and clears HasChanged.
                IsValidated = (name as string) != "Validate";
                HasChanged = false;
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
                Utility.AlerteError("L'operation n'a pas réussi, Merci de contactez l'administrateur svp !!!");
            }
        }

        /// <summary>
        /// Stores the record in AppContext.Items under "Sales.SelectedGoodDelivery" before showing
        /// AdvanceViewDialog modally. Afterwards it copies the delivery's AdvancePayment from the
        /// dialog's view model when one is there. HideModal sits after the try, so it is also
        /// reached after a logged failure.
        /// </summary>
        private void Advance(object obj)
        {
            try
            {
                ShowModal();
                Utility.Set(AppContext.Items, "Sales.SelectedGoodDelivery", _gooddelivery);
                var window = new AdvanceViewDialog();
                window.ShowDialog();
                var viewmodel = window.DataContext as CustomerAdvanceViewModel;
                if (viewmodel != null && viewmodel.CustomerAdvance != null && viewmodel.CustomerAdvance.Delivery != null)
                {
                    AdvancePayment = viewmodel.CustomerAdvance.Delivery.AdvancePayment;
                }
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
            }

            HideModal();
        }

        /// <summary>
        /// Command entry point. It is async void, so callers cannot await it, unlike the Task
        /// overload that New awaits.
        /// </summary>
        public override async void Save(object obj = default)
        {
            await Save();
        }

        public override async Task Save()
        {
            try
            {
                StartLoading();
                BeforeSave();
                // The action is chosen before saving: a record with Id 0 is announced as Added,
                // and any other record as Updated.
                var action = Id == 0 ? EventAction.Added : EventAction.Updated;

                // The server assigns ids, so each returned line is matched back to its row by
                // ProductId; BeforeSave has refused two rows of the same product.
                _gooddelivery.Items = ItemsList?.Select(a => a.GoodDeliveryItem)?.ToList();
                _gooddelivery = await AppContext.Current.SaveGoodDeliveryAsync(_gooddelivery);
                RaisePropertyChanged("Number", true);
                foreach (var item in _gooddelivery.Items)
                {
                    GoodDeliveryItemViewModel elem = ItemsList.FirstOrDefault(i => i.ProductId == item.ProductId);
                    elem.Id = item.Id;
                }
                // Lines removed from the grid are deleted one by one only after the document save
                // succeeds, and the list is then emptied.
                if (_removedItemsList.Any())
                {
                    foreach (var item in _removedItemsList)
                    {
                        await AppContext.Current.DeleteGoodDeliveryItemAsync(item.Id);
                    }
                }
                _removedItemsList.Clear();
                LoadAuditAsync();

                AppContext.AppViewModel.ChangeCurrentTabTitle("Bon livr: " + Number);
                SPropertyInstanceManager<EventDispatcher<MiteNia.Gestion.Service.Data.GoodDelivery>>.Instance.Dispatch(_gooddelivery, action);

                Utility.AlerteSuccess("vos informations sont bien enregistrés");
                HasChanged = false;
            }
            catch (MiteNia.Common.Exception.MiteNiaNonSaveException ex)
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
            // EndLoading sits outside the try because every exception type is caught above, so the
            // loading state ends on every outcome.
            EndLoading();
        }

        /// <summary>
        /// Adds a blank line for manual entry; the true flag and the Reload callback match
        /// AddItemFromBareCode.
        /// </summary>
        protected override void AddItem(object obj)
        {
            var elem = new GoodDeliveryItemViewModel(CustomerId, true);
            elem.PropertyChanged += (s, e) => Recalculate_Order();
            elem.Reload = ProductReloadCallback;
            ItemsList.Add(elem);
        }

        /// <summary>
        /// Rights are read synchronously before any await, so the command predicates see them as
        /// soon as this returns to the caller. When Id is positive, the record is replaced by the
        /// first one the service returns.
        /// </summary>
        public async override void LoadDataAsync()
        {
            try
            {
                StartLoading();
                _right = AppContext.Current.GetFeatureRight("GoodDelivery");
                _invoiceRight = AppContext.Current.GetFeatureRight("CustomerInvoice");
                _advanceRight = AppContext.Current.GetFeatureRight("CustomerAdvance");
                if (Id > 0)
                {
                    ServiceMessage<MiteNia.Gestion.Service.Data.GoodDelivery> res = await AppContext.Current.GetGoodDeliverysAsync(Id);
                    _gooddelivery = res?.List?.FirstOrDefault();
                    res = null;
                    RaisePropertyChanged(string.Empty, true);
                }
                _removedItemsList = new List<GoodDeliveryItemViewModel>();
                base.LoadDataAsync();
                // LoadItemsAsync replaces ItemsList, so the CollectionChanged and PropertyChanged
                // handlers below are attached to the new collection and its lines.
                await LoadItemsAsync();
                LoadWorkFlowAsync();
                ItemsList.CollectionChanged += (s, e) => Recalculate_Order();
                ItemsList?.ToList()?.ForEach(item =>
                {
                    item.PropertyChanged += (s, e) => Recalculate_Order();
                    item.Reload = ProductReloadCallback;
                });
                HasChanged = false;
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
            }
            EndLoading();
        }

        /// <summary>
        /// Builds the document chain from its origin. A quotation source is checked before an
        /// order, and with neither the chain starts at this delivery. The step whose Order is 2 is
        /// marked current, then the steps are sorted by Order. A record with Id 0 gets no workflow
        /// update.
        /// </summary>
        protected async void LoadWorkFlowAsync()
        {
            if (_gooddelivery.Id == 0) return;

            var wlist = new List<ItemWorkflow>();

            if (_gooddelivery.QuotationId != null)
            {
                var quotation = (await AppContext.Current.GetQuotationsAsync(_gooddelivery.QuotationId))?.List?.FirstOrDefault();
                if (quotation != null)
                {
                    wlist.AddRange(await LoadQuotationWorkFlowAsync(quotation));
                }
            }
            else if (_gooddelivery.OrderId != null)
            {
                var order = (await AppContext.Current.GetCustomerOrdersAsync(_gooddelivery.OrderId))?.List?.FirstOrDefault();
                if (order != null)
                {
                    wlist.AddRange(await LoadOrderWorkFlowAsync(order));
                }
            }
            else
            {
                wlist.AddRange(await LoadDeliveryWorkFlowAsync(_gooddelivery));
            }
            wlist.FirstOrDefault(a => a.Order == 2)?.SetCurrent();

            WorkflowItems = new System.Collections.ObjectModel.ObservableCollection<ItemWorkflow>(wlist.OrderBy(a => a.Order));
        }

        /// <summary>
        /// With Id 0, or with a null line list from the service, ItemsList becomes an empty
        /// collection. Loaded lines are also kept on the record, where CheckStock and Print read
        /// them.
        /// </summary>
        internal async Task LoadItemsAsync()
        {
            var items = new List<GoodDeliveryItemViewModel>();
            if (Id > 0)
            {
                _gooddelivery.Items = await AppContext.Current.GetGoodDeliveryItemsAsync(Id);
                items = _gooddelivery.Items?.ConvertAll(a => new GoodDeliveryItemViewModel(a, CustomerId));
                LoadAuditAsync();
            }
            ItemsList = new System.Collections.ObjectModel.ObservableCollection<GoodDeliveryItemViewModel>(items ?? new List<GoodDeliveryItemViewModel>());
        }

        protected async override void LoadAuditAsync()
        {
            // Audit entries are looked up by the GoodDelivery enum name and this document's Id.
            var auditList = await AppContext.Current.GetAuditsAsync(MiteNia.Gestion.Service.Data.Enum.ItemsEnum.GoodDelivery.ToString(), Id);
            Audit = new AuditControlViewModel { List = auditList?.ConvertAll(a => new AuditViewModel(a)) };
        }

        protected override void AddItemFromBareCode(MiteNia.Gestion.Service.Data.Product product)
        {
            // A scanned product enters with quantity 1; the product must be non-null because its
            // Id is read.
            var elem = new GoodDeliveryItemViewModel(CustomerId, true) { Product = product, ProductId = product.Id, Quantity = 1 };
            elem.PropertyChanged += (s, e) => Recalculate_Order();
            elem.Reload = ProductReloadCallback;
            ItemsList.Add(elem);
        }
        #endregion
    }
}
