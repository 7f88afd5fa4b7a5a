/*
 * Backs the supplier invoice screen: it wraps the SupplierInvoice held in the shared order base, a
 * PaymentDeadline record and a list of extra tax lines, and exposes commands gated by feature
 * rights. Initialize builds the commands and starts LoadDataAsync, which loads the rights, the
 * invoice, its deadline and its lines. It then wires change handlers so any edit to a line or a
 * tax recomputes OtherTaxes and TTC. Save sends the lines, deletes removed lines, then saves the
 * deadline under the invoice Id. Validate checks quantities against the linked receipt or checks
 * stock before saving with the flag flipped. Payment and advance dialogs get the invoice through
 * the shared AppContext.Items dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Data;

using MiteNia.Common.WPF;
using MiteNia.Gestion.Service.Data;
using MiteNia.Common.Exception;
using MiteNia.Common.Events;
using MiteNia.Common.Log;
using MiteNia.Common.Pattern;
using MiteNia.Gestion.Service.Data.Enum;
using MiteNia.Common.Util;
using System.Windows;
using System.Collections.ObjectModel;
using MiteNia.WPF.Gestion.Helper;
using MiteNia.WPF.Gestion.Views.Dialog;

namespace MiteNia.WPF.Gestion.ViewModel
{
    /// <summary>
    /// Invoice screen built on the generic supplier order base; _orderbase, ItemsList,
    /// _removedItemsList, callback, _right and _purchasesRight are used here but not declared in
    /// this class.
    /// </summary>
    public class SupplierInvoiceViewModel: SupplierOrderBaseViewModel<SupplierInvoiceItemViewModel>
    {
        /// <summary>
        /// Read and written by the Delai/Date/Montant/Nature properties without a null check, so
        /// those bindings need LoadDataAsync to have assigned it first; Save persists it after the
        /// invoice.
        /// </summary>
        private PaymentDeadline _paymentDeadline;

        private ObservableCollection<OtherTaxe> _otherTaxeList;
        /// <summary>
        /// Extra tax lines of the invoice; their Value sum becomes OtherTaxes in Recalculate_Order.
        /// </summary>
        private ObservableCollection<SupplierInvoiceOtherTaxeViewModel> _taxeList;
        /// <summary>
        /// Holds removed tax lines that already have a database Id; RemoveTaxeCommand fills it, and
        /// LoadDataAsync and New reset it.
        /// </summary>
        private List<SupplierInvoiceOtherTaxeViewModel> _removedTaxesList;

        /// <summary>
        /// Placeholder rights until LoadDataAsync replaces them with the rights read for each
        /// feature; the command CanExecute lambdas read these fields on every check, so the loaded
        /// values take effect without rebuilding the commands.
        /// </summary>
        private FeatureRight _haveRight = new FeatureRight();
        private FeatureRight _advanceRight = new FeatureRight();
        private FeatureRight _paymentRight = new FeatureRight();

        /// <summary>
        /// A new invoice starts dated today and has Id 0, so LoadDataAsync skips the service fetch
        /// for it.
        /// </summary>
        public SupplierInvoiceViewModel() : base(new SupplierInvoice { Date = DateTime.Today })
        {         
        }

        public SupplierInvoiceViewModel(SupplierInvoice supplierinvoice) : base(supplierinvoice)
        {
        }

        public RelayCommand AddTaxeCommand { get; set; }
        public RelayCommand RemoveTaxeCommand { get; set; }
        public RelayCommand PaymentCommand { get; set; }

        /// <summary>
        /// Typed view of the base's _orderbase; the `as` cast yields null if the base holds another
        /// order type.
        /// </summary>
        private SupplierInvoice _supplierinvoice
        {
            get => _orderbase as SupplierInvoice;
            set => _orderbase = value;
        }          
        
        public SupplierInvoiceOtherTaxeViewModel SelectedTaxe { get; set; }
        public bool IsDeleted { get; set; }


        /// <summary>
        /// Assigning a new invoice raises PropertyChanged with an empty name, which WPF treats as a
        /// change to every property, so all bindings refresh.
        /// </summary>
        public SupplierInvoice SupplierInvoice
        {
            get
            {
                return _orderbase as SupplierInvoice;
            }
            set
            {
                _orderbase = value;
                RaisePropertyChanged(string.Empty, true);
            }
        }

        public ObservableCollection<SupplierInvoiceOtherTaxeViewModel> TaxeList
        {
            get
            {
                // Created on first read, so callers such as New and Recalculate_Order never see a
                // null list.
                return _taxeList ?? (_taxeList = new ObservableCollection<SupplierInvoiceOtherTaxeViewModel>());
            }
            set
            {
                _taxeList = value;
                RaisePropertyChanged("TaxeList", true);
            }
        }

        public ObservableCollection<OtherTaxe> OtherTaxeList
        {
            get { return _otherTaxeList; }
            set
            {
                _otherTaxeList = value;
                RaisePropertyChanged("_otherTaxeList", true);
            }
        }

        /// <summary>
        /// ReceiptDate, OrderId, ReceiptId and OtherTaxes pass straight through to the wrapped
        /// invoice, so they read whatever object _orderbase currently holds.
        /// </summary>
        public DateTime? ReceiptDate
        {
            get
            {
                return _supplierinvoice.ReceiptDate;
            }
            set
            {
                _supplierinvoice.ReceiptDate = value;
                RaisePropertyChanged("ReceiptDate", false);
            }
        }
        /// <summary>
        /// True while the invoice is not validated.
        /// </summary>
        public bool IsReadOnly => !IsValidated;

        public int? OrderId
        {
            get
            {
                return _supplierinvoice.OrderId;
            }
            set
            {
                _supplierinvoice.OrderId = value;
                RaisePropertyChanged("OrderId", false);
            }
        }

        public int? ReceiptId
        {
            get
            {
                return _supplierinvoice.ReceiptId;
            }
            set
            {
                _supplierinvoice.ReceiptId = value;
                RaisePropertyChanged("ReceiptId", false);
            }
        }

        public double OtherTaxes
        {
            get
            {
                return _supplierinvoice.OtherTaxes;
            }
            set
            {
                _supplierinvoice.OtherTaxes = value;
                RaisePropertyChanged("OtherTaxes", false);
            }
        }

        /// <summary>
        /// Checks run in order of precedence: a transferred invoice shows "Transferée" even if it
        /// is also settled and validated; with IsTransferred false, Status true and IsValidated
        /// true the result is "Réglée"; only when all three are false is it "Brouillon".
        /// </summary>
        public override string State => IsTransferred ? "Transferée" : Status ? "Réglée" : IsValidated ? "Validée" : "Brouillon";

        /// <summary>
        /// This property and the following ones pass through to _paymentDeadline, which is saved
        /// separately from the invoice in Save.
        /// </summary>
        public int? DelaiPaiementSecteurActivite
        {
            get
            {
                return _paymentDeadline.DelaiPaiementSecteurActivite;
            }
            set
            {
                _paymentDeadline.DelaiPaiementSecteurActivite = value;
                RaisePropertyChanged("DelaiPaiementSecteurActivite", false);
            }
        }

        public DateTime? DateConstatation
        {
            get
            {
                return _paymentDeadline.DateConstatation;
            }
            set
            {
                _paymentDeadline.DateConstatation = value;
                RaisePropertyChanged("DateConstatation", false);
            }
        }

        public DateTime? DateJugementDefinitif
        {
            get
            {
                return _paymentDeadline.DateJugementDefinitif;
            }
            set
            {
                _paymentDeadline.DateJugementDefinitif = value;
                RaisePropertyChanged("DateJugementDefinitif", false);
            }
        }

        public DateTime? DatePaiementHorsDelai
        {
            get
            {
                return _paymentDeadline.DatePaiementHorsDelai;
            }
            set
            {
                _paymentDeadline.DatePaiementHorsDelai = value;
                RaisePropertyChanged("DatePaiementHorsDelai", false);
            }
        }

        public DateTime? DateRecoursJudiciaire
        {
            get
            {
                return _paymentDeadline.DateRecoursJudiciaire;
            }
            set
            {
                _paymentDeadline.DateRecoursJudiciaire = value;
                RaisePropertyChanged("DateRecoursJudiciaire", false);
            }
        }

        public double? MontantApresJugement
        {
            get
            {
                return _paymentDeadline.MontantApresJugement;
            }
            set
            {
                _paymentDeadline.MontantApresJugement = value;
                RaisePropertyChanged("MontantApresJugement", false);
            }
        }

        public double? MontantObjetDeLitige
        {
            get
            {
                return _paymentDeadline.MontantObjetDeLitige;
            }
            set
            {
                _paymentDeadline.MontantObjetDeLitige = value;
                RaisePropertyChanged("MontantObjetDeLitige", false);
            }
        }

        public string NatureMarchandise
        {
            get
            {
                return _paymentDeadline.NatureMarchandise;
            }
            set
            {
                _paymentDeadline.NatureMarchandise = value;
                RaisePropertyChanged("NatureMarchandise", false);
            }
        }

        /// <summary>
        /// Commands are built before loading so the view can bind at once. Transfer needs a saved,
        /// validated, not yet transferred invoice and the credit-note edit right. Payment and
        /// Advance also require no unsaved changes, and Payment additionally requires the invoice
        /// not to be settled (Status false).
        /// </summary>
        public override object Initialize(Dictionary<string, object> items)
        {
            TransferCommand = new RelayCommand(Transfer, (op) => (IsValidated && Id != 0 && _haveRight.Edit && !IsTransferred));
            PaymentCommand = new RelayCommand(Payment, (op) => (!HasChanged && IsValidated && !Status && _paymentRight.Edit && _purchasesRight.Edit));
            AdvanceCommand = new RelayCommand(Advance, (op) => (!HasChanged && IsValidated && _advanceRight.Edit && _purchasesRight.Edit));

            // The callback is taken from the shared dictionary and removed right away, so it is
            // consumed by a single view model.
            if (Utility.Existe(AppContext.Items, "UpdatePurchasesList"))
            {
                callback = Utility.Get<Action<object>>(AppContext.Items, "UpdatePurchasesList");
                AppContext.Items.Remove("UpdatePurchasesList");
            }

            AddTaxeCommand = new RelayCommand(AddTaxe, (op) => (_purchasesRight.Edit && _right.Edit));
            // Only lines already stored (Id not 0) are kept for deletion; a line added in this
            // session is simply dropped from the list.
            RemoveTaxeCommand = new RelayCommand((op) =>
            {
                if (SelectedTaxe.Id != 0)
                {
                    _removedTaxesList.Add(SelectedTaxe);
                }
                TaxeList.Remove(SelectedTaxe);
            }, (op) => (SelectedTaxe != null && _purchasesRight.Edit && _right.Edit));

            // LoadDataAsync is async void and is not awaited, so base.Initialize runs while the
            // data is still loading.
            LoadDataAsync();
            return base.Initialize(items);
        }

        /// <summary>
        /// The new tax line points back to this invoice, and its own changes trigger
        /// Recalculate_Order; adding it to TaxeList also fires the CollectionChanged handler set in
        /// LoadDataAsync.
        /// </summary>
        void AddTaxe(object obj)
        {
            var item = new SupplierInvoiceOtherTaxeViewModel
            {
                Invoice = this,
            };
            item.PropertyChanged += (s,e) => Recalculate_Order();
            TaxeList.Add(item);
        }

        /// <summary>
        /// A custom report is given as a file path and a built-in one as an embedded resource name,
        /// so exactly one of the two fields is filled. The viewer's view model is placed in
        /// AppContext.Items under "ReportViewerViewModel" before the viewer screen is opened.
        /// Failures are only logged.
        /// </summary>
        internal async override void Print(object obj)
        {
            try
            {
                var (isCustom,path) = await Helper.Reporting2Helper.GetReport();

                var app = AppContext.Items;
                Utility.Set(app, "ReportViewerViewModel", new ReportViewerViewModel
                {
                    Title = "Aperçu - Facture",
                    TypeId = -860 * Id,
                    EmbeddedResourceName = isCustom ? null : path,
                    ReportPath = isCustom ? path : null,
                    ReportDataTableList = new List<DataTable>
                    {
                        (DataTable) await Reporting2Helper.GetOrderData(_supplierinvoice,_supplierinvoice.Items),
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
        /// After confirmation the service deletes the invoice. A false result is reported as the
        /// invoice already being transferred to a credit note. On success the callback gets this
        /// view model with IsDeleted set, and the tab closes.
        /// </summary>
        protected async override void Remove(object obj)
        {
            try
            {
                if (Utility.AlerteQuestion("êtes-vous sûr pour supprimer cette facture ?"))
                {
                    var rslt = await AppContext.Current.DeleteSupplierInvoiceAsync(Id);
                    if (rslt)
                    {
                        IsDeleted = true;
                        callback?.Invoke(this);
                        Utility.AlerteSuccess("votre operation a bien réussi");
                        CloseCommand.Execute(null);
                    }
                    else
                    {
                        Utility.AlerteError("Cette commande est déjà transferée en avoir, impossible de la supprimer");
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
        /// If the user agrees to save and the save fails, HasChanged stays true and the method
        /// returns, keeping the current edits on screen. Otherwise every field, list and removal
        /// list is reset, and HasChanged is cleared last, after all the resets.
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

            this.SupplierInvoice = new SupplierInvoice { Date = DateTime.Today };
            this.SearchSupplier = string.Empty;
            ItemsList.Clear();
            TaxeList.Clear();
            _removedItemsList = new List<SupplierInvoiceItemViewModel>();
            _removedTaxesList = new List<SupplierInvoiceOtherTaxeViewModel>();
            AppContext.AppViewModel.ChangeCurrentTabTitle("Nouvelle facture");
            HasChanged = false;
        }

        /// <summary>
        /// The invoice is handed to the dialog through AppContext.Items under
        /// "Purchases.SelectedInvoice". After the modal closes, AdvancePayment is copied back and
        /// the callback is notified only if the dialog produced an advance linked to an invoice.
        /// HideModal runs even when an exception was logged.
        /// </summary>
        private void Advance(object obj)
        {
            try
            {
                ShowModal();
                Utility.Set(AppContext.Items, "Purchases.SelectedInvoice", SupplierInvoice);
                var viewDialog = new AdvanceViewDialog(new SupplierAdvanceViewModel());
                viewDialog.ShowDialog();

                if (viewDialog.DataContext is SupplierAdvanceViewModel viewModel)
                {
                    if (viewModel.SupplierAdvance != null)
                    {
                        if (viewModel.SupplierAdvance.Invoice != null)
                        {
                            AdvancePayment = viewModel.SupplierAdvance.Invoice.AdvancePayment;
                            callback?.Invoke(viewDialog.DataContext);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
            }
            HideModal();
        }

        /// <summary>
        /// Unlike Advance, the callback is invoked with the dialog's view model however the dialog
        /// was closed.
        /// </summary>
        private void Payment(object obj)
        {
            try
            {
                ShowModal();
                Utility.Set(AppContext.Items, "Purchases.SelectedInvoice", SupplierInvoice);
                var viewDialog = new PaymentViewDialog(new SupplierPaymentViewModel());
                viewDialog.ShowDialog();
                callback?.Invoke(viewDialog.DataContext);
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
            }
            HideModal();
        }

        /// <summary>
        /// The command parameter is a string naming the target ItemsEnum document type. The service
        /// returns messages: the first becomes the prompt text and the last is passed to
        /// AppHelper.OpenItem to open the new document. The local flag is set and an Updated event
        /// is dispatched so other screens refresh. Errors are shown with their own message.
        /// </summary>
        async void Transfer(object info)
        {
            try
            {
                StartLoading();
                if (info is string)
                {
                    var msg = new List<String>();
                    if (System.Enum.TryParse(info.ToString(), out ItemsEnum target))
                    {
                        msg = await AppContext.Current.Transfer(Id, ItemsEnum.SupplierInvoice, target);
                    }

                    _supplierinvoice.IsTransferred = true;
                    SPropertyInstanceManager<EventDispatcher<SupplierInvoice>>.Instance.Dispatch(_supplierinvoice, EventAction.Updated);
                    if (Utility.AlerteQuestion(msg.FirstOrDefault() + ", Voulez-vous ouvrir cette pièce ?"))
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
        /// Lines are fetched from the service only when none are in memory; a null reply becomes an
        /// empty list before the base stock check runs.
        /// </summary>
        public async Task CheckStock()
        {
            if(_supplierinvoice.Items == null || !_supplierinvoice.Items.Any())
            {
                _supplierinvoice.Items = await AppContext.Current.GetSupplierInvoiceItemsAsync(Id);
                _supplierinvoice.Items = _supplierinvoice.Items ?? new List<SupplierInvoiceItem>();
            }

            await CheckItemsStock(_supplierinvoice.Items);
        }

        /// <summary>
        /// A parameter of "Validate" validates; any other value unvalidates. Validating an invoice
        /// linked to a receipt first runs Quantity_Check. Unvalidating one without a receipt first
        /// runs CheckStock. The flag is set before SaveSupplierInvoiceAsync so the saved invoice
        /// carries the new state.
        /// </summary>
        protected async override void Validate(Object name)
        {
            var IsValidate = name as string == "Validate";
            var saved = false;

            try
            {
                if (Utility.AlerteQuestion($"êtes-vous sûr pour {(IsValidate ? "valider" : "dévalider")} cette facture"))
                {
                    StartLoading();

                    if (IsValidate)
                    {
                        await Quantity_Check();
                    }
                    else
                    {
                        if (ReceiptId == null)
                        {
                            await CheckStock();                        
                        }
                    }

                    IsValidated = IsValidate;
                    // Replaces _orderbase with the object returned by the service, so every
                    // pass-through property now reads the saved invoice.
                    _supplierinvoice = await AppContext.Current.SaveSupplierInvoiceAsync(_supplierinvoice);
                    saved = true;
                    LoadAuditAsync();
                    HasChanged = false;
                    SPropertyInstanceManager<EventDispatcher<SupplierInvoice>>.Instance.Dispatch(SupplierInvoice, EventAction.Updated);

                    Utility.AlerteSuccess($"La facture N° {Number} est bien {(IsValidate ? "validée" : "dévalidée")}");
                }
            }
            catch (InvalidOperationException ex)
            {
                Utility.AlerteError(ex.Message);

                // InvalidOperationException comes from Quantity_Check, so when a receipt is linked
                // the user can open it: it is fetched by Id, wrapped in a GoodReceiptViewModel,
                // placed under "Purchases.SelectedReceipt" and the GoodReceipt screen is opened.
                if (ReceiptId != null && Utility.AlerteQuestion($"Es que vous voulez mettre à jour le bon de réception ?"))
                {
                    var receiptData = await AppContext.Current.GetGoodReceiptsAsync(ReceiptId, size: 150);
                    var receipt = receiptData?.List?.FirstOrDefault();
                    if (receipt != null)
                    {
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
                // "Invalid_Stock_State" is the service's message for a stock state that blocks
                // unvalidation; other messages get the generic error.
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
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
                Utility.AlerteError("L'operation n'a pas réussi, Merci de contactez l'administrateur svp !!!");
            }
            finally
            {
                // A save failure leaves the flag at its value from before the attempt; once saved,
                // the saved invoice returned by the service reflects the real state.
                if (!saved)
                    IsValidated = IsValidate ? false : true;
                HasChanged = false;
            }

            EndLoading();
        }

        public override async void Save(object obj = null)
        {
            await Save();
        }

        /// <summary>
        /// Order matters here. The event type is decided before saving because a new invoice leaves
        /// the service with an Id. The line Ids are copied back so later saves update those lines.
        /// Removed lines are deleted only after the invoice save. The deadline is saved last
        /// because it needs the invoice Id.
        /// </summary>
        public async override Task Save()
        {
            try
            {
                StartLoading();
                BeforeSave();

                var action = Id == 0 ? EventAction.Added : EventAction.Updated;
                // The model's lines are rebuilt from the view models, so lines removed from
                // ItemsList are absent from the saved invoice even before their delete calls.
                _supplierinvoice.Items = ItemsList?.Select(a => a.SupplierInvoiceItem)?.ToList();
                _supplierinvoice = await AppContext.Current.SaveSupplierInvoiceAsync(_supplierinvoice);
                RaisePropertyChanged("Number", true);

                // Saved lines are matched to view models by ProductId to give each one its
                // database Id.
                foreach (var item in _supplierinvoice.Items)
                {
                    var e_tem = ItemsList.FirstOrDefault(i => i.ProductId == item.ProductId);
                    e_tem.Id = item.Id;
                }

                if (_removedItemsList.Any())
                {
                    foreach (var item in _removedItemsList)
                    {
                        await AppContext.Current.DeleteSupplierInvoiceItemAsync(item.Id);
                    }
                    // Each delete renewed the stored Etag; the screen keeps it for its next save.
                    _supplierinvoice.Etag = (await AppContext.Current.GetSupplierInvoicesAsync(Id)).List[0].Etag;
                }
                _removedItemsList.Clear();

                // For a new invoice this Id exists only after the save above, so this step cannot
                // move before it.
                _paymentDeadline.InvoiceId = Id;
                _paymentDeadline = await AppContext.Current.SavePaymentDeadlineAsync(_paymentDeadline);

                LoadAuditAsync();
                AppContext.AppViewModel.ChangeCurrentTabTitle($"Facture fourn: {Number}");
                SPropertyInstanceManager<EventDispatcher<SupplierInvoice>>.Instance.Dispatch(SupplierInvoice, action);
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
        /// <summary>
        /// Rights are read first because the commands' CanExecute checks use them. A new invoice
        /// (Id 0) keeps its in-memory object and an empty deadline. An existing one is fetched
        /// together with its first deadline, falling back to a new record when none exists.
        /// LoadItemsAsync is awaited before any handler is wired because it replaces ItemsList with
        /// a new collection, and handlers on the old one would never fire.
        /// </summary>
        public override async void LoadDataAsync()
        {
            StartLoading();
            try
            {
                _right = AppContext.Current.GetFeatureRight("SupplierInvoice");
                _haveRight = AppContext.Current.GetFeatureRight("SupplierHave");
                _advanceRight = AppContext.Current.GetFeatureRight("SupplierAdvance");
                _paymentRight = AppContext.Current.GetFeatureRight("SupplierPayment");

                _paymentDeadline = new PaymentDeadline();
                if (Id > 0)
                {
                    var msg = await AppContext.Current.GetSupplierInvoicesAsync(Id, size: 150);
                    _supplierinvoice = msg?.List?.FirstOrDefault();

                    var deadlines = await AppContext.Current.GetPaymentDeadlinesAsync(Id);
                    _paymentDeadline = deadlines?.FirstOrDefault() ?? new PaymentDeadline();

                    RaisePropertyChanged(string.Empty, true); 
                }

                _removedItemsList = new List<SupplierInvoiceItemViewModel>();
                _removedTaxesList = new List<SupplierInvoiceOtherTaxeViewModel>();

                base.LoadDataAsync();
                await LoadItemsAsync();
                LoadWorkFlowAsync();

                // New or removed lines recompute both the totals and every tax line.
                ItemsList.CollectionChanged += (s, e) => 
                {
                    Recalculate_Order();
                    Recalculate_Taxe();
                };                
                // Loaded lines get the same hooks as lines from AddItem: any change recomputes
                // totals and taxes, and Reload runs a product search with the typed text.
                ItemsList?.ToList()?.ForEach(i => i.PropertyChanged += (s, e) =>
                {
                    Recalculate_Order();
                    Recalculate_Taxe();
                });
                // Adding or removing a tax line changes OtherTaxes and TTC only.
                TaxeList.CollectionChanged += (e, s) => Recalculate_Order();
                ItemsList?.ToList()?.ForEach(item =>
                {
                    item.PropertyChanged += (s, e) => Recalculate_Order();
                    item.Reload = (op) =>
                    {
                        _searchProduct = op;
                        SearchProductsAsync();
                    };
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
        /// Does nothing for an unsaved invoice. The workflow is built from the most upstream
        /// document: the linked order if any, else the linked receipt, else the invoice alone. The
        /// step with Order 3 is marked current and the steps are shown sorted by Order. The call is
        /// not awaited by LoadDataAsync.
        /// </summary>
        protected async void LoadWorkFlowAsync()
        {
            if (_supplierinvoice.Id == 0) return;

            var wlist = new List<ItemWorkflow>();
            if (_supplierinvoice.OrderId != null)
            {
                var orders = await AppContext.Current.GetSupplierOrdersAsync(_supplierinvoice.OrderId, size: 150);
                var order = orders.List?.FirstOrDefault();
                if (order != null)
                {
                    wlist.AddRange(await LoadOrderWorkFlowAsync(order));
                }
            }
            else if (_supplierinvoice.ReceiptId != null)
            {
                var receipts = await AppContext.Current.GetGoodReceiptsAsync(_supplierinvoice.ReceiptId, size: 150);
                var receipt = receipts.List?.FirstOrDefault();
                if (receipt != null)
                {
                    wlist.AddRange(await LoadReceiptWorkFlowAsync(receipt));
                }
            }
            else
            {
                wlist.AddRange(await LoadInvoiceWorkFlowAsync(_supplierinvoice));
            }

            wlist.FirstOrDefault(a => a.Order == 3)?.SetCurrent();
            WorkflowItems = new ObservableCollection<ItemWorkflow>(wlist.OrderBy(a => a.Order));
        }

        /// <summary>
        /// A new invoice gets an empty line list. An existing one has its lines fetched, a null
        /// reply is turned into an empty list, and each line is wrapped with the current
        /// SupplierId.
        /// </summary>
        internal async Task LoadItemsAsync()
        {
            var items = new List<SupplierInvoiceItemViewModel>();
            if (Id > 0)
            {
                _supplierinvoice.Items = await AppContext.Current.GetSupplierInvoiceItemsAsync(Id);
                _supplierinvoice.Items = _supplierinvoice.Items ?? new List<SupplierInvoiceItem>();
                items = _supplierinvoice.Items?.ConvertAll(a => new SupplierInvoiceItemViewModel(a,SupplierId));
                LoadAuditAsync();
            }
            ItemsList = new ObservableCollection<SupplierInvoiceItemViewModel>(items);
        }

        /// <summary>
        /// The audit trail is looked up by the document type name and the invoice Id.
        /// </summary>
        protected override async void LoadAuditAsync()
        {
            var auditList = await AppContext.Current.GetAuditsAsync(ItemsEnum.SupplierInvoice.ToString(), Id);
            Audit = new AuditControlViewModel
            {
                List = auditList?.ConvertAll(a => new AuditViewModel(a))
            };
        }

        /// <summary>
        /// Each tax line recomputes its own value.
        /// </summary>
        private void Recalculate_Taxe()
        {
            TaxeList?.ToList()?.ForEach(a => a.Recalculate());
        }

        /// <summary>
        /// After the base recalculation, OtherTaxes is the sum of the tax values and TTC is the sum
        /// of line amounts plus OtherTaxes. Example: lines of 100 and 50 with taxes of 5 and 2 give
        /// OtherTaxes 7 and TTC 157. A null TaxeList counts as 0.
        /// </summary>
        protected override void Recalculate_Order()
        {
            base.Recalculate_Order();
            OtherTaxes = TaxeList?.Sum(a => a.Value) ?? 0;
            TTC = ItemsList.Sum(a => a.Amount) + OtherTaxes;
        }

        /// <summary>
        /// Runs only when a receipt is linked. The invoice must have as many lines as the receipt,
        /// and every receipt product must appear on the invoice with the same quantity. Example: a
        /// receipt of 3 lines against an invoice of 2 fails on the count before any product is
        /// compared. The first mismatch throws InvalidOperationException, which Validate shows and
        /// then offers to open the receipt.
        /// </summary>
        public async Task Quantity_Check()
        {
            if (ReceiptId == null) return;

            if (_supplierinvoice.Items == null || !_supplierinvoice.Items.Any())
            {
                _supplierinvoice.Items = await AppContext.Current.GetSupplierInvoiceItemsAsync(Id);
                _supplierinvoice.Items = _supplierinvoice.Items ?? new List<SupplierInvoiceItem>();
            }
            var receiptItems = await AppContext.Current.GetGoodReceiptItemsAsync(ReceiptId.Value);

            if (_supplierinvoice.Items.Count != receiptItems.Count)
            {
                throw new InvalidOperationException("Nombre de lignes de la facture différent de celle de bon de réception, essayez à mettre à jour ce dernier");
            }

            foreach (var ritem in receiptItems)
            {
                var item = _supplierinvoice.Items.FirstOrDefault(a => a.ProductId == ritem.ProductId);
                if (item == null)
                {
                    var op = AppContext.Current;
                    // The product is fetched only to put its designation in the message.
                    var product = (await op.GetProductsAsync(new MiteNia.Gestion.Service.Inputs.ProductSearchCriteria { Id = ritem.ProductId, Page = 1, Size = 150 })).List.FirstOrDefault();
                    throw new InvalidOperationException($"Le produit {product.Designation} existe dans le bon de réception, mais n'existe pas dans cette facture");
                }
                else if (item.Quantity != ritem.Quantity)
                {
                    // The line's own Product is used when present, saving a service call.
                    var product = item.Product == null
                        ? (await AppContext.Current.GetProductsAsync(new MiteNia.Gestion.Service.Inputs.ProductSearchCriteria { Id = ritem.ProductId, Page = 1, Size = 150 })).List.FirstOrDefault()
                        : item.Product;
                    throw new InvalidOperationException($"La quantité de produit {product.Designation} existe dans le bon de réception est différente de celle de cette facture");
                }
            }
        }

        /// <summary>
        /// A manual line starts empty for the current supplier, with the same hooks as loaded lines
        /// so totals, taxes and product search work on it.
        /// </summary>
        protected override void AddItem(object obj)
        {
            var item = new SupplierInvoiceItemViewModel(SupplierId, true);
            item.PropertyChanged += (s, e) =>
            {
                Recalculate_Order();
                Recalculate_Taxe();
            };
            item.Reload = (op) =>
            {
                _searchProduct = op;
                SearchProductsAsync();
            };
            ItemsList.Add(item);
        }

        /// <summary>
        /// A scanned product becomes a line with quantity 1, already linked to the product by
        /// object and Id.
        /// </summary>
        protected override void AddItemFromBareCode(Product product)
        {
            var item = new SupplierInvoiceItemViewModel(SupplierId,true)
            {
                Product = product,
                ProductId = product.Id,
                Quantity = 1
            };
            // Lines added by barcode recalculate the totals and the taxes, as lines added by hand.
            item.PropertyChanged += (s, e) =>
            {
                Recalculate_Order();
                Recalculate_Taxe();
            };
            item.Reload = (op) =>
            {
                _searchProduct = op;
                SearchProductsAsync();
            };
            ItemsList.Add(item);
        }
    }
}
