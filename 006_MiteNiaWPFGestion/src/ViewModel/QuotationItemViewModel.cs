/*
 * View model for one quotation line. It wraps a QuotationItem in the base class's _orderitembase
 * field, exposes the line's parent quotation id, and raises a change notification when that id is
 * edited.
 */
using MiteNia.Common.WPF;
using MiteNia.Gestion.Service.Data;

namespace MiteNia.WPF.Gestion.ViewModel
{
    public class QuotationItemViewModel : CustomerOrderItemBaseViewModel
    {
        #region ctor
        /// <summary>
        /// A new line starts from an empty QuotationItem and passes initialize to the base; the
        /// wrapping constructor always passes true.
        /// </summary>
        public QuotationItemViewModel(int? customerId = null, bool initialize = true)
            : base(new MiteNia.Gestion.Service.Data.QuotationItem(), customerId, initialize)
        {
        }

        public QuotationItemViewModel(MiteNia.Gestion.Service.Data.QuotationItem quotationitem, int? customerId = null )
            : base(quotationitem, customerId, true)
        {
        }
        #endregion

        #region Properties
        public MiteNia.Gestion.Service.Data.QuotationItem QuotationItem
        {
            get { return _orderitembase as MiteNia.Gestion.Service.Data.QuotationItem; }
            set { _orderitembase = value; RaisePropertyChanged(string.Empty, true); }
        }

        /// <summary>
        /// Both accessors cast _orderitembase to QuotationItem, so they depend on the field holding
        /// that type.
        /// </summary>
        public int QuotationId { get { return (_orderitembase as MiteNia.Gestion.Service.Data.QuotationItem).QuotationId; } set { (_orderitembase as MiteNia.Gestion.Service.Data.QuotationItem).QuotationId = value; RaisePropertyChanged("QuotationId", false); } }
        #endregion
    }
}
