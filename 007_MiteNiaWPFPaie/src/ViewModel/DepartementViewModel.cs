/*
 * Wraps one service-layer department record so WPF can bind to it. Each property reads and writes
 * the wrapped record directly and raises a change notification under its own name. Replacing the
 * whole record raises a notification with an empty name, which tells bindings that every property
 * may have changed. Number builds a short display code from the record's identifier.
 */
using MiteNia.Common.WPF;
using System;
using SPD = MiteNia.Paie.Service.Data;

namespace MiteNia.WPF.Paie.ViewModel
{
    public class DepartementViewModel : ViewModelBase
    {
        private SPD.Departement _departement;

        /// <summary>
        /// The new modifier hides an inherited member with the same name, so code that holds this
        /// object as a ViewModelBase reaches the base member instead of this one.
        /// </summary>
        public new SPD.Departement Departement
        {
            get => this._departement;
            set
            {
                this._departement = value;
                // An empty property name makes bindings re-read every property, including the
                // derived Number, because all of them now come from the new record.
                base.RaisePropertyChanged(string.Empty);
            }
        }

        /// <summary>
        /// The "N" format gives 32 hex digits without dashes, so the six-character substring always
        /// exists. For example, an Id starting 3f2504e0-… gives "DP-3F2504".
        /// </summary>
        public string Number => "DP-" + _departement.Id.ToString("N").Substring(0, 6).ToUpper();

        public Guid Id
        {
            get => _departement.Id;
            set
            {
                _departement.Id = value;
                RaisePropertyChanged("Id");
            }
        }

        public string Name
        {
            get => _departement.Name;
            set
            {
                _departement.Name = value;
                RaisePropertyChanged("Name");
            }
        }

        public string Description
        {
            get => _departement.Description;
            set
            {
                _departement.Description = value;
                RaisePropertyChanged("Description");
            }
        }

        public Guid? CompanyId
        {
            get => _departement.CompanyId;
            set
            {
                _departement.CompanyId = value;
                RaisePropertyChanged("CompanyId");
            }
        }

        /// <summary>
        /// Returns itself without reading items and without calling the base Initialize.
        /// </summary>
        public override object Initialize(System.Collections.Generic.Dictionary<string, object> items)
        {
            return this;
        }


        public DepartementViewModel()
        {
            _departement = new SPD.Departement();
        }

        /// <summary>
        /// Stores the given record, and the setters below write into that same object.
        /// </summary>
        public DepartementViewModel(SPD.Departement departement)
        {
            this._departement = departement;
        }

    }
}
