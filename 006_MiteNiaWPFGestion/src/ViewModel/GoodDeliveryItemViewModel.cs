/*
 * Binds one delivery-note line, a GoodDeliveryItem stored in the inherited _orderitembase field,
 * to the UI. It adds DeliveryId on top of the shared customer-order line behaviour, and customerId
 * and initialize are passed straight to the base constructor.
 */
using MiteNia.Gestion.Service.Data;

namespace MiteNia.WPF.Gestion.ViewModel
{
    public class GoodDeliveryItemViewModel : CustomerOrderItemBaseViewModel
    {
        public GoodDeliveryItem GoodDeliveryItem
        {
            get { return this._orderitembase as GoodDeliveryItem; }
        }

        #region Properties

        public int DeliveryId
        {
            get
            {
                // This cast throws if _orderitembase holds another item type, because the result
                // is dereferenced directly.
                return (this._orderitembase as GoodDeliveryItem).DeliveryId;
            }
            set
            {
                (this._orderitembase as GoodDeliveryItem).DeliveryId = value;
                RaisePropertyChanged("DeliveryId");
            }
        }

        #endregion

        #region Constructors

        public GoodDeliveryItemViewModel(int? customerId = null, bool initialize = true) : base(new GoodDeliveryItem(), customerId, initialize)
        {

        }

        public GoodDeliveryItemViewModel(GoodDeliveryItem gooddeliveryitem, int? customerId = null) : base(gooddeliveryitem, customerId)
        {

        }

        #endregion
    }
}
