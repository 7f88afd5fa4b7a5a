/*
 * Exposes a goods-receipt line through the shared supplier order item base, which holds it in
 * _orderitembase; only the receipt id is added here.
 */
using MiteNia.Gestion.Service.Data;

namespace MiteNia.WPF.Gestion.ViewModel
{
	public class GoodReceiptItemViewModel : SupplierOrderItemBaseViewModel
	{
		public GoodReceiptItem GoodReceiptItem
		{
			get { return _orderitembase as GoodReceiptItem; }
			set
			{
				_orderitembase = value;
				// An empty name tells bindings that all properties may have changed, since the
				// whole item was replaced.
				RaisePropertyChanged(string.Empty, true);
			}
		}

		public int ReceiptId
		{
			get { return (_orderitembase as GoodReceiptItem).ReceiptId; }
			set
			{
				(_orderitembase as GoodReceiptItem).ReceiptId = value;
				RaisePropertyChanged("ReceiptId");
			}
		}

		public override object Initialize(System.Collections.Generic.Dictionary<string, object> items)
		{
			return this;
		}

		/// <summary>
		/// Starts with a new, empty item.
		/// </summary>
		public GoodReceiptItemViewModel(int? supplierId= null,bool initialized=true) : base(new GoodReceiptItem(), supplierId, initialized) { }

		public GoodReceiptItemViewModel(GoodReceiptItem goodreceiptitem, int? supplierId = null) : base(goodreceiptitem, supplierId) { }
	}
}
