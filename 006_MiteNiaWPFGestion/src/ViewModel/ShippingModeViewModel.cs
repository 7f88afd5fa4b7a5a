/*
 * Wraps one ShippingMode model so it can be bound. Id and Name read from and write to the model
 * and raise a notification named after the property. The shipping mode list saves the wrapped
 * model through ShippingMode.
 */
using MiteNia.Common.WPF;
using MiteNia.Gestion.Service.Data;
using System.Collections.Generic;


namespace MiteNia.WPF.Gestion.ViewModel
{
    public class ShippingModeViewModel : ViewModelBase
    {
        #region Properties
        ShippingMode _shippingmode;
        /// <summary>
        /// The shipping mode list passes this object to the service when it saves a changed row.
        /// </summary>
        public ShippingMode ShippingMode { get => _shippingmode; }
      
        public int Id
        {
            get
            {
                return _shippingmode.Id;
            }
            set
            {
                _shippingmode.Id = value;
                RaisePropertyChanged("Id");
            }
        }

        public string Name
        {
            get
            {
                return _shippingmode.Name;
            }
            set
            {
                _shippingmode.Name = value;
                RaisePropertyChanged("Name");
            }
        }


        #endregion
        #region Initialize
        public override object Initialize(Dictionary<string, object> items)
        {
            return this;
        }
        #endregion
        #region Methodes
        /// <summary>
        /// This is used for rows added in the list. The list deletes on the service only when Id is
        /// above 0.
        /// </summary>
        public ShippingModeViewModel()
        {
            _shippingmode = new ShippingMode();
        }

        public ShippingModeViewModel(ShippingMode shippingmode)
        {
            _shippingmode = shippingmode;
        }
        #endregion
    }
}
