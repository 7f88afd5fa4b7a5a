/*
 * Backs both a row of the product list and the product sheet over one Product object. As a sheet,
 * Initialize creates the save command and starts an unawaited load of the reference lists, the
 * "Product" rights, and the product's prices, suppliers and warehouses, each wrapped in a row view
 * model. Save copies the rows' entities back onto the product, sends it to the service and takes
 * the returned Id. It then dispatches the product on EventDispatcher<Product>: Added for Id 0,
 * Updated otherwise. Clone lets the sheet edit a copy.
 */
using MiteNia.Common.Events;
using MiteNia.Common.Log;
using MiteNia.Common.Pattern;
using MiteNia.Common.Util;
using MiteNia.Common.WPF;
using MiteNia.Gestion.Service.Data;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace MiteNia.WPF.Gestion.ViewModel
{
    /// <summary>
    /// Product sheet and product list row: the sheet loads the reference lists and the product's
    /// prices, suppliers and warehouses, and saves them with the product.
    /// </summary>
    public class ProductViewModel : ViewModelBase
    {
        private Product _product;
        private bool _isSelected;
        /// <summary>
        /// Replaced during loading; until then SaveCommand's CanExecute sees a default
        /// FeatureRight.
        /// </summary>
        private FeatureRight _right = new FeatureRight();
        /// <summary>
        /// The grids edit these row view models; the product's own lists are rebuilt from them only
        /// at Save.
        /// </summary>
        private ObservableCollection<ProductPriceViewModel> _prices;
        private ObservableCollection<ProductSupplierViewModel> _suppliers;
        private ObservableCollection<ProductWarehouseViewModel> _warehouses;

        public RelayCommand SaveCommand { get; set; }

        public List<ProductFamily> FamilyList { get; set; }
        public List<TavTax> TavTaxList { get; set; }
        public List<Unit> UnitList { get; set; }
        public List<Packaging> PackagingList { get; set; }
        public List<Warehouse> WarehouseList { get; set; }
        public List<Supplier> SupplierList { get; set; }

        public ObservableCollection<ProductPriceViewModel> Prices { get => _prices; set { _prices = value; RaisePropertyChanged(nameof(Prices), true); } }
        public ObservableCollection<ProductSupplierViewModel> Suppliers { get => _suppliers; set { _suppliers = value; RaisePropertyChanged(nameof(Suppliers), true); } }
        public ObservableCollection<ProductWarehouseViewModel> Warehouses { get => _warehouses; set { _warehouses = value; RaisePropertyChanged(nameof(Warehouses), true); } }

        /// <summary>
        /// An empty name refreshes every binding, as all wrapper properties read through _product.
        /// </summary>
        public Product Product { get => _product; set { _product = value; RaisePropertyChanged(string.Empty, true); } }
        public bool IsSelected { get => _isSelected; set { _isSelected = value; RaisePropertyChanged(nameof(IsSelected), true); } }
        public int Id { get => _product.Id; set { _product.Id = value; RaisePropertyChanged(); } }
        public string Designation { get => _product.Designation; set { _product.Designation = value; RaisePropertyChanged(); } }
        public bool HasStockManagement { get => _product.HasStockManagement; set { _product.HasStockManagement = value; RaisePropertyChanged(); } }

        /// <summary>
        /// A new product is dated today, enabled and has stock management on; its Id is left unset,
        /// which Load and Save treat as unsaved.
        /// </summary>
        public ProductViewModel() : this(new Product { Date = DateTime.Today, IsEnabled = true, HasStockManagement = true }) { }
        public ProductViewModel(Product product)
        {
            _product = product;
        }

        /// <summary>
        /// A view model on a shallow copy of the product, so editing the sheet leaves the list row as it
        /// is until the save is dispatched.
        /// </summary>
        public ProductViewModel Clone()
        {
            // MemberwiseClone is protected on object, so it is reached through reflection. The
            // copy shares the original's price, supplier and warehouse lists, and Save assigns new
            // lists on the copy rather than changing those.
            return new ProductViewModel((Product)typeof(Product).GetMethod("MemberwiseClone", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(_product, null));
        }

        public override object Initialize(Dictionary<string, object> items = null)
        {
            SaveCommand = new RelayCommand(Save, op => _right.Edit);
            LoadDataAsync();
            return this;
        }

        private async void LoadDataAsync()
        {
            StartLoading();
            try
            {
                _right = AppContext.Current.GetFeatureRight("Product");
                FamilyList = await AppContext.Current.GetProductsFamiliesAsync();
                TavTaxList = await AppContext.Current.GetTavsTaxesAsync();
                UnitList = await AppContext.Current.GetUnitsAsync();
                PackagingList = await AppContext.Current.GetPackagingsAsync();
                WarehouseList = await AppContext.Current.GetWarehousesAsync();
                // The suppliers come from a paged call with page size int.MaxValue to get them
                // all; a null response leaves SupplierList null.
                SupplierList = (await AppContext.Current.GetSuppliersAsync(size: int.MaxValue))?.List;
                // Only a product with a positive Id is looked up; otherwise each list starts
                // empty.
                var prices = Id > 0 ? await AppContext.Current.GetProductPricesAsync(Id) : new List<ProductPrice>();
                var suppliers = Id > 0 ? await AppContext.Current.GetProductSuppliersAsync(Id) : new List<ProductSupplier>();
                var warehouses = Id > 0 ? await AppContext.Current.GetProductWarehousesAsync(Id) : new List<ProductWarehouse>();
                Prices = new ObservableCollection<ProductPriceViewModel>(prices.ConvertAll(a => new ProductPriceViewModel(a)));
                Suppliers = new ObservableCollection<ProductSupplierViewModel>(suppliers.ConvertAll(a => new ProductSupplierViewModel(a)));
                Warehouses = new ObservableCollection<ProductWarehouseViewModel>(warehouses.ConvertAll(a => new ProductWarehouseViewModel(a)));
                // The reference lists are plain properties, so this full refresh shows them;
                // HasChanged is cleared afterwards so loading is not counted as an edit.
                RaisePropertyChanged(string.Empty, true);
                HasChanged = false;
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
            }
            EndLoading();
        }

        public override async void Save(object obj = null) => await Save();

        public override async Task Save()
        {
            try
            {
                StartLoading();
                // Read before the save assigns the Id: Id 0 gives Added, any other Id Updated.
                var action = Id == 0 ? EventAction.Added : EventAction.Updated;
                _product.CompanyId = AppContext.Current.Company.Id;
                // If loading failed before the row collections were set, these lists come out
                // null.
                _product.Prices = Prices?.Select(a => a.ProductPrice).ToList();
                _product.Suppliers = Suppliers?.Select(a => a.ProductSupplier).ToList();
                _product.ProductWarehouses = Warehouses?.Select(a => a.ProductWarehouse).ToList();
                var saved = await AppContext.Current.SaveProductAsync(_product);
                Id = saved.Id;
                AppContext.AppViewModel?.ChangeCurrentTabTitle($"Produit: {Designation}");
                // Listeners get this sheet's product object; on failure the exception message is
                // shown and HasChanged stays set.
                SPropertyInstanceManager<EventDispatcher<Product>>.Instance.Dispatch(_product, action);
                Utility.AlerteSuccess("vos informations sont bien enregistrés");
                HasChanged = false;
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
                Utility.AlerteError(ex.Message);
            }
            EndLoading();
        }
    }
}
