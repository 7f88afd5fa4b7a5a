/*
 * Lists and edits the loans of one employee. LoadDataAsync takes the employee from
 * AppContext.Items, reads the user right and loan types, fetches that employee's loans and wraps
 * each in an initialized LoanViewModel. Selecting a loan fetches its refunds into that loan's
 * LoanRefundList. Save sends only loans flagged HasChanged, each carrying only its changed
 * refunds, then deletes the refunds the user removed, and reloads. Adding, saving and deleting
 * need Full access, and deleting asks for confirmation first.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using MiteNia.Common.Log;
using MiteNia.Common.Util;
using MiteNia.Common.WPF;
using MiteNia.Paie.Service.Data;
using MiteNia.Paie.Service.Data.Enum;
using MiteNia.WPF.Paie.Helper;

namespace MiteNia.WPF.Paie.ViewModel
{
    public class LoanListViewModel : ViewModelBase
    {
        private ObservableCollection<LoanViewModel> _loansList;
        private List<DSelectItem> _loanTypesList;
        /// <summary>
        /// The employee whose loans are shown. It stays set across reloads, because the context
        /// entry is removed once it has been read.
        /// </summary>
        private Employee Employee;
        private AccessTypeEnum _userRight;

        public RelayCommand AddCommand { get; set; }
        public RelayCommand SaveCommand { get; set; }
        public RelayCommand DeleteCommand { get; set; }
        LoanViewModel _selectedLoan { get; set; }
        public bool EnableEdit { get { return _userRight == AccessTypeEnum.Full; } }
        #region Binder
        public LoanViewModel SelectedLoan
        {
            get { return _selectedLoan; }
            set
            {
                _selectedLoan = value;
                // The refunds are fetched without waiting, so SelectedLoan is announced before its
                // LoanRefundList is replaced.
                LoadRefundListAsync(_selectedLoan);
                RaisePropertyChanged("SelectedLoan");
            }
        }
        public List<DSelectItem> LoanTypesList { get { return _loanTypesList; } set { _loanTypesList = value; RaisePropertyChanged("LoanTypesList"); } }
        public ObservableCollection<LoanViewModel> LoansList { get { return _loansList ?? (_loansList = new ObservableCollection<LoanViewModel>()); } set { _loansList = value; RaisePropertyChanged("LoansList"); } }
        #endregion

        public override object Initialize(Dictionary<string, object> items)
        {
            // These commands depend on EnableEdit. _userRight is assigned in LoadDataAsync before
            // its first await, so it already holds the user's right when Initialize returns.
            this.AddCommand = new RelayCommand(DoAdd, op => EnableEdit);
            this.SaveCommand = new RelayCommand(Save, op => EnableEdit);
            this.CloseCommand = new RelayCommand(op => this.CloseAction.Invoke());
            this.DeleteCommand = new RelayCommand(DoDelete, op => SelectedLoan != null && EnableEdit);
            LoadDataAsync();
            return this;
        }

        private async void DoDelete(object obj)
        {
            try
            {
                if (Utility.AlerteQuestion("Êtes-vous sûr de vouloir supprimer cette/ces ligne(s) ?"))
                {
                    // The loan is deleted on the server before it is removed from the list, so a
                    // thrown exception leaves the row visible.
                    await AppContext.Current.DeleteLoanAsync(SelectedLoan.Id);
                    this.LoansList.Remove(SelectedLoan);
                    Utility.AlerteSuccess("L'opération a bien réussi");
                }
            }
            catch (Common.Exception.MiteNiaNonLoadException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_WPF, ex);
                Utility.AlerteError(ex.Message);
            }
        }

        public async override void Save(object obj = null)
        {
            try
            {
                List<LoanViewModel> changedList = LoansList.Where(l => l.HasChanged).ToList();
                List<Guid> removedIds = new List<Guid>();
                changedList.ForEach(a =>
                {
                    a.EmployeeId = Employee.Id;
                    // The entity's refund list is cut down to changed refunds, so only those go
                    // with the loan to SaveLoanListAsync. Refunds without changes are left out of
                    // the save.
                    a.Loan.LoanRefundList = a.LoanRefundList.Where(l => l.HasChanged).Select(l=>l.LoanRefund).ToList();
                    // Removed refunds from every changed loan are pooled into one list of ids for
                    // a single delete call.
                    removedIds.AddRange(a._removedLoanRefundList.Select(r=>r.Id));
                });
                await AppContext.Current.SaveLoanListAsync(changedList?.Select(a => a.Loan)?.ToList());
                // Removed refunds are deleted only after the save call returns.
                await AppContext.Current.DeleteLoanRefundListAsync(removedIds);
                Utility.AlerteSuccess("L'opération a bien réussi");
                // Reloads from the server so the list shows the stored state and fresh refund
                // entities.
                LoadDataAsync();
            }
            catch (Common.Exception.MiteNiaNonLoadException ex)
            {
                Logger.TraceLog(LProjectEnum.PAIE_WPF, ex);
                Utility.AlerteError(ex.Message);
            }
        }

        private void DoAdd(object obj)
        {
            // New loans start as loans dated today. Initialize must run so the remove list
            // and commands exist before Save reads them.
            LoansList.Add(new LoanViewModel() { Type = LoanEnum.Loan, Date = DateTime.Today, LoanRefundList = new ObservableCollection<LoanRefundViewModel>() }.Initialize(AppContext.Items) as LoanViewModel);
        }

        private async void LoadDataAsync()
        {
            this.StartLoading();
            _userRight = AppContext.Current.GetUserRight();
            // The employee is replaced only when the context holds a new one. Removing the entry
            // means the reload after Save reuses the current Employee.
            if (Utility.Existe(AppContext.Items, "SelectedEmployee"))
            {
                Employee = Utility.Get<Employee>(AppContext.Items, "SelectedEmployee");
                AppContext.Items.Remove("SelectedEmployee");
            }
            LoanTypesList = AppHelper.GetLoansTypes();
            if (Employee != null)
            {
                List<Loan> loans = await AppContext.Current.GetLoansAsync(employeeId: Employee.Id);
                // When the call returns null or no loans, the current LoansList is kept as it is.
                if (loans != null && loans.Count > 0)
                    LoansList = new ObservableCollection<LoanViewModel>(loans.ConvertAll(a => new LoanViewModel(a).Initialize(AppContext.Items) as LoanViewModel));
            }
            this.EndLoading();
        }

        private async void LoadRefundListAsync(LoanViewModel selectedLoan)
        {
            // A loan not yet saved has an empty Id, so nothing is fetched and its local refunds
            // stay.
            if (selectedLoan == null || selectedLoan.Id == Guid.Empty)
                return;
            this.StartLoading();
            var data = await AppContext.Current.GetLoanRefundsAsync(loanId: selectedLoan.Id);
            // Assigning through the LoanRefundList setter reattaches that loan's Rest listeners to
            // the new collection. A null result gives an empty list.
            selectedLoan.LoanRefundList = data != null ? new ObservableCollection<LoanRefundViewModel>(data.ConvertAll(a => new LoanRefundViewModel(a))) : new ObservableCollection<LoanRefundViewModel>();
            this.EndLoading();
        }
    }
}
