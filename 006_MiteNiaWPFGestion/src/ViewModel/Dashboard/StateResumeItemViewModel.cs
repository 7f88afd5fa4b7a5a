/*
 * Holds one named amount for a dashboard summary. It raises change notifications for Name and
 * Value and reads the currency symbol from the application context.
 */
using MiteNia.Common.Utilities;
using MiteNia.Common.WPF;
using System;
namespace MiteNia.WPF.Gestion.ViewModel.Dashboard
{
    public class StateResumeItemViewModel : ViewModelBase
    {
        private string _name;

        public string Name
        {
            get { return _name; }
            set { _name = value; RaisePropertyChanged("Name", false); }
        }

        private double _value;

        public double Value
        {
            get { return _value; }
            set { _value = value; RaisePropertyChanged("Value", false); }
        }

        private string _currency;

        public string Currency
        {
            // The symbol is read on every get rather than stored, so it is null whenever the
            // context has no currency.
            get { return AppContext.Current.Currency?.Symbol; }
        }

    }
}
