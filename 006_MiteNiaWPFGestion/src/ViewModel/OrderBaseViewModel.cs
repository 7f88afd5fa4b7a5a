/*
 * Base view model for order-type documents. It wraps one OrderBase entity and exposes its header,
 * footer and foreign-key fields as bindable properties, and it keeps the line items of type
 * ChildT, the lookup lists for combos and the workflow entries. Initialize wires the commands this
 * class implements itself, and derived classes supply State, EnableEdit and the abstract add,
 * validate, print, search and audit operations. LoadDataAsync fills the lookup lists,
 * Recalculate_Order rolls line totals up into the footer, and BeforeSave and CheckItemsStock throw
 * on the first rule a document breaks before it is saved.
 */
using Microsoft.Win32;
using MiteNia.Common.Communication;
using MiteNia.Common.Exception;
using MiteNia.Common.Util;
using MiteNia.Common.WPF;
using MiteNia.Gestion.Service.Data;
using MiteNia.WPF.Gestion.Helper;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using System.Windows;

namespace MiteNia.WPF.Gestion.ViewModel
{
    /// <summary>
    /// ChildT is the line view model of the concrete document; every line-level total, margin and
    /// discount used here is read from or written to these ChildT instances.
    /// </summary>
    public abstract class OrderBaseViewModel<ChildT> : ViewModelBase, IWorkflow where ChildT : OrderItemBaseViewModel
    {
        #region command implementation        

        /// <summary>
        /// The constructor stores this entity, and every header, footer and foreign-key property
        /// reads and writes it with no null check, so it must be set before any binding reads them.
        /// </summary>
        protected OrderBase _orderbase;
        private AuditControlViewModel _audit;
        private ObservableCollection<ChildT> _itemsList;
        public List<ChildT> _removedItemsList;
        private ChildT _selectedItem;
        private ChildT _selectedDetailsItem;
        private ObservableCollection<Product> _productList;
        private ObservableCollection<TavTaxViewModel> _tavTaxList;
        private ObservableCollection<ShippingMode> _shippingModeList;
        private ObservableCollection<PaymentCondition> _paymentConditionList;
        private ObservableCollection<Commercial> _commercialList;
        private ObservableCollection<ItemWorkflow> _workflowItems;
        private bool _isProductPopUpOpen;
        private string _barcode;
        private Product _selectedProduct;
        protected string _searchProduct;
        /// <summary>
        /// Kept outside the entity: the global discount is only a value to push onto the lines
        /// through ApplyDiscount, not a field of the document itself.
        /// </summary>
        private double? _globalDiscount;

        /// <summary>
        /// Initialize creates only the open-product, close-popup, open, open-workflow, refresh and
        /// apply-discount commands; the others are left for derived classes to assign.
        /// </summary>
        public RelayCommand NewCommand { get; set; }
        public RelayCommand EditCommand { get; set; }
        public RelayCommand AddItemCommand { get; set; }
        public RelayCommand OrderHistoricCommand { get; set; }
        public RelayCommand OpenProductCommand { get; set; }
        public RelayCommand PrintCommand { get; set; }
        public RelayCommand RemoveCommand { get; set; }
        public RelayCommand RemoveItemCommand { get; set; }
        public RelayCommand SaveCommand { get; set; }
        public RelayCommand AdvanceCommand { get; set; }
        public RelayCommand TransferCommand { get; set; }
        public RelayCommand ValidateCommand { get; set; }
        public RelayCommand ClosePopUpCommand { get; set; }


        #region Controls Action
        public RelayCommand OpenCommand { get; set; }
        public RelayCommand AddAttachCommand { get; set; }
        public RelayCommand OpenAttachCommand { get; set; }
        public RelayCommand RemoveAttachCommand { get; set; }
        public RelayCommand OpenWorkflowCommand { get; set; }
        public RelayCommand RefreshCommand { get; set; }
        public RelayCommand ApplyDiscountCommand { get; set; }
        #endregion

        #region Property implementation

