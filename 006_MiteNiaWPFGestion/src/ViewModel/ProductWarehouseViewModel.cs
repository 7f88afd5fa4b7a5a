/*
 * Wraps one ProductWarehouse, with its product id, warehouse id, stock and location fields, for
 * binding. Every field property reads and writes the wrapped object and raises a notification
 * under its own name.
 */
using MiteNia.Common.WPF;
using MiteNia.Gestion.Service.Data;
using System.Collections.Generic;

namespace MiteNia.WPF.Gestion.ViewModel
{
	public class ProductWarehouseViewModel : ViewModelBase
	{
		#region Private Members
		/// <summary>
		/// Must not be null when any field property is read or set, since each one dereferences it.
		/// </summary>
		private ProductWarehouse _productwarehouse;

		public RelayCommand NewCommand { get; set; }

		public RelayCommand AddCommand { get; set; }

		public RelayCommand EditCommand { get; set; }

		#endregion

		#region Public Members

		public ProductWarehouse ProductWarehouse
		{
			get { return _productwarehouse; }
			// Replacing the object raises only the ProductWarehouse name; the field properties
			// read from the new object on their next get.
			set
			{
				_productwarehouse = value;
				RaisePropertyChanged("ProductWarehouse");
			}
		}

		public int Id
		{
			get { return _productwarehouse.Id; }
			set
			{
				_productwarehouse.Id = value;
				RaisePropertyChanged("Id");
			}
		}

		public int ProductId
		{
			get { return _productwarehouse.ProductId; }
			set
			{
				_productwarehouse.ProductId = value;
				RaisePropertyChanged("ProductId");
			}
		}

		public int WarehouseId
		{
			get { return _productwarehouse.WarehouseId; }
			set
			{
				_productwarehouse.WarehouseId = value;
				RaisePropertyChanged("WarehouseId");
			}
		}

		public double Stock
		{
			get { return _productwarehouse.Stock; }
			set
			{
				_productwarehouse.Stock = value;
				RaisePropertyChanged("Stock");
			}
		}

		public string ArticleLocation
		{
			get { return _productwarehouse.ArticleLocation; }
			set
			{
				_productwarehouse.ArticleLocation = value;
				RaisePropertyChanged("ArticleLocation");
			}
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Ignores items and returns this.
		/// </summary>
		public override object Initialize(Dictionary<string, object> items)
		{
			return this;
		}
		#endregion
		#region Constructors
		public ProductWarehouseViewModel()
		{
			this._productwarehouse = new ProductWarehouse();
		}

		/// <summary>
		/// Keeps the caller's object, so edits here change it directly.
		/// </summary>
		public ProductWarehouseViewModel(ProductWarehouse productWarehouse)
		{
			this._productwarehouse = productWarehouse;
		}
		#endregion
	}
}
