/*
 * Backs the customer invoice screen. It wraps a CustomerInvoice held in the inherited _orderbase
 * and exposes the invoice's fields, item lines, extra tax and expense lines and payment history
 * for binding. Initialize builds the commands and starts LoadDataAsync. That method reads feature
 * rights, rereads the invoice by Id and fills the line collections through LoadItemsAsync. It then
 * hooks change handlers so line edits rerun Recalculate_Order. Removed stored lines wait in the
 * _removed lists until Save has stored the invoice and deletes them on the server. Remove,
 * Transfer, Validate and Save publish the resulting invoice through the shared EventDispatcher.
 */
using MiteNia.Common.Pattern;
using MiteNia.Common.Util;
using MiteNia.Common.WPF;
using MiteNia.Gestion.Service.Data;
using MiteNia.Gestion.Service.Data.Enum;
using MiteNia.WPF.Gestion.Helper;
using MiteNia.WPF.Gestion.ViewModel.Common.Payment;
using MiteNia.WPF.Gestion.Views.Dialog;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using MiteNia.Common;
using MiteNia.Common.Events;
using MiteNia.Common.Exception;
using MiteNia.Common.Log;

namespace MiteNia.WPF.Gestion.ViewModel
{
    /// <summary>
    /// Members used here but not declared, such as ItemsList, _right, _salesRight,
    /// _removedItemsList, TTC and the Advance and Transfer commands, are inherited from the base
    /// class.
    /// </summary>
    public class CustomerInvoiceViewModel : CustomerOrderBaseViewModel<CustomerInvoiceItemViewModel>
    {        
        /// <summary>
        /// Reference lists of the available tax and expense kinds, fetched in LoadDataAsync. Print
        /// also searches the expense list for a commission title.
        /// </summary>
        private ObservableCollection<OtherTaxe>             _otherTaxeList;
        private ObservableCollection<OtherExpense>          _otherExpenseList;
        /// <summary>
        /// The invoice's own extra tax and expense lines. Each line gets Invoice = this and a
        /// change handler that reruns Recalculate_Order.
        /// </summary>
        private ObservableCollection<CustomerInvoiceOtherTaxeViewModel>     _taxeList;
        private ObservableCollection<CustomerInvoiceOtherExpenseViewModel>  _expenseList;
        /// <summary>
        /// Built by LoadPaymentLinesAsync from the advances and the final payment; nothing in this
        /// class edits it.
        /// </summary>
        private ObservableCollection<PaymentLineModel> _paymentLines;

        /// <summary>
        /// Default instances so the command predicates can be evaluated before LoadDataAsync
        /// replaces them with the rights read from the server. _haveRight gates TransferCommand.
        /// </summary>
        private FeatureRight _haveRight = new FeatureRight();
        private FeatureRight _advanceRight = new FeatureRight();
        private FeatureRight _paymentRight = new FeatureRight();
        /// <summary>
        /// Stored lines (Id != 0) the user removed. Save deletes them on the server after the
        /// invoice is stored, then empties the lists. They are created in LoadDataAsync and New, so
        /// the remove commands depend on LoadDataAsync having run.
        /// </summary>
        private List<CustomerInvoiceOtherTaxeViewModel>     _removedTaxesList;
        private List<CustomerInvoiceOtherExpenseViewModel>  _removedExpenseList;
        public RelayCommand AddTaxeCommand { get; set; }
        public RelayCommand AddExpenseCommand { get; set; }

        public RelayCommand RemoveTaxeCommand { get; set; }
        public RelayCommand RemoveExpenseCommand { get; set; }
        public RelayCommand PaymentCommand { get; set; }

        /// <summary>
        /// A blank invoice dated today; LoadDataAsync skips the server read because its Id is not
        /// above 0.
        /// </summary>
        public CustomerInvoiceViewModel() : base(new CustomerInvoice { Date = DateTime.Today })
        {
        }

        public CustomerInvoiceViewModel(CustomerInvoice customerinvoice) : base(customerinvoice)
        {
        }

        /// <summary>
        /// Typed view of the inherited _orderbase; the getter yields null if _orderbase holds
        /// another type. Unlike the public CustomerInvoice setter, this one raises no change
        /// notification, so callers raise it themselves where needed.
        /// </summary>
        private CustomerInvoice _customerinvoice
        {
            get { return _orderbase as CustomerInvoice; }
            set { _orderbase = value; }
        }

        public CustomerInvoiceOtherTaxeViewModel SelectedTaxe { get; set; }

        public CustomerInvoiceOtherExpenseViewModel SelectedExpense { get; set; }
        /// <summary>
        /// Passes !HasChanged to RaisePropertyChanged, whereas the list setters below pass
        /// RefreshAll: true.
        /// </summary>
        public ObservableCollection<PaymentLineModel> PaymentLines
        {
            get { return _paymentLines; }
            set
            {
                _paymentLines = value;
                RaisePropertyChanged(nameof(PaymentLines), !HasChanged);
            }
        }
        /// <summary>
        /// An empty property name with RefreshAll tells the bindings to reread every property,
        /// which fits a whole new invoice.
        /// </summary>
        public CustomerInvoice CustomerInvoice
        {
            get { return _orderbase as CustomerInvoice; }
            set
            {
                _orderbase = value;
                RaisePropertyChanged(string.Empty, RefreshAll: true);
            }
        }

