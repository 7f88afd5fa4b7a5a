/*
 * Wraps a Bank so WPF bindings can read and edit its Id, Name and Alias. Each setter writes
 * straight into the wrapped Bank and then raises a change notification, so whoever holds the
 * instance returned by the Bank getter sees the edits.
 */
using System.Collections.Generic;
using MiteNia.Common.Log;
using MiteNia.Common.Util;
using MiteNia.Common.WPF;
using MiteNia.Gestion.Service.Data;

namespace MiteNia.WPF.Gestion.ViewModel
{
    public class BankViewModel : ViewModelBase
    {
        private Bank _bank;
        public Bank Bank
        {
            get { return _bank; }
        }
        public int Id
        {
            get => _bank.Id;
            set { _bank.Id = value; RaisePropertyChanged(); }
        }
        public string Name
        {
            get => _bank.Name;
            set { _bank.Name = value; RaisePropertyChanged(); }
        }
        public string Alias
        {
            get => _bank.Alias;
            set {_bank.Alias = value; RaisePropertyChanged();}
        }
        /// <summary>
        /// Needs no setup: the items dictionary is ignored and the instance is returned as it is.
        /// </summary>
        public override object Initialize(Dictionary<string,object> items)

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
