/*
 * Wraps a Loan for editing and keeps its figures in step. Rest is Amount minus the sum of the
 * refund amounts. It is recomputed when Amount is set, when refunds are added or removed, and when
 * any refund raises PropertyChanged. For an automatic loan, Monthly is Rest divided by
 * NumberOfMonths. Initialize must run before the commands or Save are used, because it creates the
 * commands and the list of removed refunds that LoanListViewModel reads.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using MiteNia.Common.WPF;
using MiteNia.Paie.Service.Data;
using MiteNia.Paie.Service.Data.Enum;

namespace MiteNia.WPF.Paie.ViewModel
{
    public class LoanViewModel : ViewModelBase
    {
        private Loan _loan;
        private ObservableCollection<LoanRefundViewModel> _loanRefundList;
        public List<LoanRefundViewModel> _removedLoanRefundList;
        public RelayCommand AddCommand { get; set; }
        public RelayCommand EditCommand { get; set; }
        public RelayCommand RemoveCommand { get; set; }
        public LoanRefundViewModel SelectedLoanRefund { get; set; }

        #region Binder
        public Loan Loan { get { return _loan; } set { _loan = value; RaisePropertyChanged(string.Empty); } }
        public ObservableCollection<LoanRefundViewModel> LoanRefundList { get { return _loanRefundList ?? (_loanRefundList = new ObservableCollection<LoanRefundViewModel>()); } set { _loanRefundList = value; AddEventListner(); RaisePropertyChanged(); } }
        public Guid Id { get { return _loan.Id; } set { _loan.Id = value; RaisePropertyChanged(); } }
        public Guid EmployeeId { get { return _loan.EmployeeId; } set { _loan.EmployeeId = value; RaisePropertyChanged(); } }
        public DateTime Date { get { return _loan.Date; } set { _loan.Date = value; RaisePropertyChanged(); } }
        /// <summary>
        /// For example, Amount 1000 with refunds of 200 and 300 gives Rest 500. If the loan is
        /// automatic over 5 months, Monthly is 100. A null or zero month count divides by 1.
        /// </summary>
        public double Amount { get { return _loan.Amount; } set { _loan.Amount = value; Rest = Amount - LoanRefundList.Sum(a => a.Amount); if (IsAutomatic) { Monthly = Rest / (NumberOfMonths > 0 ? NumberOfMonths : 1); RaisePropertyChanged("EndDate"); } RaisePropertyChanged(); } }
        public double Rest { get { return _loan.Rest; } set { _loan.Rest = value; RaisePropertyChanged(); } }
        public bool IsRefunded { get { return _loan.IsRefunded; } set { _loan.IsRefunded = value; RaisePropertyChanged(); } }
        public LoanEnum Type { get { return _loan.TypeId; } set { _loan.TypeId = value; RaisePropertyChanged(); } }
        public int TypeId { get { return (int)_loan.TypeId; } set { _loan.TypeId = (LoanEnum)value; RaisePropertyChanged(); } }
        /// <summary>
        /// A null, zero or negative value is stored as 1, since a null comparison with 0 is false.
        /// Rest 600 over 3 months then gives Monthly 200.
        /// </summary>
        public int? NumberOfMonths { get { return _loan.NumberOfMonths; } set { _loan.NumberOfMonths = (value > 0) ? value : 1; Monthly = Rest / NumberOfMonths; RaisePropertyChanged(); } }
        public double? Monthly { get { return _loan.Monthly; } set { _loan.Monthly = value; RaisePropertyChanged(); } }
        public DateTime? StartDate { get { return _loan.StartDate; } set { _loan.StartDate = value; RaisePropertyChanged(); RaisePropertyChanged("EndDate"); } }
        /// <summary>
        /// This is StartDate moved forward by NumberOfMonths calendar months. It is null while
        /// StartDate is null.
        /// </summary>
        public DateTime? EndDate { get { return _loan.StartDate?.AddMonths(NumberOfMonths.Value); } }
        /// <summary>
        /// Turning the flag on starts at one month, so Monthly equals Rest. Turning it off clears
        /// Monthly and StartDate, and passes null to NumberOfMonths, whose setter stores 1.
        /// </summary>
        public bool IsAutomatic { get { return _loan.IsAutomatic; } set { if (value) { NumberOfMonths = 1; Monthly = Rest / (NumberOfMonths < 1 ? 1 : NumberOfMonths); } else { NumberOfMonths = null; Monthly = null; StartDate = null; } _loan.IsAutomatic = value; RaisePropertyChanged("EndDate"); RaisePropertyChanged("IsAutomatic"); } }
        public bool ExcludeThisMonths { get { return _loan.ExcludeThisMonths; } set { _loan.ExcludeThisMonths = value; RaisePropertyChanged(); } }
        #endregion

        public override object Initialize(Dictionary<string, object> items)
        {
            this.AddEventListner();
            _removedLoanRefundList = new List<LoanRefundViewModel>();
            this.AddCommand = new RelayCommand(DoNew);
            // A refund can be removed only when it has no BulletinId.
            this.RemoveCommand = new RelayCommand(DoRemove, op => SelectedLoanRefund != null && !SelectedLoanRefund.BulletinId.HasValue);
            return this;
        }

        private void DoRemove(object obj)
        {
            // The refund is recorded before removal so that Save can delete it by Id. Removing it
            // fires CollectionChanged, which recomputes Rest.
            _removedLoanRefundList.Add(SelectedLoanRefund);
            this.LoanRefundList.Remove(SelectedLoanRefund);
        }

        public void AddEventListner()
        {
            this.LoanRefundList.CollectionChanged += (sender, e) =>
            {
                this.Rest = this.Amount - this.LoanRefundList.Sum(a => a.Amount);
            };
            // Each refund in the collection at this moment gets a handler. Any of its property
            // changes recomputes Rest, not only Amount. Refunds added later are hooked in DoNew.
            this.LoanRefundList?.ToList().ForEach(item => item.PropertyChanged += (sender, e) =>
            {
                this.Rest = this.Amount - this.LoanRefundList.Sum(a => a.Amount);
            });
        }

        private void DoNew(object obj)
        {
            // The new refund starts with an empty Id and today's date, and it is hooked for Rest
            // updates before it is added.
            LoanRefundViewModel loanrefund = new LoanRefundViewModel() { Date = DateTime.Today };
            loanrefund.PropertyChanged += (sender, e) =>
            {
                this.Rest = this.Amount - this.LoanRefundList.Sum(a => a.Amount);
            };
            LoanRefundList.Add(loanrefund);
        }

        public LoanViewModel()
        {
            _loan = new Loan() { Date = DateTime.Today };
        }
        public LoanViewModel(Loan loan)
        {
            _loan = loan;
            // Assigning through the setter also attaches the collection listener for this empty
            // list.
            LoanRefundList = new ObservableCollection<LoanRefundViewModel>();
        }
    }
}