        #region Headers
        public int Id { get { return _orderbase.Id; } set { _orderbase.Id = value; RaisePropertyChanged(); } }
        public string Number { get { return _orderbase.Number; } set { _orderbase.Number = value; RaisePropertyChanged(); } }
        public string Reference { get { return _orderbase.Reference; } set { _orderbase.Reference = value; RaisePropertyChanged(); } }
        public DateTime Date { get => _orderbase.Date; set { _orderbase.Date = value; RaisePropertyChanged(); } }
        /// <summary>
        /// Besides its own change, this raises EnableEdit, State and StateColor so bindings re-read
        /// the values that are computed from the document's state.
        /// </summary>
        public bool IsValidated
        {
            get => _orderbase.IsValidated; set
            {
                _orderbase.IsValidated = value; RaisePropertyChanged();
                RaisePropertyChanged("EnableEdit");
                RaisePropertyChanged("State");
                RaisePropertyChanged("StateColor");
            }
        }
        /// <summary>
        /// Raises State and StateColor so the state label and its colour follow the transfer flag.
        /// </summary>
        public bool IsTransferred
        {
            get => _orderbase.IsTransferred; set
            {
                _orderbase.IsTransferred = value; RaisePropertyChanged();
                RaisePropertyChanged("State");
                RaisePropertyChanged("StateColor");
            }
        }
        public abstract string State { get; }
        public abstract bool EnableEdit { get; }
        public bool Status
        {
            get => _orderbase.Status; set
            {
                _orderbase.Status = value; RaisePropertyChanged();
                RaisePropertyChanged("State");
                RaisePropertyChanged("StateColor");
            }
        }

        public double AdvancePayment { get => _orderbase.AdvancePayment; set { _orderbase.AdvancePayment = value; RaisePropertyChanged(); } }
        public int? ConditionId { get => _orderbase.ConditionId; set { _orderbase.ConditionId = value; RaisePropertyChanged(); } }
        public double? GlobalDiscount
        {
            get => _globalDiscount;
            set { _globalDiscount = value; RaisePropertyChanged(); }
        }

        #endregion Headers

        #region Footers

        public double Discount { get => _orderbase.Discount; set { _orderbase.Discount = value; RaisePropertyChanged(); } }

        public double WithoutTaxAmount { get => _orderbase.WithoutTaxAmount; set { _orderbase.WithoutTaxAmount = value; RaisePropertyChanged(); } }

        public double TavAmount { get => _orderbase.TavAmount; set { _orderbase.TavAmount = value; RaisePropertyChanged(); } }

        public double TTC { get => _orderbase.TTC; set { _orderbase.TTC = value; RaisePropertyChanged(); } }

        public string Observation { get => _orderbase.Observation; set { _orderbase.Observation = value; RaisePropertyChanged(); } }

        #endregion Footers

        #region FKS
        public int ExerciceId { get => _orderbase.ExerciceId; set { _orderbase.ExerciceId = value; RaisePropertyChanged(); } }

        public int? CommercialId { get => _orderbase.CommercialId; set { _orderbase.CommercialId = value; RaisePropertyChanged(); } }

        public int? ShippingModeId { get => _orderbase.ShippingModeId; set { _orderbase.ShippingModeId = value; RaisePropertyChanged(); } }

        public int? UserId { get => _orderbase.UserId; set { _orderbase.UserId = value; RaisePropertyChanged(); } }

        #endregion FKS


        /// <summary>
        /// Computed from State on every read; it only refreshes in the UI when a setter raises
        /// "StateColor", as the state flags above do.
        /// </summary>
        public string StateColor { get => AppHelper.GetStateColor(State); }

        public AuditControlViewModel Audit { get => _audit; set { _audit = value; RaisePropertyChanged("Audit", !HasChanged); } }
        #endregion Property implementation

        #region Items

        public ChildT SelectedItem { get => _selectedItem; set { _selectedItem = value; RaisePropertyChanged("SelectedItem", !HasChanged); } }
        /// <summary>
        /// Also raises ItemDetailsVisibility, which is computed from this same field, so the
        /// details panel shows or hides with the selection.
        /// </summary>
        public ChildT SelectedDetailsItem { get => _selectedDetailsItem; set { _selectedDetailsItem = value; RaisePropertyChanged("ItemDetailsVisibility", !HasChanged); RaisePropertyChanged("SelectedDetailsItem", !HasChanged); } }

        #region Workflow

        public ItemWorkflow SelectedItemWorkflow { get; set; }
        public ObservableCollection<ItemWorkflow> WorkflowItems { get { return _workflowItems; } set { _workflowItems = value; RaisePropertyChanged("WorkflowItems", !HasChanged); } }

        #endregion Workflow
        #region Commobo Item

        public ObservableCollection<Product> ProductList { get => _productList; set { _productList = value; RaisePropertyChanged("ProductList", !HasChanged); } }
        public ObservableCollection<TavTaxViewModel> TavTaxList { get => _tavTaxList; set { _tavTaxList = value; RaisePropertyChanged("TavTaxList", !HasChanged); } }
        public ObservableCollection<ShippingMode> ShippingModeList { get => _shippingModeList; set { _shippingModeList = value; RaisePropertyChanged("ShippingModeList", !HasChanged); } }
        public ObservableCollection<PaymentCondition> PaymentConditionList { get => _paymentConditionList; set { _paymentConditionList = value; RaisePropertyChanged("PaymentConditionList", !HasChanged); } }
        public ObservableCollection<Commercial> CommercialList { get => _commercialList; set { _commercialList = value; RaisePropertyChanged("CommercialList", !HasChanged); } }

