/*
 * Wraps a SettingSocialOrganization record for editing in a grid. Each property reads and writes
 * the wrapped record directly and raises a change notification under its own name. Wage share and
 * employer contribution each come as a rate and an amount that exclude each other: setting one
 * zeroes its partner and notifies both, so the grid shows the cleared value. The parameterless
 * constructor starts a new record with preset defaults, and the other constructor wraps a record
 * loaded from the service.
 */
using MiteNia.Common.WPF;
using System;
using System.Collections.Generic;
using MiteNia.Paie.Service.Data;

namespace MiteNia.WPF.Paie.ViewModel
{
    public class SettingSocialOrganizationViewModel : ViewModelBase
    {
        /// <summary>
        /// Every property below reads through this record, so it must be non-null for any getter to
        /// work.
        /// </summary>
        private SettingSocialOrganization _settingsocialorganization;

        /// <summary>
        /// Replacing the record changes what every other property returns, but only this property's
        /// notification is raised.
        /// </summary>
        public SettingSocialOrganization SettingSocialOrganization
        {
            get => _settingsocialorganization;
            set
            {
                _settingsocialorganization = value;

                RaisePropertyChanged();
            }
        }

        public Guid Id
        {
            get => _settingsocialorganization.Id;
            set
            {
                _settingsocialorganization.Id = value;

                RaisePropertyChanged(nameof(Id));
            }
        }

        public Guid ProfileId
        {
            get => _settingsocialorganization.ProfileId;
            set
            {
                _settingsocialorganization.ProfileId = value;

                RaisePropertyChanged(nameof(ProfileId));
            }
        }

        public string Designation
        {
            get => _settingsocialorganization.Designation;
            set
            {
                _settingsocialorganization.Designation = value;

                RaisePropertyChanged(nameof(Designation));
            }
        }

        public bool IsBasedSalary
        {
            get => _settingsocialorganization.IsBasedSalary;
            set
            {
                _settingsocialorganization.IsBasedSalary = value;

                RaisePropertyChanged(nameof(IsBasedSalary));
            }
        }

        public double CalculerFrom
        {
            get => _settingsocialorganization.CalculerFrom;
            set
            {
                _settingsocialorganization.CalculerFrom = value;

                RaisePropertyChanged(nameof(CalculerFrom));
            }
        }

        /// <summary>
        /// Setting the rate zeroes the fixed amount. For example, with WageShareAmount 50, setting
        /// WageShare to 3 leaves 3 and 0, and both names are notified.
        /// </summary>
        public double WageShare
        {
            get => _settingsocialorganization.WageShare;
            set
            {
                _settingsocialorganization.WageShare = value;
                _settingsocialorganization.WageShareAmount = 0;

                RaisePropertyChanged(nameof(WageShare));
                RaisePropertyChanged(nameof(WageShareAmount));
            }
        }

        /// <summary>
        /// Same rule as WageShare: setting the employer rate clears EmployerContributionAmount.
        /// </summary>
        public double EmployerContribution
        {
            get => _settingsocialorganization.EmployerContribution;
            set
            {
                _settingsocialorganization.EmployerContribution = value;
                _settingsocialorganization.EmployerContributionAmount = 0;

                RaisePropertyChanged(nameof(EmployerContribution));
                RaisePropertyChanged(nameof(EmployerContributionAmount));
            }
        }

        public bool IsDeductTaxable
        {
            get => _settingsocialorganization.IsDeductTaxable;
            set
            {
                _settingsocialorganization.IsDeductTaxable = value;

                RaisePropertyChanged(nameof(IsDeductTaxable));
            }
        }

        public bool IsDeductNetSalary
        {
            get => _settingsocialorganization.IsDeductNetSalary;
            set
            {
                _settingsocialorganization.IsDeductNetSalary = value;

                RaisePropertyChanged(nameof(IsDeductNetSalary));
            }
        }

        public string SalaryAccount
        {
            get => _settingsocialorganization.SalaryAccount;
            set
            {
                _settingsocialorganization.SalaryAccount = value;

                RaisePropertyChanged(nameof(SalaryAccount));
            }
        }

        public string EmployerAccount
        {
            get => _settingsocialorganization.EmployerAccount;
            set
            {
                _settingsocialorganization.EmployerAccount = value;

                RaisePropertyChanged(nameof(EmployerAccount));
            }
        }

        public string LoadAccount
        {
            get => _settingsocialorganization.LoadAccount;
            set
            {
                _settingsocialorganization.LoadAccount = value;

                RaisePropertyChanged(nameof(LoadAccount));
            }
        }

        public bool IsRetirement
        {
            get => _settingsocialorganization.IsRetirement;
            set
            {
                _settingsocialorganization.IsRetirement = value;

                RaisePropertyChanged(nameof(IsRetirement));
            }
        }

        /// <summary>
        /// Nullable, unlike the other numbers; new rows start at 100 from the parameterless
        /// constructor.
        /// </summary>
        public double? Limit
        {
            get => _settingsocialorganization.Limit;
            set
            {
                _settingsocialorganization.Limit = value;

                RaisePropertyChanged(nameof(Limit));
            }
        }

        /// <summary>
        /// Mirror of WageShare: setting the amount zeroes the rate. For example, with WageShare 3,
        /// setting WageShareAmount to 50 leaves 0 and 50.
        /// </summary>
        public double WageShareAmount
        {
            get => _settingsocialorganization.WageShareAmount;
            set
            {
                _settingsocialorganization.WageShareAmount = value;
                _settingsocialorganization.WageShare = 0;

                RaisePropertyChanged(nameof(WageShareAmount));
                RaisePropertyChanged(nameof(WageShare));
            }
        }

        /// <summary>
        /// Mirror of EmployerContribution: setting the amount clears the employer rate and notifies
        /// both names.
        /// </summary>
        public double EmployerContributionAmount
        {
            get => _settingsocialorganization.EmployerContributionAmount;
            set
            {
                _settingsocialorganization.EmployerContributionAmount = value;
                _settingsocialorganization.EmployerContribution =  0;

                RaisePropertyChanged(nameof(EmployerContributionAmount));
                RaisePropertyChanged(nameof(EmployerContribution));
            }
        }

        /// <summary>
        /// Ignores items and returns itself; rows are set up entirely by their constructors.
        /// </summary>
        public override object Initialize(Dictionary<string, object> items)
        {
            return this;
        }

        /// <summary>
        /// A new row starts with Limit 100 and both deduction flags true. The Id is left at its
        /// default, so a row created by the list's Add command has no stored Id until the list
        /// reloads after Save.
        /// </summary>
        public SettingSocialOrganizationViewModel()
        {
            _settingsocialorganization = new SettingSocialOrganization
            {
                Limit = 100,
                IsDeductNetSalary = true,
                IsDeductTaxable = true
            };
        }

        /// <summary>
        /// Stores the given record as is; the list view model uses this for each record it loads
        /// from the service.
        /// </summary>
        public SettingSocialOrganizationViewModel(SettingSocialOrganization settingsocialorganization)
        {
            _settingsocialorganization = settingsocialorganization;
        }
    }
}
