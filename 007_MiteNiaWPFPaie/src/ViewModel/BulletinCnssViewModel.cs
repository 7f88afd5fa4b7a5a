/*
 * Wraps one BulletinCnss record for WPF binding. Settable properties read and write the wrapped
 * record directly and raise a change notification under their own name. Read-only properties
 * recompute shares and totals from the record on every read, partly through CalculationHelper.
 * Those derived properties raise no notification of their own, so a view only shows their new
 * values when it reads them again.
 */
using MiteNia.Common.WPF;
using MiteNia.Paie.Service.Data;
using MiteNia.WPF.Paie.Helper;
using System;
using System.Collections.Generic;

namespace MiteNia.WPF.Paie.ViewModel
{
    public class BulletinCnssViewModel : ViewModelBase
    {
        #region Commands

        public RelayCommand NewCommand { get; set; }
        public RelayCommand AddCommand { get; set; }
        public RelayCommand EditCommand { get; set; }

        #endregion

        /// <summary>
        /// Set only by the constructors; every setter below writes into this same instance.
        /// </summary>
        private BulletinCnss _bulletincnss;
        public BulletinCnss BulletinCnss => _bulletincnss;
        public Guid Id { get { return _bulletincnss.Id; } set { _bulletincnss.Id = value; RaisePropertyChanged("Id"); } }
        public Guid BulletinId { get { return _bulletincnss.BulletinId; } set { _bulletincnss.BulletinId = value; RaisePropertyChanged("BulletinId"); } }
        public double ShortTermSalaryBenefit { get => _bulletincnss.ShortTermSalaryBenefit; set { _bulletincnss.ShortTermSalaryBenefit = value; RaisePropertyChanged("ShortTermSalaryBenefit"); } }
        public double LongTermSalaryBenefit { get => _bulletincnss.LongTermSalaryBenefit; set { _bulletincnss.LongTermSalaryBenefit = value; RaisePropertyChanged("LongTermSalaryBenefit"); } }
        /// <summary>
        /// Not stored: it is recomputed from the wrapped record on each read, so it follows edits
        /// to the record's fields.
        /// </summary>
        public double SalaryBenefit => CalculationHelper.WageShare(_bulletincnss);
        /// <summary>
        /// The wage share less the job-loss part, e.g. a share of 100 with JobLostSalaryTax 5 gives
        /// 95.
        /// </summary>
        public double SalaryBenefitForState => CalculationHelper.WageShare(_bulletincnss)- _bulletincnss.JobLostSalaryTax;
        public double ShortTermEmployeeBenefit { get => _bulletincnss.ShortTermEmployeeBenefit; set { _bulletincnss.ShortTermEmployeeBenefit = value; RaisePropertyChanged("ShortTermEmployeeBenefit"); } }
        public double LongTermEmployeeBenefit { get => _bulletincnss.LongTermEmployeeBenefit; set { _bulletincnss.LongTermEmployeeBenefit = value; RaisePropertyChanged("LongTermEmployeeBenefit"); } }
        /// <summary>
        /// Only these three name properties guard against a null record or Employee and return null
        /// in that case; the other getters use the record directly.
        /// </summary>
        public string FirstName => _bulletincnss?.Employee?.FirstName;
        public string LastName => _bulletincnss?.Employee?.LastName;
        public string CNSS => _bulletincnss?.Employee?.CNSS;
        public double EmployeeBenefit => CalculationHelper.EmployerContribution(_bulletincnss);
        /// <summary>
        /// The employer contribution with three parts removed, e.g. 200 − 8 job loss − 4 training −
        /// 30 family allowances gives 158.
        /// </summary>
        public double EmployeeBenefitForState => CalculationHelper.EmployerContribution(_bulletincnss) - _bulletincnss.JobLostEmployerTax -_bulletincnss.ProfessionalTraining- _bulletincnss.FamilyAllowances;

        public double FamilyAllowances { get => _bulletincnss.FamilyAllowances; set { _bulletincnss.FamilyAllowances = value; RaisePropertyChanged("FamilyAllowances"); } }
        public double ProfessionalTraining { get => _bulletincnss.ProfessionalTraining; set { _bulletincnss.ProfessionalTraining = value; RaisePropertyChanged("ProfessionalTraining"); } }
        public double SalaryWithOutCeiling { get => _bulletincnss.SalaryWithOutCeiling; set { _bulletincnss.SalaryWithOutCeiling = value; RaisePropertyChanged("SalaryWithOutCeiling"); } }
        public double Ceiling { get => _bulletincnss.Ceiling; set { _bulletincnss.Ceiling = value; RaisePropertyChanged("Ceiling"); } }
        public double JobLostSalaryTax { get => _bulletincnss.JobLostSalaryTax; set { _bulletincnss.JobLostSalaryTax = value; RaisePropertyChanged("JobLostSalaryTax"); } }
        public double JobLostEmployerTax { get => _bulletincnss.JobLostEmployerTax; set { _bulletincnss.JobLostEmployerTax = value; RaisePropertyChanged("JobLostEmployerTax"); } }
        public double AmoSolidarity { get => _bulletincnss.AmoSolidarity; set { _bulletincnss.AmoSolidarity = value; RaisePropertyChanged("AmoSolidarity"); } }
        public double AmoWage { get => _bulletincnss.AmoWage; set { _bulletincnss.AmoWage = value; RaisePropertyChanged("AmoWage"); } }
        public double AmoEmployer { get => _bulletincnss.AmoEmployer; set { _bulletincnss.AmoEmployer = value; RaisePropertyChanged("AmoEmployer"); } }

        /// <summary>
        /// Employer AMO plus the solidarity amount, read through the notifying properties.
        /// </summary>
        public double AmoEmployerForState => AmoEmployer+ AmoSolidarity;

        public double NumberOfDays { get => _bulletincnss.NumberOfDays; set { _bulletincnss.NumberOfDays = value; RaisePropertyChanged("NumberOfDays"); } }

        public Employee Employee { get { return _bulletincnss.Employee; } set { _bulletincnss.Employee = value; RaisePropertyChanged("Employee"); } }

        public bool IsValidated { get { return _bulletincnss.IsValidated; } set { _bulletincnss.IsValidated = value; RaisePropertyChanged("IsValidated"); } }

        /// <summary>
        /// Sum of both contribution shares and all three AMO amounts, e.g. 100 + 200 + 50 + 10 + 30
        /// = 390. Changing one of these inputs does not announce a new Total.
        /// </summary>
        public double Total => SalaryBenefit + EmployeeBenefit + AmoEmployer + AmoSolidarity+ AmoWage;

        #region Constructor

        /// <summary>
        /// Ignores the supplied items and returns this same instance.
        /// </summary>
        public override object Initialize(Dictionary<string, object> items)
        {
            return this;
        }

        /// <summary>
        /// Starts from a new record, which is then filled in through the setters.
        /// </summary>
        public BulletinCnssViewModel()
        {
            _bulletincnss = new BulletinCnss();
        }

        /// <summary>
        /// Wraps the caller's record, so edits made through this view model land on that object. If
        /// null is passed, the name properties return null, while the other getters and every
        /// setter throw.
        /// </summary>
        public BulletinCnssViewModel(BulletinCnss bulletincnss)
        {
            _bulletincnss = bulletincnss;
        }

        #endregion

    }
}