        #endregion Commobo Item
        /// <summary>
        /// Also raises Margin because Margin sums over this collection; this fires only when the
        /// collection itself is replaced, not when lines are added or edited.
        /// </summary>
        public ObservableCollection<ChildT> ItemsList { get => _itemsList; set { _itemsList = value; RaisePropertyChanged("ItemsList", true); RaisePropertyChanged("Margin", true); } }

        #endregion Items

        #region Product

        public bool IsProductPopUpOpen { get => _isProductPopUpOpen; set { _isProductPopUpOpen = value; RaisePropertyChanged("IsProductPopUpOpen", !HasChanged); } }

        /// <summary>
        /// Every assignment, including each keystroke from a bound text box, starts a lookup;
        /// LoadBarCodeProdcut ignores codes shorter than 4 characters.
        /// </summary>
        public string BarCode
        {
            get => _barcode;
            set { _barcode = value; LoadBarCodeProdcut(_barcode); RaisePropertyChanged(); }
        }
        /// <summary>
        /// If a line already holds a product with this barcode, its quantity goes up by one and no
        /// service call is made; otherwise the service is asked for the first page of up to 10
        /// products with that barcode and the first match goes to AddItemFromBareCode. Example:
        /// scanning the same code twice adds one line and then raises its quantity from 1 to 2.
        /// </summary>
        private async void LoadBarCodeProdcut(string barcode)
        {
            if (String.IsNullOrEmpty(barcode) || barcode.Length < 4) return;
            StartLoading();
            if (ItemsList.Any(a => a.Product?.BarCode == barcode))
            {
                var itemexist = ItemsList.FirstOrDefault(a => a.Product?.BarCode == barcode);
                itemexist.Quantity = itemexist.Quantity + 1;
                EndLoading();
                // Clears the backing field and raises the change directly, so the setter's lookup
                // is not run again for the emptied value.
                _barcode = String.Empty;
                RaisePropertyChanged("BarCode", !HasChanged);
                return;
            }
            var productListResult = await AppContext.Current.GetProductsAsync(new MiteNia.Gestion.Service.Inputs.ProductSearchCriteria { Barcode = barcode, Page = 1, Size = 10 });
            var product = productListResult.List.FirstOrDefault();
            // With no match the typed code stays in the box and no line is added.
            if (product == null)
            {
                EndLoading();
                return;
            }
            _barcode = String.Empty;
            RaisePropertyChanged("BarCode", !HasChanged);
            AddItemFromBareCode(product);
            EndLoading();
        }

        public Product SelectedProduct
        {
            get => _selectedProduct;
            // SelectedItem and the assigned product must both be non-null, since their members are
            // read here without checks; the product is copied onto the current line and the picker
            // popup closes.
            set { _selectedProduct = value; SelectedItem.ProductId = value.Id; SelectedItem.Product = value; IsProductPopUpOpen = false; }
        }
        #endregion Product

