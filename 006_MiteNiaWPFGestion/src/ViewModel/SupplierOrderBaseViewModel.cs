/*
 * Abstract base for supplier-side order screens that adds a supplier picker, purchase permissions
 * and a chain of related documents to OrderBaseViewModel. Typing in SearchSupplier opens a popup
 * and starts an async supplier lookup, and choosing a Supplier writes the name back and closes the
 * popup. Initialize installs commands gated on both the screen's _right and the "Purchases"
 * FeatureRight, which LoadDataAsync refreshes. The workflow loaders walk order, receipt, invoice
 * and credit note in that order, following each link only from a validated document.
 */
using MiteNia.Common.Log;
using MiteNia.Common.WPF;
using MiteNia.Gestion.Service.Data;
using MiteNia.Gestion.Service.Data.Enum;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace MiteNia.WPF.Gestion.ViewModel
{
    /// <summary>
    /// View Model de SupplierOrderBaseViewModel
    /// </summary>
    public abstract class SupplierOrderBaseViewModel<ChildT> : OrderBaseViewModel<ChildT> where ChildT : OrderItemBaseViewModel
    {
        #region Variables

        private ObservableCollection<Supplier> _suppliersList;
        private string _searchSupplier;
        private bool _isSupplierPopUpOpen;
        /// <summary>
        /// Starts as a default FeatureRight until LoadDataAsync fetches the real purchase rights;
        /// every command gate and EnableEdit reads its flags.
        /// </summary>
        protected FeatureRight _purchasesRight = new FeatureRight();

        #endregion Variables

        #region properties

        /// <summary>
        /// Property SupplierOrderBase
        /// </summary>
        protected SupplierOrderBase SupplierOrderBase => _orderbase as SupplierOrderBase;

        /// <summary>
        /// IsSupplierPopUpOpen
        /// </summary>
        public bool IsSupplierPopUpOpen
        {
            get { return _isSupplierPopUpOpen; }
            set
            {
                _isSupplierPopUpOpen = value;
                RaisePropertyChanged(nameof(IsSupplierPopUpOpen), !HasChanged);
            }
        }

        /// <summary>
        /// Property SuppliersList
        /// </summary>
        public ObservableCollection<Supplier> SuppliersList
        {
            get { return _suppliersList; }
            set
            {
                _suppliersList = value;
                RaisePropertyChanged(nameof(SuppliersList), true);
            }
        }

        /// <summary>
        /// Property SupplierId
        /// </summary>
        public int SupplierId
        {
            get { return SupplierOrderBase.SupplierId; }
            set
            {
                SupplierOrderBase.SupplierId = value;
                RaisePropertyChanged(nameof(SupplierId), false);
                // BarCodeEnabled depends on SupplierId being non-zero, so it is re-notified
                // whenever the id changes.
                RaisePropertyChanged(nameof(BarCodeEnabled), false);
            }
        }

        /// <summary>
        /// Property Supplier
        /// </summary>
        public Supplier Supplier
        {
            get { return SupplierOrderBase.Supplier; }
            set
            {
                SupplierOrderBase.Supplier = value;
                // Writes the field rather than the property because the SearchSupplier setter
                // would reopen the popup and start a new search; a null supplier leaves the search
                // text as typed.
                if(value != null)
                    _searchSupplier = value?.Name ?? string.Empty;
                RaisePropertyChanged(nameof(Supplier), false);
                RaisePropertyChanged(nameof(SearchSupplier), !HasChanged);
                // Closes the popup after a pick; since the text was set through the field, nothing
                // reopens it.
                IsSupplierPopUpOpen = false;
            }
        }

        /// <summary>
        /// Property BarCodeEnabled
        /// </summary>
        public bool BarCodeEnabled => !IsValidated && SupplierId != 0 && _right.Edit && _purchasesRight.Edit;

        /// <summary>
        /// Property SearchSupplier
        /// </summary>
        public string SearchSupplier
        {
            get { return _searchSupplier; }
            set
            {
                _searchSupplier = value;
                // Every text change opens the popup; empty or whitespace text then clears the
                // supplier, whose setter closes the popup again.
                IsSupplierPopUpOpen = true;
                RaisePropertyChanged(nameof(SearchSupplier), !HasChanged);
                if (string.IsNullOrWhiteSpace(_searchSupplier))
                {
                    Supplier = null;
                    SupplierId = 0;
                }
                else
                    SearchSupplierAsync();
            }
        }

        /// <summary>
        /// Editing needs both the screen's own Edit right and the purchases Edit right, and a
        /// non-validated order.
        /// </summary>
        public override bool EnableEdit => !IsValidated && _right.Edit && _purchasesRight.Edit;
        #endregion

        public SupplierOrderBaseViewModel(SupplierOrderBase orderbase) : base(orderbase)
        {
            // Seeds the text from the field directly so construction neither opens the popup nor
            // starts a search.
            _searchSupplier = orderbase.Supplier?.Name;
        }

        #region Methodes

        /// <summary>
        /// Charge les données et les droits d'achat
        /// </summary>
        public override void LoadDataAsync()
        {
            base.LoadDataAsync();
            // Rights are fetched after the base load; raising the empty property name tells WPF
            // that every property changed, so gates such as BarCodeEnabled and EnableEdit are
            // re-read.
            _purchasesRight = AppContext.Current.GetFeatureRight("Purchases");
            RaisePropertyChanged(string.Empty, true);
        }

        /// <summary>
        /// Initialise l'objet
        /// </summary>
        public override object Initialize(Dictionary<string, object> items)
        {
            AddItemCommand = new RelayCommand(AddItem, op => !IsValidated && SupplierId != 0 && _purchasesRight.Edit && _right.Edit);

            SaveCommand = new RelayCommand(Save, op => HasChanged && _purchasesRight.Edit && _right.Edit);

            // The command parameter picks the direction: "Validate" is allowed only on a
            // non-validated order and "UnValidate" only on a validated one. Both also need Status
            // false, a stored order (Id not 0), no pending changes, both Validate rights and no
            // transfer. For example, a validated order with parameter "Validate" is refused.
            ValidateCommand = new RelayCommand(Validate, name => ((!IsValidated && name as string == "Validate") || (IsValidated && name as string == "UnValidate")) && (!Status && Id != 0 && !HasChanged && _purchasesRight.Validate && _right.Validate) && !IsTransferred);

            // A null Exercice falls back to true through ??, which disables New, as does a fenced
            // one.
            NewCommand = new RelayCommand(New, op => _purchasesRight.Edit && _right.Edit && !(AppContext.Current.Exercice?.Fenced ?? true));

            RemoveCommand = new RelayCommand(Remove, op => Id != 0 && !IsValidated && _purchasesRight.Delete && _right.Delete);

            PrintCommand = new RelayCommand(Print, op => Id != 0 && _purchasesRight.Print && _right.Print);

            // Lines already stored (Id not 0) are recorded in _removedItemsList before removal;
            // unsaved lines just leave ItemsList.
            RemoveItemCommand = new RelayCommand(op => { if (SelectedItem.Id != 0) _removedItemsList.Add(SelectedItem); ItemsList.Remove(SelectedItem); }
            , op => SelectedItem != null && _purchasesRight.Edit && _right.Edit);

            return base.Initialize(items);
        }

        /// <summary>
        /// Builds the document chain starting from an order at step 1. For example, a validated
        /// order whose validated receipt has an invoice yields entries with Order 1, 2 and 3. A
        /// receipt takes priority; only when none exists is an invoice looked up directly by the
        /// order id.
        /// </summary>
        protected async Task<List<ItemWorkflow>> LoadOrderWorkFlowAsync(SupplierOrder order)
        {
            if (order == null)
            {
                return null;
            }

            List<ItemWorkflow> items = new List<ItemWorkflow>
            {
                new ItemWorkflow()
                {
                    Id = order.Id,
                    Number = order.Number,
                    Date = order.Date,
                    IsTransfered = order.IsTransferred,
                    Order = 1,
                    ItemId = ItemsEnum.SupplierOrder,
                    Type = "Commande"
                }
            };
            if (!order.IsValidated)
            {
                return items;
            }
            // Only the first receipt returned for the order is followed.
            GoodReceipt receipt = (await AppContext.Current.GetGoodReceiptsAsync(orderId: order.Id))?.List?.FirstOrDefault();
            if (receipt != null)
            {
                items.AddRange(await LoadReceiptWorkFlowAsync(receipt));
                // Returns early so the invoice is not also looked up by order id, which would add
                // it twice.
                return items;
            }

            SupplierInvoice invoice = (await AppContext.Current.GetSupplierInvoicesAsync(orderId: order.Id))?.List?.FirstOrDefault();
            if (invoice != null)
            {
                items.AddRange(await LoadInvoiceWorkFlowAsync(invoice));
            }
            return items;
        }

        /// <summary>
        /// Step 2 of the chain; the invoice is looked up by receipt id, only once the receipt is
        /// validated.
        /// </summary>
        protected async Task<List<ItemWorkflow>> LoadReceiptWorkFlowAsync(GoodReceipt receipt)
        {
            if (receipt == null)
            {
                return null;
            }

            List<ItemWorkflow> items = new List<ItemWorkflow>
            {
                new ItemWorkflow()
                {
                    Id = receipt.Id,
                    Number = receipt.Number,
                    Date = receipt.Date,
                    IsTransfered = receipt.IsTransferred,
                    Order = 2,
                    ItemId = ItemsEnum.GoodReceipt,
                    Type = "Bon de récep"
                }
            };
            if (!receipt.IsValidated)
            {
                return items;
            }
            SupplierInvoice invoice = (await AppContext.Current.GetSupplierInvoicesAsync(receiptId: receipt.Id))?.List?.FirstOrDefault();
            if (invoice != null)
            {
                items.AddRange(await LoadInvoiceWorkFlowAsync(invoice));
            }
            return items;
        }

        /// <summary>
        /// Step 3 of the chain; a credit note is looked up only once the invoice is validated.
        /// </summary>
        protected async Task<List<ItemWorkflow>> LoadInvoiceWorkFlowAsync(SupplierInvoice invoice)
        {
            if (invoice == null)
            {
                return null;
            }

            List<ItemWorkflow> items = new List<ItemWorkflow>
            {
                new ItemWorkflow()
                {
                    Id = invoice.Id,
                    Number = invoice.Number,
                    Date = invoice.Date,
                    IsTransfered = invoice.IsTransferred,
                    Order = 3,
                    ItemId = ItemsEnum.SupplierInvoice,
                    Type = "Facture"
                }
            };
            if (!invoice.IsValidated)
            {
                return items;
            }
            SupplierHave have = (await AppContext.Current.GetSupplierHavesAsync(invoiceId: invoice.Id))?.List?.FirstOrDefault();
            if (have != null)
            {
                // LoadHaveWorkFlowAsync runs synchronously despite its name, so its list is added
                // without awaiting.
                items.AddRange(LoadHaveWorkFlowAsync(have));
            }
            return items;
        }

        /// <summary>
        /// Final step 4; always marked as not transferred, because the credit note's own flag is
        /// not read.
        /// </summary>
        protected List<ItemWorkflow> LoadHaveWorkFlowAsync(SupplierHave have)
        {
            if(have == null)
            {
                return null;
            }

            List<ItemWorkflow> items = new List<ItemWorkflow>
            {
                new ItemWorkflow()
                {
                    Id = have.Id,
                    Number = have.Number,
                    Date = have.Date,
                    IsTransfered = false,
                    Order = 4,
                    ItemId =  ItemsEnum.SupplierHave,
                    Type = "Avoir"
                }
            };
            return items;
        }

        protected override void ClosePopUp(object param)
        {
            // The parameter comes from the view as a string naming the popup; any other value is
            // ignored.
            switch (param as string)
            {
                case "Supplier":
                    IsSupplierPopUpOpen = false;
                    break;
                case "Product":
                    IsProductPopUpOpen = false;
                    break;
                default:
                    break;
            }
        }

        protected override void Recalculate_Order()
        {
            base.Recalculate_Order();
        }

        protected override async void SearchProductsAsync()
        {
            // Fetches only the first page of 20 products that match the current product search
            // text; a null List becomes an empty collection.
            var result = await AppContext.Current.GetProductsAsync(new MiteNia.Gestion.Service.Inputs.ProductSearchCriteria { Keyword = _searchProduct, Page = 1, Size = 20 });
            ProductList = new ObservableCollection<Product>(result.List?? new List<Product>());
        }

        async void SearchSupplierAsync()
        {
            // Looks up suppliers by the current search text; a null List becomes an empty
            // collection.
            var result = await AppContext.Current.GetSuppliersAsync(keyword: SearchSupplier);
            SuppliersList = new ObservableCollection<Supplier>(result.List?? new List<Supplier>());
        }
        #endregion
    }
}
