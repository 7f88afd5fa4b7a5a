/*
 * Wraps one SettingIndemnityBonus entity as a bindable row of the indemnity/bonus list. Every
 * property except IsSelected reads from and writes to the wrapped entity and raises a notification
 * named after the property, so the entity handed to the service on save is the same object the
 * view edits. The list view model builds these rows from loaded entities, subscribes to their
 * PropertyChanged and reads their HasChanged to choose which rows to save. It also reads
 * SettingIndemnityBonus and Id to persist or delete the rows. Save here does nothing; persistence
 * is done by the list.
 */
using MiteNia.Common.WPF;
using MiteNia.Paie.Service.Data;
using MiteNia.Paie.Service.Data.Enum;
using System;
using System.Collections.Generic;

namespace MiteNia.WPF.Paie.ViewModel
{
    public class SettingIndemnityBonusViewModel : ViewModelBase
    {
        #region commands



        /// <summary>
        /// Set by both constructors and by the SettingIndemnityBonus setter. All pass-through
        /// properties dereference it directly, so it must not be null.
        /// </summary>
        private SettingIndemnityBonus _settingindemnitybonus;

        private bool _isSelected;

        /// <summary>
        /// Kept on the view model, not on the entity, so selection is never part of what gets
        /// saved.
        /// </summary>
        public bool IsSelected
        {
            get { return _isSelected; }
            set { _isSelected = value; RaisePropertyChanged("IsSelected"); }
        }

        public Guid Id
        {
            get => _settingindemnitybonus.Id;
            // The list's Save collects this value from removed rows to delete them on the service.
            set
            {
                _settingindemnitybonus.Id = value;
                RaisePropertyChanged("Id");
            }
        }
        public SettingIndemnityBonus SettingIndemnityBonus
        {
            get
            {
                return _settingindemnitybonus;
            }

            set
            {
                _settingindemnitybonus = value;
                // An empty name marks every property as changed, which the view needs because all
                // of them now read from a different entity.
                RaisePropertyChanged(string.Empty);
            }
        }
        public Guid ProfileId
        {
            get
            {
                return _settingindemnitybonus.ProfileId;
            }

            set
            {
                // For rows that have changed, the list's Save overwrites this with the active
                // profile Id before sending them.
                _settingindemnitybonus.ProfileId = value;
                RaisePropertyChanged("ProfileId");
            }
        }
        /// <summary>
        /// Exposes the nullable enum as a nullable int for binding. A null value passes through
        /// both casts unchanged, and any int is cast to the enum without a range check.
        /// </summary>
        public int? TypeId
        {
            get
            {
                return (int?)_settingindemnitybonus.Type;
            }
            set
            {
                _settingindemnitybonus.Type = (IndemnityBonusTypeEnum?)value;
                RaisePropertyChanged("TypeId");
            }
        }

        public string Designation
        {
            get
            {
                return _settingindemnitybonus.Designation;
            }

            set
            {
                _settingindemnitybonus.Designation = value;
                RaisePropertyChanged("Designation");
            }
        }

        /// <summary>
        /// This and the other numeric and flag properties below are plain pass-throughs: no value
        /// is checked or clamped here, so any double or bool reaches the entity exactly as bound.
        /// </summary>
        public double PercentageBaseSalary
        {
            get
            {
                return _settingindemnitybonus.PercentageBaseSalary;
            }

            set
            {
                _settingindemnitybonus.PercentageBaseSalary = value;
                RaisePropertyChanged("PercentageBaseSalary");
            }
        }

        public bool IsIrTaxable
        {
            get
            {
                return _settingindemnitybonus.IsIrTaxable;
            }

            set
            {
                _settingindemnitybonus.IsIrTaxable = value;
                RaisePropertyChanged("IsIrTaxable");
            }
        }

        public bool IsCnssTaxable
        {
            get
            {
                return _settingindemnitybonus.IsCnssTaxable;
            }

            set
            {
                _settingindemnitybonus.IsCnssTaxable = value;
                RaisePropertyChanged("IsCnssTaxable");
            }
        }

        public bool IsSeniorityBase
        {
            get
            {
                return _settingindemnitybonus.IsSeniorityBase;
            }

            set
            {
                _settingindemnitybonus.IsSeniorityBase = value;
                RaisePropertyChanged("IsSeniorityBase");
            }
        }

        public bool IsProportion
        {
            get
            {
                return _settingindemnitybonus.IsProportion;
            }

            set
            {
                _settingindemnitybonus.IsProportion = value;
                RaisePropertyChanged("IsProportion");
            }
        }

        public bool IsCnssExcluded
        {
            get
            {
                return _settingindemnitybonus.IsCnssExcluded;
            }

            set
            {
                _settingindemnitybonus.IsCnssExcluded = value;
                RaisePropertyChanged("IsCnssExcluded");
            }
        }

        public bool IskindBenefit
        {
            get
            {
                return _settingindemnitybonus.IskindBenefit;
            }

            set
            {
                _settingindemnitybonus.IskindBenefit = value;
                RaisePropertyChanged("IskindBenefit");
            }
        }

        public bool NotInProfessionalEexpenses
        {
            get
            {
                return _settingindemnitybonus.NotInProfessionalEexpenses;
            }

            set
            {
                _settingindemnitybonus.NotInProfessionalEexpenses = value;
                RaisePropertyChanged("NotInProfessionalEexpenses");
            }
        }

        public double TaxableStartAmout
        {
            get
            {
                return _settingindemnitybonus.TaxableStartAmout;
            }

            set
            {
                _settingindemnitybonus.TaxableStartAmout = value;
                RaisePropertyChanged("TaxableStartAmout");
            }
        }

        public double TaxableStartPercentage
        {
            get
            {
                return _settingindemnitybonus.TaxableStartPercentage;
            }

            set
            {
                _settingindemnitybonus.TaxableStartPercentage = value;
                RaisePropertyChanged("TaxableStartPercentage");
            }
        }

        public string AccountingAccount
        {
            get
            {
                return _settingindemnitybonus.AccountingAccount;
            }

            set
            {
                _settingindemnitybonus.AccountingAccount = value;
                RaisePropertyChanged("AccountingAccount");
            }
        }

        public string CodeEdi
        {
            get
            {
                return _settingindemnitybonus.CodeEdi;
            }

            set
            {
                _settingindemnitybonus.CodeEdi = value;
                RaisePropertyChanged("CodeEdi");
            }
        }


        #endregion

        #region Initialisation

        public override object Initialize(Dictionary<string, object> items)
        {
            return this;
        }

        /// <summary>
        /// Does nothing; rows are saved in bulk by the list view model through their
        /// SettingIndemnityBonus entities.
        /// </summary>
        public override void Save(object obj = null)
        {
        }


        #endregion

        public SettingIndemnityBonusViewModel()
        {
            // Used for a row added in the UI; the new entity's fields hold whatever
            // SettingIndemnityBonus initializes.
            _settingindemnitybonus = new SettingIndemnityBonus();
        }

        public SettingIndemnityBonusViewModel(SettingIndemnityBonus settingindemnitybonus)
        {
            // Adopts the loaded entity without copying it, so edits change that same instance.
            this._settingindemnitybonus = settingindemnitybonus;
        }
    }
}
