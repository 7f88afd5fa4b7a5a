/*
 * Wraps one line of an employee's home-loan schedule for binding. The line holds an order, a
 * parent loan identifier, a date, and benefit, principal and balance amounts. Each property passes
 * reads and writes through to the wrapped record and then raises a notification under its own
 * name. Unlike the department, function and municipality wrappers, the record itself is exposed
 * read-only, so it can only be edited field by field and never swapped. This class computes
 * nothing: all three amounts are stored values and are not derived from one another. Initialize
 * does nothing beyond returning the instance.
 */
using MiteNia.Common.WPF;
using System;
using SC = System.Collections.Generic;
using SPD = MiteNia.Paie.Service.Data;

namespace MiteNia.WPF.Paie.ViewModel
{
    public class EmployeeHomeLoanItemViewModel : ViewModelBase
    {
        /// <summary>
        /// The backing record is assigned only in the constructors. Every property below reads and
        /// writes through it.
        /// </summary>
        private SPD.EmployeeHomeLoanItem _employeehomeloanitem;
        public RelayCommand NewCommand { get; set; }

        public RelayCommand AddCommand { get; set; }

        public RelayCommand EditCommand { get; set; }

        /// <summary>
        /// Read-only, so callers can get the record to save it, but they cannot replace it through
        /// this view model.
        /// </summary>
        public SPD.EmployeeHomeLoanItem EmployeeHomeLoanItem => this._employeehomeloanitem;

        public Guid Id
        {
            get => _employeehomeloanitem.Id;
            set
            {
                _employeehomeloanitem.Id = value;
                RaisePropertyChanged("Id");
            }
        }
        /// <summary>
        /// Order is stored exactly as given. Nothing here renumbers or checks the sequence against
        /// other items.
        /// </summary>
        public int Order
        {
            get => _employeehomeloanitem.Order;
            set
            {
                _employeehomeloanitem.Order = value;
                RaisePropertyChanged("Order");
            }
        }
        public Guid HomeLoanId
        {
            get => _employeehomeloanitem.HomeLoanId;
            set
            {
                _employeehomeloanitem.HomeLoanId = value;
                RaisePropertyChanged("HomeLoanId");
            }
        }
        public DateTime Date
        {
            get => _employeehomeloanitem.Date;
            set
            {
                _employeehomeloanitem.Date = value;
                RaisePropertyChanged("Date");
            }
        }
        public double Benefit
        {
            get => _employeehomeloanitem.Benefit;
            set
            {
                _employeehomeloanitem.Benefit = value;
                RaisePropertyChanged("Benefit");
            }
        }
        public double Principal
        {
            get => _employeehomeloanitem.Principal;
            set
            {
                _employeehomeloanitem.Principal = value;
                RaisePropertyChanged("Principal");
            }
        }
        /// <summary>
        /// Balance is set independently, so changing Principal or Benefit does not update it.
        /// </summary>
        public double Balance
        {
            get => _employeehomeloanitem.Balance;
            set
            {
                _employeehomeloanitem.Balance = value;
                RaisePropertyChanged("Balance");
            }
        }

        /// <summary>
        /// Returns itself and ignores items; the commands declared above are not set up here.
        /// </summary>
        public override object Initialize(SC.Dictionary<string, object> items)
        {
            return this;
        }

        /// <summary>
        /// The parameterless constructor starts from a new empty record, so the properties can be
        /// read before any data is loaded.
        /// </summary>
        public EmployeeHomeLoanItemViewModel()
        {
            _employeehomeloanitem = new SPD.EmployeeHomeLoanItem();
        }

        /// <summary>
        /// Keeps the supplied record, so edits through these properties change that object.
        /// </summary>
        public EmployeeHomeLoanItemViewModel(SPD.EmployeeHomeLoanItem employeehomeloanitem)
        {
            this._employeehomeloanitem = employeehomeloanitem;
        }

    }
}
