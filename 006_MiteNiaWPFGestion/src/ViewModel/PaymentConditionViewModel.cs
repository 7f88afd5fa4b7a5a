/*
 * Wraps one PaymentCondition as a bindable row whose Id and Name pass straight through to the
 * record. The parameterless constructor creates an empty record whose Id stays 0 until the record
 * is saved, and the other constructor wraps a record loaded from the service.
 */
using MiteNia.Gestion.Service.Data;
using MiteNia.Common.WPF;
using System.Collections.Generic;

namespace MiteNia.WPF.Gestion.ViewModel
{
    public class PaymentConditionViewModel : ViewModelBase
    {
        private PaymentCondition _paymentcondition;

        #region PROPERTIES
        public PaymentCondition PaymentCondition
        {
            get => _paymentcondition;
            // An empty property name signals that every property changed, so bindings on Id and
            // Name re-read the new record.
            set { this._paymentcondition = value; RaisePropertyChanged(string.Empty); }
        }

        public int Id
        {
            get { return this._paymentcondition.Id; }
            set { this._paymentcondition.Id = value; RaisePropertyChanged(nameof(Id)); }
        }


        public string Name
        {
            get { return this._paymentcondition.Name; }
            set { this._paymentcondition.Name = value; RaisePropertyChanged(nameof(Name)); }
        }

        #endregion

        public override object Initialize(Dictionary<string, object> items)
        {
            return this;
        }

        public PaymentConditionViewModel()
        {
            this._paymentcondition = new PaymentCondition();
        }

        public PaymentConditionViewModel(PaymentCondition paymentcondition)
        {
            this._paymentcondition = paymentcondition;
        }

    }
}