        #region Visibility
        public Visibility ItemDetailsVisibility => _selectedDetailsItem != null ? Visibility.Visible : Visibility.Collapsed;
        public Visibility OtherVisibility
        {
            get
            {
                // Each of these visibilities depends only on the runtime type of the wrapped
                // entity.
                return _orderbase is CustomerInvoice || _orderbase is SupplierInvoice ?
                    Visibility.Visible : Visibility.Collapsed;
            }
        }
        public Visibility AdvanceVisibility
        {
            get
            {
                return _orderbase is Quotation ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        public Visibility MarginVisibility
        {
            get
            {
                return _orderbase is CustomerOrderBase ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        public Visibility CustomerCustomsVisibility
        {
            get
            {
                // Shown for the customer-side document types listed here and hidden for all
                // others.
                return _orderbase is Quotation || _orderbase is CustomerInvoice || _orderbase is CustomerOrder || _orderbase is GoodDelivery || _orderbase is CustomerHave ? Visibility.Visible : Visibility.Collapsed;

            }
        }
        #endregion

        #region Margin
        /// <summary>
        /// Null while no item list is set; otherwise the sum of the line margins.
        /// </summary>
        public double? Margin => _itemsList?.Sum(a => a.Margin);
        #endregion Margin
        #endregion command implementation

        #region Commands implementation

        /// <summary>
        /// Refresh can run only for a document whose Id is positive. The method returns this view
        /// model.
        /// </summary>
        public override object Initialize(Dictionary<string, object> items)
        {
            OpenProductCommand = new RelayCommand(OpenProduct);
            ClosePopUpCommand = new RelayCommand(ClosePopUp);
            OpenCommand = new RelayCommand(OpenWindow);
            OpenWorkflowCommand = new RelayCommand(OpenWorkflow);
            RefreshCommand = new RelayCommand(Refresh, op => Id > 0);
            ApplyDiscountCommand = new RelayCommand(ApplyDiscount);
            return this;
        }

        /// <summary>
        /// Overwrites every line's Discount with the global value. Example: GlobalDiscount 5 on
        /// three lines sets each line's Discount to 5. Nothing happens when there are no lines or
        /// no global value.
        /// </summary>
        private void ApplyDiscount(object obj)
        {
            if (ItemsList != null && ItemsList.Any() && GlobalDiscount.HasValue)
            {
                foreach (var item in ItemsList)
                {
                    item.Discount = GlobalDiscount.Value;
                }
            }
        }

        /// <summary>
        /// Asks for confirmation only when there are unsaved changes, because reloading discards
        /// them; LoadDataAsync is async void, so this returns before the reload finishes.
        /// </summary>
        private void Refresh(object obj)
        {
            if (HasChanged)
            {
                if (Utility.AlerteQuestion("Les modifications que vous avez apportées seront annulées après l'actualisation, êtes vous sûr de cette décision.") == false) return;
            }
            LoadDataAsync();
        }

        /// <summary>
        /// Does nothing for the entry marked Current, so the document cannot be opened again from
        /// its own workflow list.
        /// </summary>
        private void OpenWorkflow(object name)
        {
            if (SelectedItemWorkflow != null && !SelectedItemWorkflow.Current)
            {
                AppHelper.OpenItem($"{SelectedItemWorkflow.Id}", SelectedItemWorkflow.ItemId);
            }
        }

        /// <summary>
        /// Hooks each concrete document implements; ProductReloadCallback, the barcode lookup and
        /// the commands above call into them.
        /// </summary>
        protected abstract void SearchProductsAsync();
        protected abstract void AddItemFromBareCode(Product product);
        protected abstract void ClosePopUp(Object param);
        protected abstract void AddItem(Object obj);
        protected abstract void Validate(Object obj);
        protected abstract void New(Object obj);
        protected abstract void Remove(Object obj);
        internal abstract void Print(Object obj);
        protected abstract void LoadAuditAsync();
        #endregion Commands implementation

        protected FeatureRight _right = new FeatureRight();

        public OrderBaseViewModel(OrderBase orderbase)
        {
            _orderbase = orderbase;
        }
        /// <summary>
        /// Sums the line totals into the footer, so ItemsList must be non-null. Discount receives
        /// the summed discount amounts, not a rate. Example: lines with Amount 120 and 60 give TTC
        /// 180.
        /// </summary>
        protected virtual void Recalculate_Order()
        {
            WithoutTaxAmount = ItemsList.Sum(a => a.WithoutTaxAmount);
            Discount = ItemsList.Sum(a => a.DiscountAmount);
            TavAmount = ItemsList.Sum(a => a.TavAmount);
            TTC = ItemsList.Sum(a => a.Amount);
        }
        /// <summary>
        /// Recupére la liste des tav
        /// </summary>
        public async virtual void LoadDataAsync()
        {
            // Each lookup list is fetched only while it is null or empty, so later calls such as
            // Refresh reuse the lists already loaded.
            if (TavTaxList == null || !TavTaxList.Any())
            {
                var tavlist = await AppContext.Current.GetTavsTaxesAsync();
                TavTaxList = new ObservableCollection<TavTaxViewModel>(
                    tavlist.ConvertAll(t => new TavTaxViewModel(t))) ?? new ObservableCollection<TavTaxViewModel>();

                // Shares the raw tav list through CustomerInvoiceOtherExpenseViewModel.TavTaxes,
                // so expense rows use the same taxes as the order lines.
                CustomerInvoiceOtherExpenseViewModel.TavTaxes = tavlist;
            }
            if (PaymentConditionList == null || !PaymentConditionList.Any())
            {
                var conds = await AppContext.Current.GetPaymentConditionsAsync();
                PaymentConditionList = new ObservableCollection<PaymentCondition>(conds) ?? new ObservableCollection<PaymentCondition>();
            }
            if (ShippingModeList == null || !ShippingModeList.Any())
            {
                var modes = await AppContext.Current.GetShippingModesAsync();
                ShippingModeList = new ObservableCollection<ShippingMode>(modes) ?? new ObservableCollection<ShippingMode>();
            }
            if (CommercialList == null || !CommercialList.Any())
            {
                var cmms = await AppContext.Current.GetCommercialsAsync();
                CommercialList = new ObservableCollection<Commercial>(cmms) ?? new ObservableCollection<Commercial>();
            }
        }

        /// <summary>
        /// Ouvrir la fiche produit
        /// </summary>
        public void OpenProduct(Object param)
        {
            // param must be non-null because ToString is called on it; if it does not parse,
            // productId stays 0 and the lookup usually finds no line.
            int productId;
            int.TryParse(param.ToString(), out productId);
            var seletItem = ItemsList.FirstOrDefault(a => a.ProductId == productId);
            var product = seletItem?.Product;
            // Nothing opens when a "SelectedProduct" entry is already present or when the line has
            // no loaded product.
            if (!AppContext.Items.Existe("SelectedProduct") && product != null)
            {
                AppContext.Items.Add("SelectedProduct", new ProductViewModel(product));
                AppContext.AppViewModel.OpenCommand.Execute("Product");
            }
        }

        /// <summary>
        /// Stores the search text first, because SearchProductsAsync takes no argument and reads
        /// _searchProduct.
        /// </summary>
        protected void ProductReloadCallback(string op)
        {
            _searchProduct = op;
            SearchProductsAsync();
        }

        /// <summary>
        /// Checks run in this order and the first failure throws InvalidOperationException: date
        /// within the exercise bounds (inclusive), at least one line, each line with a product and
        /// a nonzero quantity, then no repeated product. Only zero quantities are rejected here;
        /// negative ones pass.
        /// </summary>
        protected void BeforeSave()
        {
            if (Date < AppContext.Current.Exercice.StartDate || Date > AppContext.Current.Exercice.EndDate)
                throw new InvalidOperationException("La date de la pièce ne doit pas être hors de la période de l'exercice");

            if (ItemsList == null || !ItemsList.Any())
                throw new InvalidOperationException("Il faut au moins une ligne de commande pour enregister cette piece");

            foreach (var item in ItemsList)
            {
                if (item.Product == null)
                    throw new InvalidOperationException("Impossible d'enregistrer une ligne commande sans choisir un produit");

                if (item.Quantity == 0)
                    throw new InvalidOperationException("Impossible d'enregistrer une ligne commande avec une quantité à zéro");
            }

            // Lines are grouped by ProductId. Example: two lines with ProductId 7 form a group of
            // 2, which throws.
            if (ItemsList.GroupBy(a => a.ProductId).Any(g => g.Count() > 1))
                throw new InvalidOperationException("Attention, vous avez saisi deux lignes du même produit");
        }

        protected void OpenWindow(Object param)
        {
            // A parameter that is not a string becomes null, and the open command receives null.
            AppContext.AppViewModel.OpenCommand?.Execute(param as string);
        }
        protected void ShowNonSaveErrorMessage(string message)
        {
            switch (message)
            {
                // This service message is shown as a concurrent-edit explanation; any other
                // message is shown unchanged.
                case "Invalid_Etag_Value":
                    Utility.AlerteError("Cette pièce a été modifiée par quelqu'un d'autre depuis que vous l'avez ouverte. Vous devrez l'actualiser et annuler vos modifications.");
                    break;

                default:
                    Utility.AlerteError(message);
                    break;
            }
        }
        /// <summary>
        /// Lines without a loaded product get it from the service by Id, taking the first match;
        /// the product must be found, since the stock check below reads it. The first line found
        /// short throws MiteNiaStockNotEnoughException, and the remaining lines are not checked.
        /// </summary>
        protected async Task CheckItemsStock(IEnumerable<OrderItemBase> items)
        {
            foreach (var item in items)
            {
                if (item.Product == null)
                {
                    var pageProduct = await AppContext.Current.GetProductsAsync(new MiteNia.Gestion.Service.Inputs.ProductSearchCriteria { Id = item.ProductId, Page = 1, Size = 150 });
                    item.Product = pageProduct.List.FirstOrDefault();
                }

                // Only products with stock management are limited. Example: Quantity 5 against
                // Stock 3 throws when HasStockManagement is true and passes when it is false.
                if (item.Quantity > item.Product.Stock && item.Product.HasStockManagement)
                {
                    throw new MiteNiaStockNotEnoughException($"La quantité dans la pièce de produit {item.Product.Designation} n'est pas disponible en stock");
                }
            }
        }
    }
}
