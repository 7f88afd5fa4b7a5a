/*
 * Wraps one ProductPrice for binding. Each property reads and writes the wrapped object directly
 * and raises a change notification under its own name, so edits land on the same instance the
 * caller passed in.
 */
using MiteNia.Common.WPF;
using MiteNia.Gestion.Service.Data;
using System.Collections.Generic;

namespace MiteNia.WPF.Gestion.ViewModel
{
	public class ProductPriceViewModel: ViewModelBase
	{
		#region Private Members
		/// <summary>
		/// Every property dereferences this, so it must not be null; it is set once in a
		/// constructor and never replaced.
		/// </summary>
		private ProductPrice _productprice;

		public RelayCommand NewCommand { get; set; }
		public RelayCommand AddCommand { get; set; }
		public RelayCommand EditCommand { get; set; }

		#endregion

		#region Public Members
		/// <summary>
		/// Read-only, so the priced object can be chosen only at construction.
		/// </summary>
		public ProductPrice ProductPrice
		{
			get { return _productprice; }
		}

		public int Id
		{
			get { return _productprice.Id; }
			set
			{
				_productprice.Id = value;
				RaisePropertyChanged("Id");
			}
		}

		public int Quantity
		{
			get { return _productprice.Quantity; }
			set
			{
				_productprice.Quantity = value;
				RaisePropertyChanged("Quantity");
			}
		}

		public double Price
		{
			get { return _productprice.Price; }
			set
			{
				_productprice.Price = value;
				RaisePropertyChanged("Price");
			}
		}

		public int ProductId
		{
			get { return _productprice.ProductId; }
			set
			{
				_productprice.ProductId = value;
				RaisePropertyChanged("ProductId");
			}
		}

		public int ThirdPartyId
		{
			get { return _productprice.ThirdPartyId; }
			set
			{
				_productprice.ThirdPartyId = value;
				RaisePropertyChanged("ThirdPartyId");
			}
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Ignores the items dictionary and returns this instance unchanged.
		/// </summary>
		public override object Initialize(Dictionary<string, object> items)
		{
			return this;
		}
		#endregion

		#region Constructors
		public ProductPriceViewModel()
		{
			this._productprice = new ProductPrice();
		}

		public ProductPriceViewModel(ProductPrice productprice)
		{
			this._productprice = productprice;
		}
		#endregion
	}
}