        /// <summary>
        /// Replacing the collection drops the CollectionChanged handlers attached to the old one.
        /// This is why LoadItemsAsync hooks them again after assigning new lists.
        /// </summary>
        public ObservableCollection<CustomerInvoiceOtherTaxeViewModel> TaxeList
        {
            get { return _taxeList; }
            set
            {
                _taxeList = value;
                RaisePropertyChanged(nameof(TaxeList), RefreshAll: true);
            }
        }

        public ObservableCollection<CustomerInvoiceOtherExpenseViewModel> ExpenseList
        {
            get { return _expenseList; }
            set
            {
                _expenseList = value;
                RaisePropertyChanged(nameof(ExpenseList), RefreshAll: true);
            }
        }

        public ObservableCollection<OtherTaxe> OtherTaxeList
        {
            get { return _otherTaxeList; }
            set
            {
                _otherTaxeList = value;
                RaisePropertyChanged(nameof(OtherTaxeList), RefreshAll: true);
            }
        }

        public ObservableCollection<OtherExpense> OtherExpenseList
        {
            get { return _otherExpenseList; }
            set
            {
                _otherExpenseList = value;
                RaisePropertyChanged(nameof(OtherExpenseList), RefreshAll: true);
            }
        }

        /// <summary>
        /// These wrappers write straight into the invoice model and raise only their own property
        /// name.
        /// </summary>
        public DateTime? DeliveryDate
        {
            get { return _customerinvoice.DeliveryDate; }
            set
            {
                 _customerinvoice.DeliveryDate = value;
                RaisePropertyChanged(nameof(DeliveryDate));
            }
        }

        /// <summary>
        /// Written by Recalculate_Order as the sum of the tax line values, and stored on the model
        /// so it is saved with the invoice.
        /// </summary>
        public double OtherTaxes
        {
            get { return _customerinvoice.OtherTaxes; }
            set
            {
                _customerinvoice.OtherTaxes = value;
                RaisePropertyChanged(nameof(OtherTaxes));
            }
        }

        /// <summary>
        /// Written by Recalculate_Order as the sum of the expense lines' amounts without tax.
        /// </summary>
        public double OtherExpense
        {
            get { return _customerinvoice.OtherExpense; }
            set
            {
                _customerinvoice.OtherExpense = value;
                RaisePropertyChanged(nameof(OtherExpense));
            }
        }

        /// <summary>
        /// Links to the source documents. These ids choose which workflow LoadWorkFlowAsync builds.
        /// DeliveryId also decides whether validation checks stock or matches the delivery note's
        /// quantities.
        /// </summary>
        public int? QuotationId
        {
            get { return _customerinvoice.QuotationId; }
            set {
                _customerinvoice.QuotationId = value;
                RaisePropertyChanged(nameof(QuotationId));
            }
        }

        public int? OrderId
        {
            get { return _customerinvoice.OrderId; }
            set
            {
                _customerinvoice.OrderId = value;
                RaisePropertyChanged(nameof(OrderId));
            }
        }

        public int? DeliveryId
        {
            get { return _customerinvoice.DeliveryId; }
            set
            {
                _customerinvoice.DeliveryId = value;
                RaisePropertyChanged(nameof(DeliveryId));
            }
        }

        /// <summary>
        /// Checked by priority: transferred beats paid (Status), which beats validated, and
        /// anything else is a draft. For example, a validated and paid invoice shows "Réglée".
        /// </summary>
        public override string State
        {
            get
            {
                if (IsTransferred) return "Transferée";
                if (Status) return "Réglée";
                if (IsValidated) return "Validée";
                return "Brouillon";
            }
        }

