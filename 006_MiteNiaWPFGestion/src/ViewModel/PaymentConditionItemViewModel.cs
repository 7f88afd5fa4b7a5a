/*
 * Wraps one PaymentConditionItem, a line of a payment condition, as bindable properties. Each
 * setter writes into the wrapped record and raises a change notice, and
 * PaymentConditionListViewModel uses that notice to mark the screen as changed. The parameterless
 * constructor starts an empty record for a new line, while the other wraps a record loaded from
 * the service. Save sends the PaymentConditionItem property back to the service.
 */
using MiteNia.Gestion.Service.Data;
using MiteNia.Common.WPF;
using System.Collections.Generic;

namespace MiteNia.WPF.Gestion.ViewModel
{
    public class PaymentConditionItemViewModel : ViewModelBase
    {
        private PaymentConditionItem _paymentconditionitem;

        #region PROPERTIES
        public PaymentConditionItem PaymentConditionItem => this._paymentconditionitem;

        public int Id
        {
            get { return this._paymentconditionitem.Id; }
            set { this._paymentconditionitem.Id = value; RaisePropertyChanged(nameof(Id)); }
        }


        public double Value
        {
            get { return this._paymentconditionitem.Value; }
            set { this._paymentconditionitem.Value = value; RaisePropertyChanged(nameof(Value)); }
        }

        /// <summary>
        /// Integer view of Value for an integer selector. Reading truncates toward zero, so 37.9
        /// reads as 37. Writing stores the int as a double and raises the notice under Value.
        /// </summary>
        public int ValueId
        {
            get { return (int)this._paymentconditionitem.Value; }
            set { this._paymentconditionitem.Value = (double)value; RaisePropertyChanged(nameof(Value)); }
        }


        public int NumberOfDays
        {
            get { return this._paymentconditionitem.NumberOfDays; }
            set { this._paymentconditionitem.NumberOfDays = value; RaisePropertyChanged(nameof(NumberOfDays)); }
        }


        public int PaymentModeId
        {
            get { return this._paymentconditionitem.PaymentModeId; }
            set { this._paymentconditionitem.PaymentModeId = value; RaisePropertyChanged(nameof(PaymentModeId)); }
        }


        public int ConditionId
        {
            get { return this._paymentconditionitem.ConditionId; }
            set { this._paymentconditionitem.ConditionId = value; RaisePropertyChanged(nameof(ConditionId)); }
        }

        #endregion

        /// <summary>
        /// Returns the instance without calling the base Initialize, so a row needs no further
        /// setup.
        /// </summary>
        public override object Initialize(Dictionary<string, object> items)
        {
            return this;
        }

        public PaymentConditionItemViewModel()
        {
            this._paymentconditionitem = new PaymentConditionItem();
        }

        public PaymentConditionItemViewModel(PaymentConditionItem paymentconditionitem)
        {
            this._paymentconditionitem = paymentconditionitem;
        }

    }
}
