/*
 * Wraps one LoanRefund entity for binding. Every property reads and writes that entity directly
 * and raises a change notice, so edits end up in the same object that the list view model later
 * saves. The Loan* properties reach into the refund's parent Loan and need it to be set.
 */
using System;
using System.Collections.Generic;
using MiteNia.Common.WPF;
using MiteNia.Paie.Service.Data;
using MiteNia.Paie.Service.Data.Enum;

namespace MiteNia.WPF.Paie.ViewModel
{
    public class LoanRefundViewModel : ViewModelBase
    {
        private LoanRefund _loanrefund;
        public DateTime DisplayDateStart { get; set; }
        public DateTime DisplayDateEnd { get; set; }
        #region Binder
        /// <summary>
        /// An empty property name tells WPF that every property has changed, so all bindings
        /// refresh after the entity is swapped.
        /// </summary>
        public LoanRefund LoanRefund { get { return _loanrefund; } set { _loanrefund = value; RaisePropertyChanged(string.Empty); } }
        public Guid Id { get { return _loanrefund.Id; } set { _loanrefund.Id = value; RaisePropertyChanged(); } }
        public Guid LoanId { get { return _loanrefund.LoanId; } set { _loanrefund.LoanId = value; RaisePropertyChanged(); } }
        public Guid? BulletinId { get { return _loanrefund.BulletinId; } set { _loanrefund.BulletinId = value; RaisePropertyChanged(); } }
        public double Amount { get { return _loanrefund.Amount; } set { _loanrefund.Amount = value; RaisePropertyChanged(); } }
        public DateTime LoanDate { get { return _loanrefund.Loan.Date; } set { _loanrefund.Loan.Date = value; RaisePropertyChanged(); } }
        public DateTime Date { get { return _loanrefund.Date; } set { _loanrefund.Date = value; RaisePropertyChanged(); } }
        public double LoanAmount { get { return _loanrefund.Loan.Amount; } set { _loanrefund.Loan.Amount = value; RaisePropertyChanged(); } }
        public double LoanRest { get { return _loanrefund.Loan.Rest; } set { _loanrefund.Loan.Rest = value; RaisePropertyChanged(); } }
        public bool LoanIsRefunded { get { return _loanrefund.Loan.IsRefunded; } set { _loanrefund.Loan.IsRefunded = value; RaisePropertyChanged(); } }
        public LoanEnum LoanType { get { return _loanrefund.Loan.TypeId; } set { _loanrefund.Loan.TypeId = value; RaisePropertyChanged(); } }
        /// <summary>
        /// This is an integer view of the same TypeId as LoanType. Writing it casts the int
        /// straight to LoanEnum.
        /// </summary>
        public int LoanTypeId { get { return (int)_loanrefund.Loan.TypeId; } set { _loanrefund.Loan.TypeId = (LoanEnum)value; RaisePropertyChanged(); } }
        public Loan Loan { get { return _loanrefund.Loan; } set { _loanrefund.Loan = value; RaisePropertyChanged(); } }
        public string Observation { get { return _loanrefund.Observation; } set { _loanrefund.Observation = value; RaisePropertyChanged(); } }
        #endregion

        public override object Initialize(Dictionary<string, object> items) { return this; }

        public LoanRefundViewModel()
        {
            // A new refund gets a placeholder Loan dated today, so the Loan* properties can be
            // read before any real loan is attached.
            _loanrefund = new LoanRefund() { Loan = new Loan() { Date = DateTime.Today } };
        }
        public LoanRefundViewModel(LoanRefund loanrefund)
        {
            // The given entity is wrapped as is, so its Loan must be set before any Loan* property
            // is read.
            _loanrefund = loanrefund;
        }
    }
}