        /// <summary>
        /// The commands are created before LoadDataAsync starts so the bindings find them.
        /// LoadDataAsync is async void and not awaited, so base.Initialize runs while the data is
        /// still loading.
        /// </summary>
        public override object Initialize(Dictionary<string, object> items)
        {
            // Payment and advance require an invoice with no pending change, validated and not yet
            // paid. They also require both the feature's own edit right and the sales edit right.
            PaymentCommand = new RelayCommand(Payment,
                (op => (!HasChanged && IsValidated && Status == false) && _paymentRight.Edit && _salesRight.Edit));
            AdvanceCommand = new RelayCommand(Advance,
                (op => (!HasChanged && IsValidated && Status == false) && _advanceRight.Edit && _salesRight.Edit));
            // Transfer requires a validated invoice already stored (Id != 0) that has not been
            // transferred yet.
            TransferCommand = new RelayCommand(Transfer,
                (op => IsValidated && Id != 0 && _haveRight.Edit && IsTransferred==false));
            AddTaxeCommand = new RelayCommand(AddTaxe, (op => _salesRight.Edit && _right.Edit));
            AddExpenseCommand = new RelayCommand(AddExpense, (op => _salesRight.Edit && _right.Edit));
            // A stored line is queued for deletion at save time, while a new line simply leaves
            // the collection. The CollectionChanged handler hooked in LoadItemsAsync then reruns
            // Recalculate_Order.
            RemoveTaxeCommand = new RelayCommand((op => {
                    if (SelectedTaxe.Id != 0) _removedTaxesList.Add(SelectedTaxe);
                    TaxeList.Remove(SelectedTaxe);
                }), (op => SelectedTaxe != null && _salesRight.Edit && _right.Edit ));
            // Same queueing rule as for taxes: only lines with a stored Id are remembered for
            // deletion.
            RemoveExpenseCommand = new RelayCommand((op => {
                if (SelectedExpense.Id != 0) _removedExpenseList.Add(SelectedExpense);
                ExpenseList.Remove(SelectedExpense);
            }), (op => SelectedExpense != null && _salesRight.Edit && _right.Edit));
            LoadDataAsync();
            return base.Initialize(items);
        }

        /// <summary>
        /// New expense lines report to Item_PropertyChanged, so only an Amount change recalculates.
        /// Tax lines, by contrast, recalculate on any property change.
        /// </summary>
        private void AddExpense(object obj)
        {
            var expense = new CustomerInvoiceOtherExpenseViewModel
            {
                Invoice = this
            };
            expense.PropertyChanged += Item_PropertyChanged;
            ExpenseList.Add(expense);
        }

        /// <summary>
        /// Shared by all expense lines. It filters on the "Amount" name so changes to other
        /// properties cause no recalculation.
        /// </summary>
        private void Item_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Amount")
            {
                Recalculate_Order();
            }
        }

