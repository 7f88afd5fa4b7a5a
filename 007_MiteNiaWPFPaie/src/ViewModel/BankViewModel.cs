/*
 * Wraps a Bank record for editing. Each property reads and writes the wrapped instance directly
 * and raises a change notice, so the view model and the record stay in step.
 */
using MiteNia.Common.WPF;
using MiteNia.WPF.Paie.Helper;
using System;
using System.Collections.Generic;
using MiteNia.Paie.Service.Data;

namespace MiteNia.WPF.Paie.ViewModel
{
    public class BankViewModel : ViewModelBase
    {
        private Bank _bank;
        public Bank Bank
        {
            get { return _bank; }
            set
            {
                _bank = value;
                // An empty property name tells bindings that every property changed, since all of
                // them read through the replaced record.
                RaisePropertyChanged(string.Empty);
            }
        }

        public RelayCommand NewCommand { get; set; }
        public RelayCommand AddCommand { get; set; }
        public RelayCommand EditCommand { get; set; }

        public string Number
        {
            // Takes the first six hex digits of the id in "N" format and upper-cases them, so an
            // id starting a1b2c3d4 gives "BK-A1B2C3".
            get { return $"BK-{Id.ToString("N").Substring(0, 6).ToUpper()}"; }
        }


        public Guid Id
        {
            get { return _bank.Id; }
            set
            {
                _bank.Id = value;
                RaisePropertyChanged("Id");
            }
        }

        public string Alias
        {
            get { return _bank.Alias; }
            set
            {
                _bank.Alias = value;
                RaisePropertyChanged("Alias");
            }
        }

        public string Name
        {
            get { return _bank.Name; }
            set
            {
                _bank.Name = value;
                RaisePropertyChanged("Name");
            }
        }

        /// <summary>
        /// Returns the instance unchanged and creates no commands, so the three commands stay null
        /// unless they are set from outside.
        /// </summary>
        public override object Initialize(Dictionary<string, object> items)
        {
            return this;
        }


        public BankViewModel()
        {
            _bank = new Bank();
        }

        public BankViewModel(Bank bank)
        {
            _bank = bank;
        }


    }
}
