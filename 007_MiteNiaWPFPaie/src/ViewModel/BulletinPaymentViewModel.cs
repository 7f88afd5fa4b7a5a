/*
 * Wraps a BulletinPayment data object so a WPF view can bind to its fields. Each property reads
 * from the wrapped instance, writes straight through to it and then raises a change notification
 * with false as the second argument. The wrapper keeps no separate copy of the values, so edits
 * land on the object given to the constructor. The parameterless constructor starts from a new,
 * empty BulletinPayment instead.
 */
using MiteNia.Paie.Service.Data;
using System;

namespace MiteNia.WPF.Paie.ViewModel
{
    public class BulletinPaymentViewModel : MiteNia.Common.WPF.ViewModelBase
    {
        /// <summary>
        /// Backing object for every property; only the constructors assign it, so all bindings on
        /// one instance read and write the same BulletinPayment.
        /// </summary>
        private BulletinPayment _bulletinpayment;


        public System.Guid Id { get => _bulletinpayment.Id; set { _bulletinpayment.Id = value; RaisePropertyChanged("Id", false); } }


        public System.Guid BulletinId { get => _bulletinpayment.BulletinId; set { _bulletinpayment.BulletinId = value; RaisePropertyChanged("BulletinId", false); } }


        public System.Guid BankId { get => _bulletinpayment.BankId; set { _bulletinpayment.BankId = value; RaisePropertyChanged("BankId", false); } }


        public MiteNia.Paie.Service.Data.Bank Bank { get => _bulletinpayment.Bank; set { _bulletinpayment.Bank = value; RaisePropertyChanged("Bank", false); } }


        public System.Guid PaymentMethodId { get => _bulletinpayment.PaymentMethodId; set { _bulletinpayment.PaymentMethodId = value; RaisePropertyChanged("PaymentMethodId", false); } }


        public MiteNia.Paie.Service.Data.PaymentMethod PaymentMethod { get => _bulletinpayment.PaymentMethod; set { _bulletinpayment.PaymentMethod = value; RaisePropertyChanged("PaymentMethod", false); } }


        public string Agency { get => _bulletinpayment.Agency; set { _bulletinpayment.Agency = value; RaisePropertyChanged("Agency", false); } }


        public string Account { get => _bulletinpayment.Account; set { _bulletinpayment.Account = value; RaisePropertyChanged("Account", false); } }


        public double Amount { get => _bulletinpayment.Amount; set { _bulletinpayment.Amount = value; RaisePropertyChanged("Amount", false); } }


        public System.DateTime Date { get => _bulletinpayment.Date; set { _bulletinpayment.Date = value; RaisePropertyChanged("Date", false); } }


        public MiteNia.Paie.Service.Data.Employee Employee { get => _bulletinpayment.Employee; set { _bulletinpayment.Employee = value; RaisePropertyChanged("Employee", false); } }

        /// <summary>
        /// Ignores the items dictionary and loads nothing; it only returns the instance itself.
        /// </summary>
        public override object Initialize(System.Collections.Generic.Dictionary<string, object> items)
        {
            return this;
        }

        public BulletinPaymentViewModel()
        {
            _bulletinpayment = new BulletinPayment();
        }

        /// <summary>
        /// Keeps the given reference as is; passed null, every property getter and setter would
        /// throw when it dereferences _bulletinpayment.
        /// </summary>
        public BulletinPaymentViewModel(BulletinPayment bulletinpayment)
        {
            this._bulletinpayment = bulletinpayment;
        }
    }
}
