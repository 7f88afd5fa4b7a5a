/*
 * Presents a customer invoice line for binding by wrapping a CustomerInvoiceItem in the shared
 * order-item base, which keeps it in _orderitembase.
 */
using System;
using System.Collections.Generic;
using SDP = MiteNia.Gestion.Service.Data;

namespace MiteNia.WPF.Gestion.ViewModel
{
    public class CustomerInvoiceItemViewModel : CustomerOrderItemBaseViewModel
    {
        public SDP.CustomerInvoiceItem CustomerInvoiceItem { get { return _orderitembase as SDP.CustomerInvoiceItem; } }

        /// <summary>
        /// Ignores the dictionary and returns this same instance.
        /// </summary>
        public override object Initialize(Dictionary<String, Object> items)
        {
            return this;
        }

        public int InvoiceId
        {
            get
            {
                // The as-cast yields null, and this line then throws, if the wrapped item is not a
                // CustomerInvoiceItem.
                return (_orderitembase as SDP.CustomerInvoiceItem).InvoiceId;
            }
            set
            {
                (_orderitembase as SDP.CustomerInvoiceItem).InvoiceId = value;
                this.RaisePropertyChanged("InvoiceId", false);
            }
        }

        public CustomerInvoiceItemViewModel(int? customerId = null, bool initialize = true)
            : base(new SDP.CustomerInvoiceItem(), customerId, initialize)
        {
        }

        /// <summary>
        /// Wraps an existing item and always turns base initialization on.
        /// </summary>
        public CustomerInvoiceItemViewModel(SDP.CustomerInvoiceItem customerinvoiceitem, int? customerId = null)
            : base(customerinvoiceitem, customerId, true)
        {
        }
    }
}
