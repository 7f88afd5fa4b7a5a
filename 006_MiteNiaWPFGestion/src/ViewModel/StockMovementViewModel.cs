/*
 * Drives the form for a single stock movement of one product: an input into a warehouse, an output
 * from one, or an internal transfer between two. Initialize builds the commands and starts
 * LoadDataAsync, which reads the user's rights and the warehouses, then either opens a movement
 * passed through AppContext.Items as read-only or preloads a product passed the same way. Picking
 * a product through the search text and popup seeds the old stock, old Cmup and buying price and
 * narrows the source warehouses to those holding it. The quantity and price setters keep Cmup
 * current for inputs, and Save validates by type, persists, broadcasts events and closes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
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
using MessageBox = System.Windows.MessageBox;

namespace MiteNia.WPF.Gestion.ViewModel
{
    public class StockMovementViewModel : ViewModelBase
    {
        #region Attributs

        private StockMovement _stockmovement;
        private ObservableCollection<Product> _productList;
        private List<Warehouse> _swarehouseList;
        private List<Warehouse> _twarehouseList;
        /// <summary>
        /// Starts as a default FeatureRight so that SaveCommand's check can read Edit before
        /// LoadDataAsync replaces it with the rights for StockMovement.
        /// </summary>
        private FeatureRight _right = new FeatureRight();
        private List<DSelectItem> _typeList;
        /// <summary>
        /// Kept apart from EnableEdit; ChangeProductEnabled reports true only when both are set.
        /// </summary>
        private bool _changeProductEnabled;
        private bool _enableEdit;
        private bool _isProductPopUpOpen;
        /// <summary>
        /// Backing text of the product search box. Product writes it directly so that picking a
        /// product does not run the search again.
        /// </summary>
        private string _searchProduct;

        #endregion Attributs

        #region Properties

        public RelayCommand NewCommand { get; set; }
        public RelayCommand AddCommand { get; set; }
        public RelayCommand CancelCommand { get; set; }
        public RelayCommand SaveCommand { get; set; }
        public RelayCommand ClosePopUpCommand { get; set; }

        /// <summary>
        /// Administrators may change the date even on a movement opened read-only.
        /// </summary>
        public bool DateEnableEdit => EnableEdit || AppContext.Current.User.IsAdmin;

        public bool EnableEdit
        {
            get { return _enableEdit; }
            set
            {
                // The enablement flags below are computed from EnableEdit, so bound controls are
                // told to read them again as well.
                _enableEdit = value;
                RaisePropertyChanged("EnableEdit", !HasChanged);
                RaisePropertyChanged("ChangeProductEnabled", !HasChanged);
                RaisePropertyChanged("IsSourceEnabled", !HasChanged);
                RaisePropertyChanged("IsTargetEnabled", !HasChanged);
                RaisePropertyChanged("IsPriceEnabled", !HasChanged);
            }
        }

        public bool ChangeProductEnabled
        {
            get { return _changeProductEnabled && EnableEdit; }
            set
            {
                _changeProductEnabled = value;
                RaisePropertyChanged("ChangeProductEnabled", !HasChanged);
            }
        }

        public StockMovement StockMovement
        {
            get { return _stockmovement; }
            set
            {
                _stockmovement = value;
                // An empty property name signals under INotifyPropertyChanged that every property
                // changed, so the whole form rebinds to the new movement.
                RaisePropertyChanged(string.Empty, !HasChanged);
            }
        }

        /// <summary>
        /// An input has no source warehouse and an output has no target, so those pickers are
        /// locked for those types and whenever editing is off.
        /// </summary>
        public bool IsSourceEnabled => TypeId != MovementTypeEnum.In && EnableEdit;

        public bool IsTargetEnabled => TypeId != MovementTypeEnum.Out && EnableEdit;

        /// <summary>
        /// A transfer carries no purchase price, so price stays editable for inputs and outputs
        /// only, and only while the movement can be edited.
        /// </summary>
        public bool IsPriceEnabled => TypeId != MovementTypeEnum.Internal && EnableEdit;

        public bool IsProductPopUpOpen
        {
            get { return _isProductPopUpOpen; }
            set
            {
                _isProductPopUpOpen = value;
                RaisePropertyChanged("IsProductPopUpOpen", !HasChanged);
            }
        }

        public string SearchProduct
        {
            get { return _searchProduct; }
            set
            {
                _searchProduct = value;
                // Typing opens the result popup. Clearing the text sets Product to null, and that
                // setter closes the popup again, resets ProductId to 0 and empties the search
                // text.
                IsProductPopUpOpen = true;
                RaisePropertyChanged("SearchProduct", !HasChanged);
                // Non-blank text starts SearchProductsAsync without awaiting it, so ProductList
                // fills in once the results arrive.
                if (string.IsNullOrWhiteSpace(_searchProduct))
                {
                    Product = null;
                }
                else
                    SearchProductsAsync();
            }
        }

        /// <summary>
        /// Holds the warehouses that stock the current product, filtered from TWarehouseList by
        /// Load_source_warehouse; it stays null until a product is chosen.
        /// </summary>
        public List<Warehouse> SWarehouseList
        {
            get { return _swarehouseList; }
            set
            {
                _swarehouseList = value;
                RaisePropertyChanged("SWarehouseList", true);
            }
        }

        /// <summary>
        /// Holds every warehouse, loaded once in LoadDataAsync; inputs and transfers pick their
        /// target from it.
        /// </summary>
        public List<Warehouse> TWarehouseList
        {
            get { return _twarehouseList; }
            set
            {
                _twarehouseList = value;
                RaisePropertyChanged("TWarehouseList", !HasChanged);
            }
        }

        public ObservableCollection<Product> ProductList
        {
            get { return _productList; }
            set
            {
                _productList = value;
                RaisePropertyChanged("ProductList", !HasChanged);
            }
        }

        public List<DSelectItem> TypeList
        {
            get { return _typeList; }
            set
            {
                _typeList = value;
                RaisePropertyChanged("TypeList", !HasChanged);
            }
        }

        public int Id
        {
            get { return _stockmovement.Id; }
            set
            {
                _stockmovement.Id = value;
                RaisePropertyChanged("Id", false);
            }
        }

        public DateTime Date
        {
            get { return _stockmovement.Date; }
            set
            {
                _stockmovement.Date = value;
                RaisePropertyChanged("Date", false);
            }
        }

        public string Number
        {
            // Until a number is stored, one is built from Id with a custom numeric format: Id 42
            // reads MOV-0042, and a new movement with Id 0 reads MOV-0000.
            get { return _stockmovement.Number ?? Id.ToString("MOV-0000"); }
            set
            {
                _stockmovement.Number = value;
                RaisePropertyChanged("Number", false);
            }
        }

        public MovementTypeEnum TypeId
        {
            get { return _stockmovement.TypeId; }
            set
            {
                _stockmovement.TypeId = value;
                RaisePropertyChanged("TypeId", false);
            }
        }

        /// <summary>
        /// Integer view of TypeId, used for binding to the type list.
        /// </summary>
        public int Type
        {
            get { return (int) _stockmovement.TypeId; }
            set
            {
                _stockmovement.TypeId = (MovementTypeEnum) value;
                // Switching to input drops any source warehouse and switching to output drops any
                // target, so the movement does not keep a warehouse its type cannot use; an
                // internal transfer keeps both.
                if (_stockmovement.TypeId == MovementTypeEnum.In)
                    SourceId = null;
                else if (_stockmovement.TypeId == MovementTypeEnum.Out)
                    TargetId = null;
                RaisePropertyChanged("IsSourceEnabled", false);
                RaisePropertyChanged("IsTargetEnabled", false);
                RaisePropertyChanged("IsPriceEnabled", false);
            }
        }

        public int ProductId
        {
            get { return _stockmovement.ProductId; }
            set
            {
                _stockmovement.ProductId = value;
                RaisePropertyChanged("ProductId", false);
            }
        }

        /// <summary>
        /// For an input, Cmup is recomputed as a weighted average of old stock and incoming stock.
        /// Example: old 10 units at 5 plus 10 units at 8 gives (50 + 80) / 20 = 6.5. For other
        /// types the old cost is kept. If OldQuantity + Quantity is 0, the unit price is used.
        /// </summary>
        public double Quantity
        {
            get { return _stockmovement.Quantity; }
            set
            {
                _stockmovement.Quantity = value;
                // Here value equals the Quantity just stored, so the incoming part is the new
                // quantity times the current unit price.
                if (TypeId == MovementTypeEnum.In)
                    Cmup = (OldQuantity + Quantity) != 0 ? (OldCmup * OldQuantity + value * WithoutTaxUnitPrice) / (OldQuantity + Quantity) : WithoutTaxUnitPrice;
                else
                    Cmup = OldCmup;

                RaisePropertyChanged("Quantity", false);
                RaisePropertyChanged("Cmup", false);
                // NewQuantitly is derived from Quantity, so its binding has to refresh too.
                RaisePropertyChanged("NewQuantitly", false);
            }
        }

        public double OldQuantity
        {
            get { return _stockmovement.OldQuantity; }
            set
            {
                _stockmovement.OldQuantity = value;
                RaisePropertyChanged("OldQuantity", false);
            }
        }

        /// <summary>
        /// Gives the stock after the movement: an output of 3 from 10 gives 7, an input of 3 gives
        /// 13, and a transfer leaves 10. Save refuses a negative result, such as an output of 5
        /// from 2.
        /// </summary>
        public double NewQuantitly
        {
            get
            {
                switch (TypeId)
                {
                    case MovementTypeEnum.In:
                        return _stockmovement.OldQuantity + _stockmovement.Quantity;
                    case MovementTypeEnum.Out:
                        return _stockmovement.OldQuantity - _stockmovement.Quantity;
                    default:
                        return _stockmovement.OldQuantity;
                }
            }
        }

        public double Cmup
        {
            get { return _stockmovement.Cmup; }
            set
            {
                _stockmovement.Cmup = value;
                RaisePropertyChanged("Cmup", false);
            }
        }

        public double OldCmup
        {
            get { return _stockmovement.OldCmup; }
            set
            {
                _stockmovement.OldCmup = value;
                RaisePropertyChanged("OldCmup", false);
            }
        }

        public double WithoutTaxUnitPrice
        {
            get { return _stockmovement.WithoutTaxUnitPrice; }
            set
            {
                _stockmovement.WithoutTaxUnitPrice = value;
                // Uses the same weighted average as Quantity, but with the new price: with no old
                // stock and 4 units, a price of 9 gives (0 + 36) / 4 = 9. Outputs and transfers
                // leave Cmup untouched here.
                if (TypeId == MovementTypeEnum.In)
                    Cmup = (OldQuantity + Quantity) != 0 ? (OldCmup * OldQuantity + value * Quantity) / (OldQuantity + Quantity) : value;
                RaisePropertyChanged("WithoutTaxUnitPrice", false);
                RaisePropertyChanged("Cmup", false);
            }
        }

        public string Reference
        {
            get { return _stockmovement.Reference; }
            set
            {
                _stockmovement.Reference = value;
                RaisePropertyChanged("Reference", false);
            }
        }

        public int? InvoiceId
        {
            get { return _stockmovement.InvoiceId; }
            set
            {
                _stockmovement.InvoiceId = value;
                RaisePropertyChanged("InvoiceId", false);
            }
        }

        public int? DeliveryId
        {
            get { return _stockmovement.DeliveryId; }
            set
            {
                _stockmovement.DeliveryId = value;
                RaisePropertyChanged("DeliveryId", false);
            }
        }

        public int? HaveId
        {
            get { return _stockmovement.HaveId; }
            set
            {
                _stockmovement.HaveId = value;
                RaisePropertyChanged("HaveId", false);
            }
        }

        public int? ReceiptId
        {
            get { return _stockmovement.ReceiptId; }
            set
            {
                _stockmovement.ReceiptId = value;
                RaisePropertyChanged("ReceiptId", false);
            }
        }

        public int ExerciceId
        {
            get { return _stockmovement.ExerciceId; }
            set
            {
                _stockmovement.ExerciceId = value;
                RaisePropertyChanged("ExerciceId", false);
            }
        }

        public int? SourceId
        {
            get { return _stockmovement.SourceId; }
            set
            {
                _stockmovement.SourceId = value;
                RaisePropertyChanged("SourceId", false);
            }
        }

        public int? TargetId
        {
            get { return _stockmovement.TargetId; }
            set
            {
                _stockmovement.TargetId = value;
                RaisePropertyChanged("TargetId", false);
            }
        }

        public Product Product
        {
            get { return _stockmovement.Product; }
            set
            {
                _stockmovement.Product = value;
                // A null product resets ProductId to 0.
                _stockmovement.ProductId = value?.Id ?? 0;
                // Written to the field rather than through SearchProduct, so the search and the
                // popup are not triggered again.
                _searchProduct = value?.Designation;
                IsProductPopUpOpen = false;
                // Figures are seeded only while editing, so opening a stored movement keeps its
                // saved values. OldCmup falls back to the buying price when the product's Cmup is
                // 0, so Cmup 0 and price 12 give 12. The price is set last so that its setter
                // recomputes Cmup from the new old values.
                if (EnableEdit && value != null)
                {
                    OldCmup = value.Cmup != 0 ? value.Cmup : value.BuyingPrice;
                    OldQuantity = Product.Stock;
                    WithoutTaxUnitPrice = value.BuyingPrice;
                }

                // Refreshes the source warehouse choices for the new product; it returns at once
                // when the product is null.
                Load_source_warehouse();
                RaisePropertyChanged("Product", false);
                RaisePropertyChanged("SearchProduct", !HasChanged);
            }
        }

        #endregion Properties

        public StockMovementViewModel()
        {
            // A new movement is dated today and tied to the current exercise. Editing is turned on
            // here, and LoadDataAsync later sets it from the user's rights.
            _stockmovement = new StockMovement
            {
                Date = DateTime.Today,
                ExerciceId = AppContext.Current.Exercice.Id
            };

            EnableEdit = true;
        }

        public StockMovementViewModel(StockMovement stockmovement)
        {
            // The given movement is used as it is, and EnableEdit stays false until LoadDataAsync
            // sets it.
            _stockmovement = stockmovement;
        }

        public override object Initialize(Dictionary<string, object> items)
        {
            // Saving needs both a pending change and the edit right.
            SaveCommand = new RelayCommand(Save, op => HasChanged && _right.Edit);
            CancelCommand = new RelayCommand(op => CloseAction.Invoke());
            ClosePopUpCommand = new RelayCommand(op => IsProductPopUpOpen = false);
            LoadDataAsync();

            return this;
        }

        public override async void Save(object obj = null)
        {
            try
            {
                StartLoading();
                // The checks run in order and stop at the first failure. Each early return calls
                // EndLoading itself, since returning skips the EndLoading at the end.
                if (TypeId == MovementTypeEnum.Internal && (SourceId == null || TargetId == null))
                {
                    Utility.AlerteWarnings("Il faut choisi l'entrepôt d'entrée et de sortie svp !!!");
                    EndLoading();
                    return;
                }
                if (TypeId == MovementTypeEnum.In && TargetId == null)
                {
                    Utility.AlerteWarnings("Il faut choisi l'entrepôt d'entrée svp !!!");
                    EndLoading();
                    return;
                }
                if (TypeId == MovementTypeEnum.Out && SourceId == null)
                {
                    Utility.AlerteWarnings("Il faut choisi l'entrepôt de sortie svp !!!");
                    EndLoading();
                    return;
                }
                // Negative quantities are rejected as well as 0.
                if (Quantity <= 0)
                {
                    Utility.AlerteWarnings("La quantité ne peut pas être 0 !!!");
                    EndLoading();
                    return;
                }
                if (NewQuantitly < 0)
                {
                    Utility.AlerteWarnings("La quantité finale ne peut pas être négative !!!");
                    EndLoading();
                    return;
                }
                // Transfers need no price, which matches IsPriceEnabled.
                if (WithoutTaxUnitPrice <= 0 && TypeId != MovementTypeEnum.Internal)
                {
                    Utility.AlerteWarnings("La prix d'achat ne peut pas être 0 !!!");
                    EndLoading();
                    return;
                }
                // Id 0 marks a movement that has not been stored yet, so listeners receive Added;
                // otherwise they receive Updated.
                var action = Id == 0 ? EventAction.Added : EventAction.Updated;
                await AppContext.Current.SaveStockMovementAsync(_stockmovement);
                SPropertyInstanceManager<EventDispatcher<StockMovement>>.Instance.Dispatch(_stockmovement, action);
                // The product is fetched again by Id so that listeners to the product event
                // receive its currently stored state.
                var product = (await AppContext.Current.GetProductsAsync(new MiteNia.Gestion.Service.Inputs.ProductSearchCriteria { Id = ProductId })).List.FirstOrDefault();
                if (product != null)  SPropertyInstanceManager<EventDispatcher<Product>>.Instance.Dispatch(product, EventAction.Updated); 
                // The window closes before the success message is shown.
                CloseAction.Invoke();
                Utility.AlerteSuccess("vos informations sont bien enregistrés");
            }
            catch (MiteNiaNonSaveException e)
            {
                // Both handlers only log and alert. The more specific MiteNiaNonSaveException has
                // to be listed before Exception, or the general clause would take it.
                Logger.TraceLog(LProjectEnum.GESTION_WPF, e);
                Utility.AlerteError("L'operation n'a pas réussi, Merci de contactez l'administrateur svp !!!");
            }
            catch (Exception e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, e);
                Utility.AlerteError(
                    "Un problème technique empêche actuellement le bon fonctionnement de votre application, Merci de contactez votre administrateur.");
            }
            // Also reached after either catch, so the loading state always ends here.
            EndLoading();
        }

        private async void LoadDataAsync()
        {
            try
            {
                // Rights are read first, because EnableEdit is set from them below and SaveCommand
                // checks them as well.
                _right = AppContext.Current.GetFeatureRight("StockMovement");
                TypeList = AppHelper.GetMovementTypes();
                // The warehouse list has to be in place before any product is set, since
                // Load_source_warehouse returns early while it is null.
                TWarehouseList = await AppContext.Current.GetWarehousesAsync();
                EnableEdit = _right.Edit;
                // A movement handed over under this key opens read-only, and the key is removed so
                // that a later form does not reopen it.
                if (Utility.Existe(AppContext.Items, "SelectedStockMovment"))
                {
                    StockMovement = Utility.Get<StockMovement>(AppContext.Items, "SelectedStockMovment");
                    AppContext.Items.Remove("SelectedStockMovment");

                    EnableEdit = false;
                    ChangeProductEnabled = false;
                    // The product goes onto the movement directly, bypassing the Product setter
                    // and its side effects, and the search text and source warehouses are then
                    // filled by hand.
                    _stockmovement.Product = (await AppContext.Current.GetProductsAsync(new MiteNia.Gestion.Service.Inputs.ProductSearchCriteria { Id = StockMovement.ProductId })).List.FirstOrDefault();
                    _searchProduct = Product.Designation;
                    Load_source_warehouse();
                }
                // A product handed over under this key is fixed for this movement. Its setter
                // seeds the figures only when EnableEdit, taken from the edit right, is on.
                if (Utility.Existe(AppContext.Items, "StockManage_SelectedProduct"))
                {
                    ChangeProductEnabled = false;
                    Product = Utility.Get<Product>(AppContext.Items, "StockManage_SelectedProduct");
                    AppContext.Items.Remove("StockManage_SelectedProduct");
                }
                else if (Id == 0)
                {
                    // With neither key present and Id 0 this is a fresh movement, so the product
                    // may be chosen freely.
                    ChangeProductEnabled = true;
                }
                // Refreshes every binding once loading is done.
                RaisePropertyChanged(string.Empty, !HasChanged);
            }
            catch (Exception e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, e);
            }
        }

        private async void Load_source_warehouse()
        {
            // Both values are needed, because the result is a subset of TWarehouseList for this
            // product.
            if (TWarehouseList == null || Product == null) return;

            var wplist =
                await AppContext.Current.GetProductWarehousesAsync(Product.Id);
            // For example, with warehouses 1, 2 and 3 and the product held in 2 and 3, the source
            // list becomes 2 and 3.
            var wplistIds = wplist.Select(a => a.WarehouseId);

            if (wplistIds != null)
                SWarehouseList = TWarehouseList.Where(a => wplistIds.Contains(a.Id)).ToList();
        }

        private async void SearchProductsAsync()
        {
            // Searches only merchandise products matching the keyword, at most 20 per query.
            var result =
                await AppContext.Current.GetProductsAsync(new MiteNia.Gestion.Service.Inputs.ProductSearchCriteria { CategoryId = (int)ProductType.Merchendise, Keyword = _searchProduct, Size = 20 });
            // A null result list gives an empty collection.
            ProductList = new ObservableCollection<Product>(result.List ?? new List<Product>());
        }
    }
}
