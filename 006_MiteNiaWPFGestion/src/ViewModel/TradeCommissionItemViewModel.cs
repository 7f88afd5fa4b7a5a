/*
 * Exposes one row of a trade commission as bindable properties over a TradeCommissionItem: an
 * Until threshold, a Value, and the owning CommissionId. Each setter writes the record and raises
 * a notification. TradeCommissionViewModel listens to these notifications on newly added rows, and
 * its Save sends only rows whose HasChanged is true.
 */
using MiteNia.Common.WPF;
using MiteNia.Gestion.Service.Data;
using System.Collections.Generic;

namespace MiteNia.WPF.Gestion.ViewModel
{
    public class TradeCommissionItemViewModel : ViewModelBase
    {
        #region Propietes
        #region Objets

        /// <summary>
        /// TradeCommissionViewModel.Save reads this record through the TradeCommissionItem property
        /// to build the row list sent to the service.
        /// </summary>
        private TradeCommissionItem _tradecommissionitem;
        public TradeCommissionItem TradeCommissionItem { get => _tradecommissionitem; }

        #endregion

        #region Caracteristiques
        public int Id
        {
            get
            {
                return _tradecommissionitem.Id;
            }
            set
            {
                _tradecommissionitem.Id = value;
                RaisePropertyChanged(nameof(Id));
            }
        }

        /// <summary>
        /// The value is stored as given. Ordering or overlap between rows is not checked in this
        /// class.
        /// </summary>
        public double Until
        {
            get
            {
                return _tradecommissionitem.Until;
            }
            set
            {
                _tradecommissionitem.Until = value;
                RaisePropertyChanged(nameof(Until));
            }
        }

        public double Value
        {
            get
            {
                return _tradecommissionitem.Value;
            }
            set
            {
                _tradecommissionitem.Value = value;
                RaisePropertyChanged(nameof(Value));
            }
        }

        /// <summary>
        /// This links the row to its commission by id.
        /// </summary>
        public int CommissionId
        {
            get
            {
                return _tradecommissionitem.CommissionId;
            }
            set
            {
                _tradecommissionitem.CommissionId = value;
                RaisePropertyChanged(nameof(CommissionId));
            }
        }


        #endregion

        #endregion

        #region Constructeurs
        /// <summary>
        /// This empty record is what a row added in the dialog starts from.
        /// TradeCommissionViewModel.ItemAction queues a removed row for deletion only when its Id
        /// is above zero.
        /// </summary>
        public TradeCommissionItemViewModel()
        {
            _tradecommissionitem = new TradeCommissionItem();

        }

        public TradeCommissionItemViewModel(TradeCommissionItem tradecommissionitem)
        {
            _tradecommissionitem = tradecommissionitem;

        }
        #endregion
        #region Initalize
        /// <summary>
        /// Returns this instance; the dictionary is not read.
        /// </summary>
        public override object Initialize(Dictionary<string,object> items)
        {
           
            return this;
        }
        #endregion

    }
}
