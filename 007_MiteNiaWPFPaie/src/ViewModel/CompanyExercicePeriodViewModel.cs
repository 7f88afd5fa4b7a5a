/*
 * Exposes one CompanyExercicePeriod record to WPF bindings by passing each property read and write
 * straight through to the wrapped object and raising a change notification after each write. Title
 * is derived from Months through AppHelper rather than stored, and its setter discards whatever it
 * receives.
 */
using MiteNia.Paie.Service.Data;
using MiteNia.Paie.Service.Data.Enum;
using MiteNia.WPF.Paie.Helper;
using System;
using System.Collections.Generic;

namespace MiteNia.WPF.Paie.ViewModel
{
    public class CompanyExercicePeriodViewModel : Common.WPF.ViewModelBase
    {
        private CompanyExercicePeriod _companyexerciceperiod;

        public CompanyExercicePeriod CompanyExercicePeriod
        {
            get { return _companyexerciceperiod; }
            // Replacing the wrapped object changes every exposed property at once, so one
            // notification with an empty name is raised instead of one per property.
            set { _companyexerciceperiod = value; RaisePropertyChanged(string.Empty); }
        }

        public Guid Id
        {
            get { return _companyexerciceperiod.Id; }
            set { _companyexerciceperiod.Id = value; RaisePropertyChanged("Id"); }
        }

        public Guid ExerciceId
        {
            get { return _companyexerciceperiod.ExerciceId; }
            set { _companyexerciceperiod.ExerciceId = value; RaisePropertyChanged("ExerciceId"); }
        }

        public int BulletinNumber
        {
            get { return _companyexerciceperiod.BulletinNumber; }
            set { _companyexerciceperiod.BulletinNumber = value; RaisePropertyChanged("BulletinNumber"); }
        }

        public MonthsEnum Months
        {
            get { return _companyexerciceperiod.Months; }
            // Title is computed from Months, so it is notified here too; otherwise a bound title
            // would keep showing the old month name.
            set { _companyexerciceperiod.Months = value; RaisePropertyChanged("Months"); RaisePropertyChanged("Title"); }
        }
        public string Title
        {
            get
            {
                return AppHelper.GetMonthsName(_companyexerciceperiod.Months);
            }
            set
            {
                // ignore
            }
        }


        public bool IsCurrent
        {
            get { return _companyexerciceperiod.IsCurrent; }
            set { _companyexerciceperiod.IsCurrent = value; RaisePropertyChanged("IsCurrent"); }
        }


        /// <summary>
        /// Ignores items and returns this instance unchanged.
        /// </summary>
        public override object Initialize(Dictionary<string, object> items)
        {
            return this;
        }

        public CompanyExercicePeriodViewModel()
        {
            _companyexerciceperiod = new CompanyExercicePeriod();
        }
        /// <summary>
        /// Every property dereferences the stored object, so a null argument makes later reads and
        /// writes throw.
        /// </summary>
        public CompanyExercicePeriodViewModel(CompanyExercicePeriod companyexerciceperiod)
        {
            _companyexerciceperiod = companyexerciceperiod;
        }
    }
}
