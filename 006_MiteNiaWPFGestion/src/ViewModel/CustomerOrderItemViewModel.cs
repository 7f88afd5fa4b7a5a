/*
 * Wraps a CustomerOrderItem for WPF binding by keeping it in the base view model's _orderitembase
 * field and exposing it and its order id.
 */
using System.Windows;

using MiteNia.Gestion.Service.Data;

namespace MiteNia.WPF.Gestion.ViewModel
{
    public class CustomerOrderItemViewModel : CustomerOrderItemBaseViewModel
    {
        #region CONSTRUCTORS
        /// <summary>
        /// Starts from a new, empty CustomerOrderItem, and lets callers skip initialization.
        /// </summary>
        public CustomerOrderItemViewModel(int? customerId = null, bool initialize = true) : base(new CustomerOrderItem(), customerId, initialize) { }
        public CustomerOrderItemViewModel(CustomerOrderItem customerorderitem, int? customerId = null) : base(customerorderitem, customerId, true) { }
        #endregion


        #region PROPERTIES
        /// <summary>
        /// The getter yields null if the base holds another item type.
        /// </summary>
        public CustomerOrderItem CustomerOrderItem { get { return _orderitembase as CustomerOrderItem; } set { _orderitembase = value; RaisePropertyChanged(string.Empty, true); } }

        /// <summary>
        /// Requires the base item to be a CustomerOrderItem.
        /// </summary>
        public int OrderId { get { return (_orderitembase as CustomerOrderItem).OrderId; } set { (_orderitembase as CustomerOrderItem).OrderId = value; RaisePropertyChanged("OrderId", false); } }
        #endregion
    }
}