        /// <summary>
        /// A null product adds nothing. The line copies the suggestion's prices and TavId, and its
        /// edits rerun only the order totals, not the tax and expense lines as AddItem lines do.
        /// </summary>
        protected override void AddProdutFromSuggestion(SuggestionViewModel item, Product produt)
        {
            if (produt != null)
            {
                var orderItem = new CustomerInvoiceItemViewModel(CustomerId, false)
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

        /// <summary>
        /// Tax lines rerun the order totals on any property change, as the lines loaded in
        /// LoadItemsAsync do.
        /// </summary>
        private void AddTaxe(object obj)
        {
            var taxe = new CustomerInvoiceOtherTaxeViewModel
            {
                Invoice = this
            };
            taxe.PropertyChanged += (s, e) => Recalculate_Order();
            TaxeList.Add(taxe);
        }

        /// <summary>
        /// Asks for confirmation, then deletes on the server. A false result is reported as the
        /// invoice having been transferred to a credit note. On success it clears HasChanged,
        /// publishes Deleted and runs CloseCommand.
        /// </summary>
        protected override async void Remove(object obj)
        {
            try
            {
                if (!Utility.AlerteQuestion("êtes-vous sûr pour supprimer cette facture ?"))
                    return;
                if (await AppContext.Current.DeleteCustomerInvoiceAsync(Id))
                {
                    Utility.AlerteSuccess("votre operation a bien réussi");
                    HasChanged = false;
                    SPropertyInstanceManager<EventDispatcher<CustomerInvoice>>.Instance
                        .Dispatch(_customerinvoice, EventAction.Deleted);
                    CloseCommand.Execute(null);
                }
                else
                {
                    Utility.AlerteError("Cette facture est déjà transferée en avoir, impossible de la supprimer");
                }
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
                Utility.AlerteError("L'operation n'a pas réussi, Merci de contactez l'administrateur svp !!!");
            }
        }

        /// <summary>
        /// With pending changes the user may save first. If that save fails, Save leaves HasChanged
        /// true and New stops, so the edits are kept. Declining the save discards them.
        /// </summary>
        protected override async void New(object obj)
        {
            if (HasChanged)
                if (Utility.AlerteQuestion("Voulez-vous enregister les modifications ?"))
                {
                    await Save();
                    if (HasChanged) return;
                }
            // The collections are cleared rather than replaced, so the CollectionChanged handlers
            // attached to them stay in place. The removed lists start empty for the new invoice.
            CustomerInvoice = new CustomerInvoice { Date = DateTime.Today };
            SearchClient = string.Empty;
            ItemsList.Clear();
            TaxeList.Clear();
            ExpenseList.Clear();
            _removedItemsList = new List<CustomerInvoiceItemViewModel>();
            _removedTaxesList = new List<CustomerInvoiceOtherTaxeViewModel>();
            _removedExpenseList = new List<CustomerInvoiceOtherExpenseViewModel>();
            AppContext.AppViewModel.ChangeCurrentTabTitle("Nouvelle facture");
            HasChanged = false;
        }

        /// <summary>
        /// info is the target document kind as a string, parsed into ItemsEnum. The server returns
        /// messages: the first is shown in the prompt and the last is passed with the target to
        /// AppHelper.OpenItem.
        /// </summary>
        private async void Transfer(object info)
        {
            try
            {
                if (info is string param)
                {
                    var msg = new List<string>();
                    if (System.Enum.TryParse(param, out ItemsEnum target))
                    {
                        msg = await AppContext.Current.Transfer(Id, ItemsEnum.CustomerInvoice, target);
                    }
                    // Marks the local model as transferred and publishes Updated through the
                    // shared dispatcher.
                    _customerinvoice.IsTransferred = true;
                    SPropertyInstanceManager<EventDispatcher<CustomerInvoice>>.Instance.Dispatch(_customerinvoice, EventAction.Updated);

                    if (Utility.AlerteQuestion($"{msg.FirstOrDefault()}, Voulez-vous ouvrir cette pièce ?"))
                    {
                        AppHelper.OpenItem(msg.LastOrDefault(), target);
                    }
                }
            }
            catch (MiteNiaStockNotEnoughException setEx)
            {
                // Stock shortages reported during the transfer are shown to the user without being
                // logged.
                Utility.AlerteError(setEx.Message);
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
                Utility.AlerteError(ex.Message);
            }
        }

        /// <summary>
        /// Applies only to invoices not built from a delivery note (DeliveryId null). It loads the
        /// stored lines when the model has none, then passes them to CheckItemsStock.
        /// </summary>
        public async Task CheckStock()
        {
            if (DeliveryId != null) return;
            if (_customerinvoice.Items == null || !_customerinvoice.Items.Any())
            {
                _customerinvoice.Items = await AppContext.Current.GetCustomerInvoiceItemsAsync(Id) ?? new List<CustomerInvoiceItem>();
            }

            await CheckItemsStock(_customerinvoice.Items);
        }

        /// <summary>
        /// Applies only to invoices tied to a delivery note. The invoice must have as many lines as
        /// the delivery, and each delivery product must appear with the same quantity. A mismatch
        /// throws InvalidOperationException, which Validate catches to offer opening the delivery
        /// note. For example, a delivery with 2 lines against an invoice with 3 fails on the count
        /// before any product is compared.
        /// </summary>
        public async Task Quantity_Check()
        {
            if (DeliveryId == null) return;
            if (_customerinvoice.Items == null || !_customerinvoice.Items.Any())
            {
                _customerinvoice.Items = await AppContext.Current.GetCustomerInvoiceItemsAsync(Id) ?? new List<CustomerInvoiceItem>();
            }

            var deliveryItems = await AppContext.Current.GetGoodDeliveryItemsAsync(DeliveryId ?? 0);

            if (_customerinvoice.Items.Count != deliveryItems.Count)
            {
                throw new InvalidOperationException(
                    "Nombre de lignes de la facture différent de celle de bon de livraison, essayez à mettre à jour ce dernier");
            }

            foreach (var ditem in deliveryItems)
            {
                // Lines are matched by ProductId, using the first invoice line found for each
                // delivery product.
                var item = _customerinvoice.Items.FirstOrDefault(a => a.ProductId == ditem.ProductId);
                if (item == null)
                {
                    // The product is fetched only to put its designation in the message.
                    var product = (await AppContext.Current.GetProductsAsync(new MiteNia.Gestion.Service.Inputs.ProductSearchCriteria { Id = ditem.ProductId })).List.FirstOrDefault();
                    throw new InvalidOperationException($"Le produit {product.Designation} existe dans le bon de livraison, mais n'existe pas dans cette facture");
                }

                if (item.Quantity == ditem.Quantity) continue;
                // Uses the line's loaded Product when present; otherwise it fetches the product
                // just for the message.
                var product1 = item.Product ?? (await AppContext.Current.GetProductsAsync(new MiteNia.Gestion.Service.Inputs.ProductSearchCriteria { Id = ditem.ProductId })).List.FirstOrDefault();
                throw new InvalidOperationException($"La quantité de produit {product1.Designation} existe dans le bon de livraison est différente de celle de cette facture");
            }

        }

        /// <summary>
        /// Builds a report view model from the invoice data and opens the report viewer. GetReport
        /// decides between a custom report file path and an embedded resource name. Failures are
        /// logged but not shown to the user.
        /// </summary>
        internal override async void Print(object obj)
        {
            try
            {
                var (isCustom, path) = await Reporting2Helper.GetReport();

                // Uses the loaded catalogue, or fetches it if LoadDataAsync has not filled it yet.
                var otherList = OtherExpenseList?.ToList() ?? await AppContext.Current.GetOtherExpensesAsync();
                // The commission title is the name of the first expense kind containing
                // "Commission", case-insensitively. It is looked up only when the invoice has
                // expense lines; otherwise it stays null.
                var commissionTitle = !ExpenseList.Any() ? null :
                    otherList?.FirstOrDefault(a=>a?.Name?.CaseInsensitiveContains("Commission", StringComparison.CurrentCultureIgnoreCase) ?? false)?.Name;
                var items = AppContext.Items;

                // The view model is placed in AppContext.Items under this key before OpenCommand
                // runs with "ShowReportViewer".
                Utility.Set(items, "ReportViewerViewModel", new ReportViewerViewModel
                {
                    Title = "Aperçu - Facture",
                    TypeId = -3849 * Id,
                    EmbeddedResourceName = isCustom ? null : path,
                    ReportPath = isCustom ? path : null,
                    ReportDataTableList = new List<DataTable>
                    {
                       await Reporting2Helper.GetOrderData(_customerinvoice, _customerinvoice.Items, commissionTitle),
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
        /// Places the invoice in AppContext.Items under "Sales.SelectedCustomerInvoice", then shows
        /// the advance dialog modally. When the dialog's view model returns an advance with an
        /// invoice, that invoice's AdvancePayment is copied onto the model. HideModal is outside
        /// the try block, so it also runs after a logged error.
        /// </summary>
        private void Advance(object obj)
        {
            try
            {
                ShowModal();
                Utility.Set(AppContext.Items, "Sales.SelectedCustomerInvoice", CustomerInvoice);
                var view = new AdvanceViewDialog();
                view.ShowDialog();

                if (view.DataContext is CustomerAdvanceViewModel advanceViewModel)
                {
                    if (advanceViewModel.CustomerAdvance != null && (advanceViewModel.CustomerAdvance.Invoice != null))
                    {
                        _customerinvoice.AdvancePayment = advanceViewModel.CustomerAdvance.Invoice.AdvancePayment;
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
        /// Same pattern as Advance, but it stores the model object itself and afterwards runs
        /// RefreshCommand instead of copying any value back.
        /// </summary>
        private void Payment(object obj)
        {
            try
            {
                ShowModal();
                Utility.Set(AppContext.Items, "Sales.SelectedCustomerInvoice", _customerinvoice);
                var view = new PaymentViewDialog();
                view.ShowDialog();
                RefreshCommand?.Execute(null);               
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
            }
            HideModal();
        }

        /// <summary>
        /// A name of "Validate" validates; any other value unvalidates. Validation first checks
        /// stock or delivery quantities, then the flag is saved and the returned invoice replaces
        /// the model. Each failure path resets IsValidated to the opposite of the requested state.
        /// </summary>
        protected override async void Validate(object name)
        {
            try
            {
                var validate = name as string == "Validate";
                if (Utility.AlerteQuestion($"êtes-vous sûr pour {(validate ? "valider" : "dévalider")} cette facture"))
                {
                    StartLoading();
                    if (validate)
                    {
                        // Only one of these does work: CheckStock when DeliveryId is null,
                        // Quantity_Check otherwise.
                        await CheckStock();
                        await Quantity_Check();
                    }
                    IsValidated = validate;
                    var item = await AppContext.Current.SaveCustomerInvoiceAsync(_customerinvoice);
                    _customerinvoice = item;
                    LoadAuditAsync();
                    HasChanged = false;
                    SPropertyInstanceManager<EventDispatcher<CustomerInvoice>>.Instance.Dispatch(_customerinvoice, EventAction.Updated);
                    Utility.AlerteSuccess($"La commande N° {Number} est bien validée");
                }
            }
            catch (MiteNiaStockNotEnoughException se)
            {
                Utility.AlerteError(se.Message);
            }
            catch (MiteNiaNonSaveException ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
                // The refused save leaves the flag as it was stored.
                IsValidated = name as string != "Validate";
                // "Invalid_Stock_State" is the server message that gets its own text about
                // unvalidation being blocked by the stock state.
                if (ex.Message.Equals("Invalid_Stock_State"))
                    Utility.AlerteError($"L'état du stock ne permet pas de dévalider cette pièce");
                else
                    Utility.AlerteError($"L'operation n'a pas réussi, Merci de contactez l'administrateur svp !!!");
            }
            catch (InvalidOperationException ex)
            {
                // Reached from the Quantity_Check mismatches. Besides showing the message, it
                // offers to open the linked delivery note so the two documents can be aligned.
                IsValidated = name as string != "Validate";
                HasChanged = false;
                Utility.AlerteError(ex.Message);

                if (DeliveryId != null && Utility.AlerteQuestion("Est ce que vous voulez mettre à jour le bon de livraison ?"))
                {
                    var deliveries = await AppContext.Current.GetGoodDeliverysAsync(DeliveryId);
                    var delivery = deliveries?.List?.FirstOrDefault();
                    if (delivery != null)
                    {
                        Utility.Set(AppContext.Items,"Sales.SelectedGoodDelivery", new GoodDeliveryViewModel(delivery));
                        AppContext.AppViewModel.OpenCommand.Execute("GoodDelivery");
                    }
                }
            }
            catch (Exception ex)
            {
                // EndLoading below runs after every path because each exception type is caught.
                IsValidated = name as string != "Validate";
                HasChanged = false;
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
                Utility.AlerteError($"L'operation n'a pas réussi, Merci de contactez l'administrateur svp !!!");
            }

            EndLoading();
        }

        /// <summary>
        /// Command entry point that forwards to the awaitable Save, which handles its own errors.
        /// </summary>
        public override async void Save(object obj = null)
        {
            await Save();
        }

        /// <summary>
        /// Copies the bound lines into the model, stores it and replaces the model with the
        /// server's copy so Number and the Ids are current. It then deletes the removed lines.
        /// HasChanged is cleared only on success, which New relies on to tell whether saving
        /// worked.
        /// </summary>
        public override async Task Save()
        {
            try
            {
                StartLoading();

                BeforeSave();
                // The event action is chosen before saving, while a new invoice still has Id 0;
                // for example, Id 0 publishes Added.
                var action = Id == 0 ? EventAction.Added : EventAction.Updated;
                _customerinvoice.Items = ItemsList?.Select(a => a.CustomerInvoiceItem).ToList();
                _customerinvoice.Taxes = _taxeList?.Select(a => a.CustomerInvoiceOtherTaxe).ToList();
                _customerinvoice.Expenses = _expenseList?.Select(a => a.CustomerInvoiceOtherExpense).ToList();
                
                _customerinvoice = await AppContext.Current.SaveCustomerInvoiceAsync(_customerinvoice);
                RaisePropertyChanged(nameof(Number),RefreshAll:true);

                // Copies the server-assigned ids back onto the line view models, matching them by
                // ProductId.
                foreach (var item in _customerinvoice.Items)
                {
                    var e_tem = ItemsList.FirstOrDefault(i => i.ProductId == item.ProductId);
                    e_tem.Id = item.Id;
                }

                // Deletions run only after the invoice save succeeded, so a failed save leaves the
                // removed lines queued.
                if(_removedItemsList.Any())
                    foreach (var item in _removedItemsList)
                        await AppContext.Current.DeleteCustomerInvoiceItemAsync(item.Id);
                _removedItemsList.Clear();

                if (_removedTaxesList.Any())
                    foreach (var item in _removedTaxesList)
                        await AppContext.Current.DeleteCustomerInvoiceOtherTaxeAsync(item.Id);
                _removedTaxesList.Clear();


                if(_removedExpenseList.Any())
                    foreach (var item in _removedExpenseList)
                        await AppContext.Current.DeleteCustomerInvoiceOtherExpenseAsync(item.Id);
                _removedExpenseList.Clear();

                LoadAuditAsync();
                AppContext.AppViewModel.ChangeCurrentTabTitle($"Facture client: {Number}");
                SPropertyInstanceManager<EventDispatcher<CustomerInvoice>>.Instance
                    .Dispatch(_customerinvoice, action);
                Utility.AlerteSuccess("vos informations sont bien enregistrés");
                HasChanged = false;
            }
            catch(MiteNiaNonSaveException ex)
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
                Utility.AlerteError(
                    $"Un problème technique empêche actuellement le bon fonctionnement de votre application, Merci de contactez votre administrateur.");
            }
            // EndLoading runs after every outcome, since all exceptions are caught above.
            EndLoading();
        }


        /// <summary>
        /// A manual line starts empty. Any edit reruns the order totals and then recalculates each
        /// tax and expense line, and the line's Reload is wired to ProductReloadCallback.
        /// </summary>
        protected override void AddItem(object obj)
        {
            var item = new CustomerInvoiceItemViewModel(CustomerId, true);
            item.PropertyChanged += (s, e) =>
            {
                Recalculate_Order();
                Recalculate_Taxe();
                Recalculate_Expenses();
            };
            item.Reload = ProductReloadCallback;
            ItemsList.Add(item);
        }

        /// <summary>
        /// Rights are read first so the command predicates see them. For a stored invoice the model
        /// is then reread and all bindings refreshed. After that the removed lists are reset, base
        /// loading runs, the lines and catalogues load and the handlers are hooked. Errors are
        /// logged and loading still ends.
        /// </summary>
        public override async void LoadDataAsync()
        {
            StartLoading();
            try
            {
                _right = AppContext.Current.GetFeatureRight("CustomerInvoice");
          
                _haveRight = AppContext.Current.GetFeatureRight("CustomerHave");
                _advanceRight = AppContext.Current.GetFeatureRight("CustomerAdvance");
                _paymentRight = AppContext.Current.GetFeatureRight("CustomerPayment");
                
                if (Id > 0)
                {
                    var serviceResult = await AppContext.Current.GetCustomerInvoicesAsync(Id);
                    _customerinvoice = serviceResult?.List?.FirstOrDefault();
                    RaisePropertyChanged(string.Empty, RefreshAll: true);
                }
                _removedItemsList = new List<CustomerInvoiceItemViewModel>();
                _removedTaxesList = new List<CustomerInvoiceOtherTaxeViewModel>();
                _removedExpenseList = new List<CustomerInvoiceOtherExpenseViewModel>();
                base.LoadDataAsync();

                await LoadItemsAsync();
                var otherTaxes = await AppContext.Current.GetOtherTaxesAsync();
                OtherTaxeList = new ObservableCollection<OtherTaxe>(otherTaxes ?? new List<OtherTaxe>());
                var otherExpenses = await AppContext.Current.GetOtherExpensesAsync();
                OtherExpenseList = new ObservableCollection<OtherExpense>(otherExpenses ?? new List<OtherExpense>());
                LoadWorkFlowAsync();
                // Hooked after LoadItemsAsync has replaced ItemsList, so it attaches to the new
                // collection; adding or removing an item line reruns every recalculation.
                ItemsList.CollectionChanged += (s, e) =>
                {
                    Recalculate_Order();
                    Recalculate_Taxe();
                    Recalculate_Expenses();
                };
                // Loaded lines get the same handlers and Reload callback as lines added through
                // AddItem.
                ItemsList?.ToList()?.ForEach(item =>
                {
                    item.PropertyChanged += (s, e) =>
                    {
                        Recalculate_Order();
                        Recalculate_Taxe();
                        Recalculate_Expenses();
                    };
                    item.Reload = ProductReloadCallback;
                });
                // Cleared last so the load itself leaves no pending change.
                HasChanged = false;
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
            }
            EndLoading();
        }

        /// <summary>
        /// Builds the document chain from the earliest source: quotation first, then order, then
        /// delivery, else the invoice alone. A new invoice (Id 0) gets no workflow. The step whose
        /// Order is 3 is marked current, then the steps are sorted by Order.
        /// </summary>
        protected async void LoadWorkFlowAsync()
        {
            if (_customerinvoice.Id == 0) return;
            var wlist = new List<ItemWorkflow>();
            if (_customerinvoice.QuotationId != null)
            {
               var quotation = (await AppContext.Current.GetQuotationsAsync(_customerinvoice.QuotationId))?.List?.FirstOrDefault();
                if (quotation != null)
                {
                    wlist.AddRange(await LoadQuotationWorkFlowAsync(quotation));
                }
            }
            else if (_customerinvoice.OrderId != null)
            {
                var order = (await AppContext.Current.GetCustomerOrdersAsync(_customerinvoice.OrderId))?.List?.FirstOrDefault();
                if (order != null)
                {
                    wlist.AddRange(await LoadOrderWorkFlowAsync(order));
                }
            }
            else if (_customerinvoice.DeliveryId != null)
            {
                var delivery = (await AppContext.Current.GetGoodDeliverysAsync(_customerinvoice.DeliveryId))?.List?.FirstOrDefault();
                if (delivery != null)
                {
                    wlist.AddRange(await LoadDeliveryWorkFlowAsync(delivery));
                }
            }
            else
            {
                wlist.AddRange(await LoadInvoiceWorkFlowAsync(_customerinvoice));
            }

            wlist.FirstOrDefault(a => a.Order == 3)?.SetCurrent();
            WorkflowItems = new ObservableCollection<ItemWorkflow>(wlist.OrderBy(a => a.Order));

        }

        /// <summary>
        /// For a stored invoice, loads and wraps the item, tax and expense lines and starts the
        /// audit and payment loads without awaiting them. A new invoice gets empty collections.
        /// CollectionChanged is hooked at the end because the setters have just replaced the
        /// collections.
        /// </summary>
        internal async Task LoadItemsAsync()
        {
            var taxes = new List<CustomerInvoiceOtherTaxeViewModel>();
            var items = new List<CustomerInvoiceItemViewModel>();
            var expenses = new List<CustomerInvoiceOtherExpenseViewModel>();
            if (Id > 0)
            {
                _customerinvoice.Items = await AppContext.Current.GetCustomerInvoiceItemsAsync(Id);
                items = _customerinvoice.Items?.ConvertAll(a => new CustomerInvoiceItemViewModel(a, CustomerId));

                _customerinvoice.Taxes = await AppContext.Current.GetCustomerInvoiceOtherTaxesAsync(Id);
                taxes = _customerinvoice.Taxes?.ConvertAll(a => new CustomerInvoiceOtherTaxeViewModel(a));
                taxes.ForEach(a =>
                {
                    a.Invoice = this;
                    a.PropertyChanged += (s, e) => Recalculate_Order();
                });

                _customerinvoice.Expenses = await AppContext.Current.GetCustomerInvoiceOtherExpensesAsync(Id);
                expenses = _customerinvoice.Expenses?.ConvertAll(a => new CustomerInvoiceOtherExpenseViewModel(a));
                expenses.ForEach(a =>
                {
                    a.Invoice = this;
                    a.PropertyChanged += Item_PropertyChanged;
                });
                LoadAuditAsync();
                LoadPaymentLinesAsync();
            }
            ItemsList = new ObservableCollection<CustomerInvoiceItemViewModel>(items);
            TaxeList = new ObservableCollection<CustomerInvoiceOtherTaxeViewModel>(taxes);
            ExpenseList = new ObservableCollection<CustomerInvoiceOtherExpenseViewModel>(expenses);

            TaxeList.CollectionChanged += (e, s) => Recalculate_Order();
            ExpenseList.CollectionChanged += (e, s) => Recalculate_Order();
        }

        /// <summary>
        /// Collects the advances linked to the order, the delivery and the invoice itself, each
        /// shown as an "Acompte" line. When the invoice is paid (Status), the first payment is
        /// added as "Règlement" with the remaining amount TTC - AdvancePayment. For example, TTC
        /// 1200 with 200 in advances gives 1000.
        /// </summary>
        private async void LoadPaymentLinesAsync()
        {
            // A null OrderId or DeliveryId compares false with > 0, so those queries are skipped.
            var listadvances = OrderId > 0 ? (await AppContext.Current.GetCustomerAdvancesAsync(orderId: OrderId))?.List ?? new List<CustomerAdvance>() : new List<CustomerAdvance>();
            if (DeliveryId > 0) listadvances.AddRange((await AppContext.Current.GetCustomerAdvancesAsync(deliveryId: DeliveryId))?.List ?? new List<CustomerAdvance>());
            listadvances.AddRange((await AppContext.Current.GetCustomerAdvancesAsync(invoiceId: Id))?.List ?? new List<CustomerAdvance>());

            PaymentLines = new ObservableCollection<PaymentLineModel>();
            if (listadvances.Any())
            {
                foreach (var advance in listadvances)
                {
                    PaymentLines.Add(new PaymentLineModel
                    {
                        Type = "Acompte",
                        Id = advance.Id,
                        Number = advance.Number,
                        Date = advance.Date,
                        Amount = advance.Value,
                        WithoutTaxAmount = advance.WithoutTaxValue,
                        PaymentMode = advance.PaymentMode,
                        PaymentModeId = advance.PaymentModeId
                    });
                }
            }

            if (Status)
            {
                var payment = (await AppContext.Current.GetCustomerPaymentsAsync(invoiceId: Id))?.List?.FirstOrDefault();
                if (payment != null)
                {
                    PaymentLines.Add(new PaymentLineModel
                    {
                        Type = "Règlement",
                        Id = payment.Id,
                        Number = payment.Number,
                        Date = payment.Date,
                        Amount = TTC - AdvancePayment,
                        PaymentMode = payment.PaymentMode,
                        PaymentModeId = payment.PaymentModeId,
                        DeadLineDate = payment.DeadLineDate
                    });
                }
            }
        }

        /// <summary>
        /// Replaces the audit panel with the entries stored for the "CustomerInvoice" kind and this
        /// Id.
        /// </summary>
        protected override async void LoadAuditAsync()
        {
            var auditList = await AppContext.Current.GetAuditsAsync(ItemsEnum.CustomerInvoice.ToString(), Id);
            Audit = new AuditControlViewModel
            {
                List = auditList?.ConvertAll(a => new AuditViewModel(a))
            };
        }
        /// <summary>
        /// Iterates over a copy so a change to the collection during a line's Recalculate cannot
        /// break the loop.
        /// </summary>
        private void Recalculate_Taxe()
        {
            TaxeList?.ToList()?.ForEach(a => a.Recalculate());
        }

        private void Recalculate_Expenses()
        {
            ExpenseList?.ToList()?.ForEach(a => a.Recalculate());
        }

        /// <summary>
        /// Base totals come first. OtherTaxes becomes the sum of the tax line values and
        /// OtherExpense the sum of the expense amounts without tax; expense VAT is added to
        /// TavAmount, and TTC gains the taxes plus the expense amounts. For example, with base TTC
        /// 1000, taxes 10 and one expense of Amount 120, WithoutTaxAmount 100 and TvaAmount 20:
        /// OtherExpense is 100, TavAmount rises by 20 and TTC becomes 1130. The += steps assume
        /// base.Recalculate_Order recomputes TavAmount and TTC from scratch.
        /// </summary>
        protected override void Recalculate_Order()
        {
            base.Recalculate_Order();
            OtherTaxes = TaxeList.Sum(a => a.Value);
            OtherExpense = ExpenseList.Sum(a => a.WithoutTaxAmount);
            TavAmount += ExpenseList.Sum(a => a.TvaAmount);
            TTC += (OtherTaxes + ExpenseList.Sum(a => a.Amount));
        }

        /// <summary>
        /// A scanned product becomes a line with quantity 1. It recalculates the order, taxes and
        /// expenses on change, as a manual line does.
        /// </summary>
        protected override void AddItemFromBareCode(Product product)
        {
            // Each scan adds a new line, even when the product is already listed.
            var item = new CustomerInvoiceItemViewModel(CustomerId, true)
            {
                Product = product,
                ProductId = product.Id,
                Quantity = 1
            };

            item.PropertyChanged += (s, e) =>
            {
                Recalculate_Order();
                Recalculate_Taxe();
                Recalculate_Expenses();
            };
            item.Reload = ProductReloadCallback;
            ItemsList.Add(item);
        }
    }
}
