/*
 * Wraps one PaymentMode for editing. Id and Name read and write through to the wrapped object, and
 * replacing PaymentMode signals every property at once. Initialize only returns the instance.
 */
using MiteNia.Gestion.Service.Data;
using MiteNia.Common.WPF;
using System.Collections.Generic;

namespace MiteNia.WPF.Gestion.ViewModel
{
    public class PaymentModeViewModel : ViewModelBase
    {
        #region Variables

        private PaymentMode _paymentmode;

        #endregion

        #region Commands

        public RelayCommand NewCommand { get; set; }
        public RelayCommand AddCommand { get; set; }
        public RelayCommand EditCommand { get; set; }

        #endregion

        #region Constructors
        public PaymentModeViewModel()
        {
            _paymentmode = new PaymentMode();
        }

        /// <summary>
        /// The passed object is kept by reference, so changes made through Id and Name affect the
        /// caller's PaymentMode.
        /// </summary>
        public PaymentModeViewModel(PaymentMode paymentmode)
        {
            _paymentmode = paymentmode;
        }
        #endregion

        #region Properties
        public PaymentMode PaymentMode
        {
            get { return _paymentmode; }
            // An empty property name is the INotifyPropertyChanged signal that all properties
            // changed. This refreshes Id and Name, which read through the new object.
            set { _paymentmode = value; RaisePropertyChanged(string.Empty); }
        }

        public int Id
        {
            get { return _paymentmode.Id; }
            set { _paymentmode.Id = value; RaisePropertyChanged(); }
        }

        public string Name
        {
            get { return _paymentmode.Name; }
            set { _paymentmode.Name = value; RaisePropertyChanged(); }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Returns the instance itself so creation and initialization can be chained. The items
        /// argument is not read.
        /// </summary>
        public override object Initialize(Dictionary<string, object> items)
        {
            return this;
        }
        #endregion
    }
}
