/*
 * Wraps a SupplierHaveItem line for editing on top of SupplierOrderItemBaseViewModel. It exposes
 * the item and its HaveId by casting the base class's _orderitembase field to SupplierHaveItem.
 */
using MiteNia.Gestion.Service.Data;

namespace MiteNia.WPF.Gestion.ViewModel
{
    public class SupplierHaveItemViewModel : SupplierOrderItemBaseViewModel
    {
        public SupplierHaveItem SupplierHaveItem
        {
            get { return _orderitembase as SupplierHaveItem; }

        }

        public int HaveId
        {
            get
            {
                return (_orderitembase as SupplierHaveItem).HaveId;
            }

            set
            {
                (_orderitembase as SupplierHaveItem).HaveId = value;
                RaisePropertyChanged("HaveId");
            }
        }




        /// <summary>
        /// Starts with a new, empty SupplierHaveItem and passes supplierId and initialized straight
        /// to the base constructor.
        /// </summary>
        public SupplierHaveItemViewModel(int? supplierId = null, bool initialized = true) : base(new SupplierHaveItem(), supplierId, initialized)
        {

        }
        public SupplierHaveItemViewModel(SupplierHaveItem supplierhaveitem, int? supplierId = null) : base(supplierhaveitem, supplierId)
        {

        }

    }
}
