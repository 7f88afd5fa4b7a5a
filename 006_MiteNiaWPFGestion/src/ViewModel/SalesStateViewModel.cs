/*
 * Wraps one SalesState record for binding. Each property reads from and writes to that record when
 * called, and each setter raises a change notice under the property's own name. The view model
 * keeps no state of its own beyond the record. SalesStateListViewModel builds one of these per
 * fetched record, and its Items list is what the sales report is built from.
 */
using System.Collections.Generic;

using MiteNia.Common.WPF;
using MiteNia.Common.Log;
using MiteNia.Common.Util;
using MiteNia.Gestion.Service;
using MiteNia.Gestion.Service.Data;
using MiteNia.WPF.Gestion.Helper;

namespace MiteNia.WPF.Gestion.ViewModel
{
    public class SalesStateViewModel : ViewModelBase
    {
        /// <summary>
        /// Set only by a constructor and never reassigned, so every property below works on the
        /// same record for the life of this object.
        /// </summary>
        private SalesState _salessate;

        /// <summary>
        /// This property has no setter, so the wrapped record cannot be swapped after construction;
        /// writing the record's fields directly raises none of the notices below.
        /// </summary>
        public SalesState SalesSate { get { return _salessate; } }

        /// <summary>
        /// Each setter writes the record first and then raises the notice, so a bound control that
        /// re-reads the value sees the new one.
        /// </summary>
        public int CustomerId
        {
            get
            {
                return _salessate.CustomerId;
            }
            set
            {
                _salessate.CustomerId = value;
                RaisePropertyChanged("CustomerId");
            }
        }

        public string Name
        {
            get
            {
                return _salessate.Name;
            }
            set
            {
                _salessate.Name = value;
                RaisePropertyChanged("Name");
            }
        }

        public string TaxIdentifier
        {
            get
            {
                return _salessate.TaxIdentifier;
            }
            set
            {
                _salessate.TaxIdentifier = value;
                RaisePropertyChanged("TaxIdentifier");
            }
        }

        public string ICE
        {
            get
            {
                return _salessate.ICE;
            }
            set
            {
                _salessate.ICE = value;
                RaisePropertyChanged("ICE");
            }
        }

        /// <summary>
        /// The amounts come in pairs: a WithoutaxAmount and an Amount for each prefix (none, Old,
        /// Have, OldHave, Advance). That makes ten values, each passed through unchanged.
        /// </summary>
        public double WithoutaxAmount
        {
            get
            {
                return _salessate.WithoutaxAmount;
            }
            set
            {
                _salessate.WithoutaxAmount = value;
                RaisePropertyChanged("WithoutaxAmount");
            }
        }

        public double Amount
        {
            get
            {
                return _salessate.Amount;
            }
            set
            {
                _salessate.Amount = value;
                RaisePropertyChanged("Amount");
            }
        }
        /// <summary>
        /// Setting one figure of a pair leaves the other untouched and notifies only its own name;
        /// nothing here keeps the two in step.
        /// </summary>
        public double OldWithoutaxAmount
        {
            get
            {
                return _salessate.OldWithoutaxAmount;
            }
            set
            {
                _salessate.OldWithoutaxAmount = value;
                RaisePropertyChanged("OldWithoutaxAmount");
            }
        }

        public double OldAmount
        {
            get
            {
                return _salessate.OldAmount;
            }
            set
            {
                _salessate.OldAmount = value;
                RaisePropertyChanged("OldAmount");
            }
        }

        /// <summary>
        /// These values are doubles, so sums taken of them can carry binary rounding: 0.1 + 0.2
        /// gives 0.30000000000000004.
        /// </summary>
        public double HaveWithoutaxAmount
        {
            get
            {
                return _salessate.HaveWithoutaxAmount;
            }
            set
            {
                _salessate.HaveWithoutaxAmount = value;
                RaisePropertyChanged("HaveWithoutaxAmount");
            }
        }

        public double HaveAmount
        {
            get
            {
                return _salessate.HaveAmount;
            }
            set
            {
                _salessate.HaveAmount = value;
                RaisePropertyChanged("HaveAmount");
            }
        }

        public double OldHaveWithoutaxAmount
        {
            get
            {
                return _salessate.OldHaveWithoutaxAmount;
            }
            set
            {
                _salessate.OldHaveWithoutaxAmount = value;
                RaisePropertyChanged("OldHaveWithoutaxAmount");
            }
        }

        public double OldHaveAmount
        {
            get
            {
                return _salessate.OldHaveAmount;
            }
            set
            {
                _salessate.OldHaveAmount = value;
                RaisePropertyChanged("OldHaveAmount");
            }
        }

        public double AdvanceWithoutaxAmount
        {
            get
            {
                return _salessate.AdvanceWithoutaxAmount;
            }
            set
            {
                _salessate.AdvanceWithoutaxAmount = value;
                RaisePropertyChanged("AdvanceWithoutaxAmount");
            }
        }

        public double AdvanceAmount
        {
            get
            {
                return _salessate.AdvanceAmount;
            }
            set
            {
                _salessate.AdvanceAmount = value;
                RaisePropertyChanged("AdvanceAmount");
            }
        }

        /// <summary>
        /// Returns itself without calling the base Initialize, so the items dictionary is ignored
        /// and the record set by the constructor is kept.
        /// </summary>
        public override object Initialize(Dictionary<string, object> items)
        {
            return this;
        }

        #region Constructors

        /// <summary>
        /// Creates a new SalesState, so the properties have a record to write to from the start.
        /// </summary>
        public SalesStateViewModel()
        {

            _salessate = new SalesState();
        }

        /// <summary>
        /// SalesStateListViewModel calls this for each fetched record; the record passed in becomes
        /// the one that every property reads and writes.
        /// </summary>
        public SalesStateViewModel(SalesState salessate)
        {

            _salessate = salessate;
        }

        #endregion
    }
}
