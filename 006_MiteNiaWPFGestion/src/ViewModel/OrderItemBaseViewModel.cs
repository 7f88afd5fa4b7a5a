using MiteNia.Common.WPF;
using MiteNia.Gestion.Service.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace MiteNia.WPF.Gestion.ViewModel
{
    /// <summary>
    /// Base of every document line view model: wraps the OrderItemBase and recomputes the line
    /// amounts when the quantity, the price, the discount or the tax changes.
    /// </summary>
    public abstract class OrderItemBaseViewModel : ViewModelBase
    {
        protected OrderItemBase _orderitembase;
        protected int? _thirdId;
        protected bool _initialize;
        private string _searchProduct;

        /// <summary>
        /// Called with the typed text so the document reloads its product list.
        /// </summary>
        public Action<string> Reload { get; set; }

        public string SearchProduct { get => _searchProduct; set { _searchProduct = value; RaisePropertyChanged(); Reload?.Invoke(value); } }

        public int Id { get => _orderitembase.Id; set { _orderitembase.Id = value; RaisePropertyChanged(); } }
        public string Reference { get => _orderitembase.Reference; set { _orderitembase.Reference = value; RaisePropertyChanged(); } }
        public int ProductId { get => _orderitembase.ProductId; set { _orderitembase.ProductId = value; RaisePropertyChanged(); } }

        /// <summary>
        /// When the line was built with initialize, choosing a product takes its tax and the
        /// third's price for it.
        /// </summary>
        public Product Product
        {
            get => _orderitembase.Product;
            set
            {
                _orderitembase.Product = value;
                RaisePropertyChanged();
                if (value != null && _initialize)
                    LoadProductPriceAsync(value);
            }
        }
        public string Description { get => _orderitembase.Description; set { _orderitembase.Description = value; RaisePropertyChanged(); } }
        public double Quantity { get => _orderitembase.Quantity; set { _orderitembase.Quantity = value; Recalculate(); RaisePropertyChanged(); } }
        public double WithoutTaxUnitPrice { get => _orderitembase.WithoutTaxUnitPrice; set { _orderitembase.WithoutTaxUnitPrice = value; Recalculate(); RaisePropertyChanged(); } }
        public double UnitPrice { get => _orderitembase.UnitPrice; set { _orderitembase.UnitPrice = value; RaisePropertyChanged(); } }
        public int? TavId { get => _orderitembase.TavId; set { _orderitembase.TavId = value; Recalculate(); RaisePropertyChanged(); } }
        public double Discount { get => _orderitembase.Discount; set { _orderitembase.Discount = value; Recalculate(); RaisePropertyChanged(); } }
        public double DiscountAmount { get => _orderitembase.DiscountAmount; set { _orderitembase.DiscountAmount = value; RaisePropertyChanged(); } }
        public double WithoutTaxAmount { get => _orderitembase.WithoutTaxAmount; set { _orderitembase.WithoutTaxAmount = value; RaisePropertyChanged(); } }
        public double TavAmount { get => _orderitembase.TavAmount; set { _orderitembase.TavAmount = value; RaisePropertyChanged(); } }
        public double Amount { get => _orderitembase.Amount; set { _orderitembase.Amount = value; RaisePropertyChanged(); RaisePropertyChanged(nameof(Margin)); } }
        public DateTime? Start { get => _orderitembase.Start; set { _orderitembase.Start = value; RaisePropertyChanged(); } }
        public DateTime? End { get => _orderitembase.End; set { _orderitembase.End = value; RaisePropertyChanged(); } }

        /// <summary>
        /// Line margin: amount before tax less the quantity at the product's weighted cost.
        /// </summary>
        public double Margin => WithoutTaxAmount - Quantity * (Product?.Cmup ?? 0);

        protected OrderItemBaseViewModel(OrderItemBase item, int? thirdId, bool initialize = true)
        {
            _orderitembase = item;
            _thirdId = thirdId;
            _initialize = initialize;
        }

        /// <summary>
        /// The third's price for the product (customer offer or supplier price).
        /// </summary>
        protected abstract Task<double> GetProductPriceAsync(Product product);

        private async void LoadProductPriceAsync(Product product)
        {
            TavId = product.TavTaxId;
            WithoutTaxUnitPrice = await GetProductPriceAsync(product);
        }

        /// <summary>
        /// Discount is a percentage of quantity x unit price before tax; the tax rate is the
        /// line's TavId in the loaded tax list, e.g. 2 x 100 with 10% discount at 20% gives
        /// 180 before tax, 36 tax, 216.
        /// </summary>
        protected void Recalculate()
        {
            var gross = Quantity * WithoutTaxUnitPrice;
            var rate = CustomerInvoiceOtherExpenseViewModel.TavTaxes?.FirstOrDefault(a => a.Id == TavId)?.Value ?? 0;
            DiscountAmount = gross * Discount / 100;
            WithoutTaxAmount = gross - DiscountAmount;
            TavAmount = WithoutTaxAmount * rate / 100;
            UnitPrice = WithoutTaxUnitPrice * (1 + rate / 100);
            Amount = WithoutTaxAmount + TavAmount;
        }

        public override object Initialize(Dictionary<string, object> items = null)
        {
            return this;
        }
    }
}
