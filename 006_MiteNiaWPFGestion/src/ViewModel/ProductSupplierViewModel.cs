/*
 * Wraps one ProductSupplier for binding, plus a supplier search text that is held apart from the
 * model. Typing into SearchSupplier hands the text to the Reload callback, while choosing a
 * Supplier rewrites that text to the supplier's name without calling Reload.
 */
using MiteNia.Common.WPF;
using MiteNia.Gestion.Service.Data;
using System;
using System.Collections.Generic;

namespace MiteNia.WPF.Gestion.ViewModel
{
	public class ProductSupplierViewModel : ViewModelBase
	{
		#region Private Members
		private ProductSupplier _productsupplier;
		private string _searchSupplier;

		public RelayCommand NewCommand { get; set; }

		public RelayCommand AddCommand { get; set; }

		public RelayCommand EditCommand { get; set; }

		#endregion

		#region Public Members
		/// <summary>
		/// Assigned by the owner and called with each new search text; if it is left null, setting
		/// the text only notifies.
		/// </summary>
		public Action<string> Reload;

		public int Id
		{
			get { return _productsupplier.Id; }
			set
			{
				_productsupplier.Id = value;
				RaisePropertyChanged("Id");
			}
		}

		public string SearchSupplier
		{
			get { return _searchSupplier; }
			set
			{
				_searchSupplier = value;
				// Bindings are notified only after the callback returns.
				Reload?.Invoke(value);
				RaisePropertyChanged("SearchSupplier");
			}
		}

		public ProductSupplier ProductSupplier
		{
			get { return _productsupplier; }
			set
			{
				_productsupplier = value;
				RaisePropertyChanged("ProductSupplier");
			}
		}

		public int ProductId
		{
			get { return _productsupplier.ProductId; }
			set
			{
				_productsupplier.ProductId = value;
				RaisePropertyChanged("ProductId");
			}
		}

		public int SupplierId
		{
			get { return _productsupplier.SupplierId; }
			set
			{
				_productsupplier.SupplierId = value;
				RaisePropertyChanged("SupplierId");
			}
		}

		public Supplier Supplier
		{
			get { return _productsupplier.Supplier; }
			set
			{
				_productsupplier.Supplier = value;
				// Writes the field, not the property, so picking a supplier does not trigger
				// Reload; a null supplier clears the text to empty.
				_searchSupplier = value?.Name ?? string.Empty;
				RaisePropertyChanged("SupplierId");
				RaisePropertyChanged("SearchSupplier");
			}
		}

		public string SupplierReference
		{
			get { return _productsupplier.SupplierReference; }
			set
			{
				_productsupplier.SupplierReference = value;
				RaisePropertyChanged("SupplierReference");
			}
		}

		public double BuyingPrice
		{
			get { return _productsupplier.BuyingPrice; }
			set
			{
				_productsupplier.BuyingPrice = value;
				RaisePropertyChanged("BuyingPrice");
			}
		}

		#endregion

		#region Public Methods
		public override object Initialize(Dictionary<string, object> items)
		{
			return this;
		}
		#endregion

		#region Constructors
		public ProductSupplierViewModel()
		{
			this._productsupplier = new ProductSupplier();
		}

		public ProductSupplierViewModel(ProductSupplier productsupplier)
		{
			this._productsupplier = productsupplier;
			// The null-conditional reads let a null item or supplier leave the search text null,
			// where the Supplier setter would use an empty string.
			_searchSupplier = productsupplier?.Supplier?.Name;
		}
		#endregion
	}
}
