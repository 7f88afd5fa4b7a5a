/*
 * Wraps a SupplierInvoiceItem in the shared supplier order item view model, exposing the item and
 * its InvoiceId as bindable properties that raise change notifications.
 */
using MiteNia.Gestion.Service.Data;

namespace MiteNia.WPF.Gestion.ViewModel
{
    public class SupplierInvoiceItemViewModel : SupplierOrderItemBaseViewModel
    {
        public SupplierInvoiceItem SupplierInvoiceItem
        {
            get { return _orderitembase as SupplierInvoiceItem; }
            set
            {
                _orderitembase = value;
                RaisePropertyChanged("SupplierInvoiceItem");
            }
        }

        public int InvoiceId
        {
            // Relies on the stored item being a SupplierInvoiceItem; otherwise the cast yields
            // null and reading or writing InvoiceId throws.
            get { return (_orderitembase as SupplierInvoiceItem).InvoiceId; }
            set
            {
                (_orderitembase as SupplierInvoiceItem).InvoiceId = value;
                RaisePropertyChanged("InvoiceId");
            }
        }

        /// <summary>
        /// Starts from a new empty SupplierInvoiceItem, passing the optional supplier id and
        /// initialized flag to the base constructor.
        /// </summary>
        public SupplierInvoiceItemViewModel(int? supplierId = null, bool initialized = true) : base(new SupplierInvoiceItem(), supplierId, initialized)
        {
        }

        /// <summary>
        /// Wraps an existing item and leaves the initialized flag to the base constructor's
        /// default.
        /// </summary>
        public SupplierInvoiceItemViewModel(SupplierInvoiceItem supplierinvoiceitem, int? supplierId = null) : base(supplierinvoiceitem, supplierId)
        {
        }
    }
}
