/*
 * Wraps one CompanyRight record so WPF bindings can read and edit it. Each property reads from the
 * wrapped object, and each setter writes straight back to it and raises a change notification.
 * Model returns that same instance, so edits made through bindings are what a caller later saves.
 * The parameterless constructor starts from a new record, and the other one wraps a record the
 * caller already has.
 */
using MiteNia.Common.WPF;
using MiteNia.Paie.Service.Data;
using MiteNia.Paie.Service.Data.Enum;
using System;
using System.Collections.Generic;

namespace MiteNia.WPF.Paie.ViewModel
{
    public class CompanyRightViewModel : ViewModelBase
    {
        /// <summary>
        /// The wrapped record is shared by reference with whoever passed it in. If it is null,
        /// every property getter throws.
        /// </summary>
        CompanyRight _companyright;

        public CompanyRight Model => _companyright;

        public Guid Id
        {
            get
            {
                return _companyright.Id;
            }
            set
            {
                _companyright.Id = value;
                RaisePropertyChanged("Id");
            }
        }

        public Guid CompanyId
        {
            get
            {
                return _companyright.CompanyId;
            }
            set
            {
                _companyright.CompanyId = value;
                RaisePropertyChanged("CompanyId");
            }
        }

        public Guid UserId
        {
            get
            {
                return _companyright.UserId;
            }
            set
            {
                _companyright.UserId = value;
                RaisePropertyChanged("UserId");
            }
        }

        /// <summary>
        /// Exposes Access as an int so lists whose item values are ints can bind to it. The setter
        /// casts the int back to AccessTypeEnum and notifies under the name "Access".
        /// </summary>
        public int AccessId
        {
            get
            {
                return (int)_companyright.Access;
            }

            set
            {
                _companyright.Access = (AccessTypeEnum)value;
                RaisePropertyChanged("Access");
            }
        }

        public AccessTypeEnum Access
        {
            get
            {
                return _companyright.Access;
            }

            set
            {
                _companyright.Access = value;
                RaisePropertyChanged("Access");
            }
        }

        public User User
        {
            get
            {
                return _companyright.User;
            }

            set
            {
                _companyright.User = value;
                RaisePropertyChanged("User");
            }
        }

        public Company Company
        {
            get
            {
                return _companyright.Company;
            }

            set
            {
                _companyright.Company = value;
                RaisePropertyChanged("Company");
            }
        }

        /// <summary>
        /// Ignores the items dictionary and returns this view model unchanged.
        /// </summary>
        public override object Initialize(Dictionary<string, object> items)
        {
            return this;
        }

        public CompanyRightViewModel()
        {
            _companyright = new CompanyRight();
        }

        public CompanyRightViewModel(CompanyRight companyright)
        {
            _companyright = companyright;
        }

    }
}
