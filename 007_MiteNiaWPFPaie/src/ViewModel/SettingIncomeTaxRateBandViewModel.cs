/*
 * Wraps one SettingIncomeTaxRateBand entity so a WPF view can bind to its band bounds, rate,
 * deduction and validity window. Every getter reads the wrapped entity and every setter writes
 * straight into it, then raises a notification under the property's own name, so edits live in the
 * entity itself and there is no copy to keep in sync. The parameterless constructor builds a fresh
 * entity whose From/To window depends on the current exercise's start date. The other constructor
 * adopts an existing entity as it is.
 */
using MiteNia.Common.WPF;
using MiteNia.Paie.Service.Data;
using System;
using System.Collections.Generic;

namespace MiteNia.WPF.Paie.ViewModel
{
    public class SettingIncomeTaxRateBandViewModel : ViewModelBase
    {
        #region commands


        /// <summary>
        /// Backing entity for every property below; both constructors set it, and the getters
        /// dereference it with no null check, so it must not be null.
        /// </summary>
        private SettingIncomeTaxRateBand _settingincometaxrateband;
        public SettingIncomeTaxRateBand SettingIncomeTaxRateBand
        {
            get
            {
                return _settingincometaxrateband;
            }

            set
            {
                _settingincometaxrateband = value;
                // An empty name tells binding clients, by the INotifyPropertyChanged convention,
                // that all properties changed; this is needed because every other property now
                // reads from the entity just assigned.
                RaisePropertyChanged(string.Empty);
            }
        }

        public Guid Id
        {
            get
            {
                return _settingincometaxrateband.Id;
            }

            set
            {
                _settingincometaxrateband.Id = value;
                RaisePropertyChanged("Id");
            }
        }

        public Guid ProfileId
        {
            get
            {
                return _settingincometaxrateband.ProfileId;
            }

            set
            {
                _settingincometaxrateband.ProfileId = value;
                RaisePropertyChanged("ProfileId");
            }
        }

        public double Start
        {
            get
            {
                return _settingincometaxrateband.Start;
            }

            set
            {
                _settingincometaxrateband.Start = value;
                RaisePropertyChanged("Start");
            }
        }

        public double End
        {
            get
            {
                return _settingincometaxrateband.End;
            }

            set
            {
                _settingincometaxrateband.End = value;
                RaisePropertyChanged("End");
            }
        }

        public double Rate
        {
            get
            {
                return _settingincometaxrateband.Rate;
            }

            set
            {
                _settingincometaxrateband.Rate = value;
                RaisePropertyChanged("Rate");
            }
        }

        public double DeductAmount
        {
            get
            {
                return _settingincometaxrateband.DeductAmount;
            }

            set
            {
                _settingincometaxrateband.DeductAmount = value;
                RaisePropertyChanged("DeductAmount");
            }
        }

        public DateTime From
        {
            get
            {
                return _settingincometaxrateband.From;
            }

            set
            {
                _settingincometaxrateband.From = value;
                RaisePropertyChanged("From");
            }
        }

        public DateTime To
        {
            get
            {
                return _settingincometaxrateband.To;
            }

            set
            {
                _settingincometaxrateband.To = value;
                RaisePropertyChanged("To");
            }
        }


        #endregion

        #region Initialisation

        /// <summary>
        /// Ignores the dictionary and returns itself, so the state comes only from whichever
        /// constructor was used.
        /// </summary>
        public override object Initialize(Dictionary<string, object> items)
        {
            return this;
        }

        #endregion

        public SettingIncomeTaxRateBandViewModel()
        {
            // The comparison is lifted over nullables, so if AppContext.Current or its Exercice is
            // null it yields false rather than null; tm is then false and the later window is
            // chosen. An exercise starting before the cutoff gives true.
            var tm = AppContext.Current?.Exercice?.StartDate < new DateTime(2025, 1, 1);
            // When tm is true, the band covers the earlier window, which ends the day before the
            // cutoff; otherwise it starts at the cutoff and runs to the later end date. No other
            // field is set here.
            _settingincometaxrateband = new SettingIncomeTaxRateBand { From = tm ? new DateTime(2000, 1, 1) : new DateTime(2025, 1, 1), To = tm ? new DateTime(2024, 12, 31) : new DateTime(2035, 12, 31) };
        }

        public SettingIncomeTaxRateBandViewModel(SettingIncomeTaxRateBand settingincometaxrateband)
        {
            this._settingincometaxrateband = settingincometaxrateband;
        }
    }
}
