/*
 * Wraps one SettingProfile entity for binding, exposing its ids, designation, description, date
 * and default flag. Each setter writes into the wrapped entity and raises a notification under its
 * own name. One constructor creates a fresh entity; the other adopts a given one without copying
 * it.
 */
using MiteNia.Common.WPF;
using MiteNia.Paie.Service.Data;
using System;
using System.Collections.Generic;

namespace MiteNia.WPF.Paie.ViewModel
{
    public class SettingProfileViewModel : ViewModelBase
    {
        #region commands


        /// <summary>
        /// Set by both constructors; every property dereferences it directly, so it must not be
        /// null.
        /// </summary>
        private SettingProfile _settingprofile;
        public SettingProfile SettingProfile
        {
            get
            {
                return _settingprofile;
            }

            set
            {
                _settingprofile = value;
                // Notifies only under the name SettingProfile, not with the empty name used by the
                // sibling wrappers, so bindings to Id, Designation and the other fields receive no
                // change event from this setter.
                RaisePropertyChanged("SettingProfile");
            }
        }

        public Guid Id
        {
            get
            {
                return _settingprofile.Id;
            }

            set
            {
                _settingprofile.Id = value;
                RaisePropertyChanged("Id");
            }
        }

        public Guid CompanyId
        {
            get
            {
                return _settingprofile.CompanyId;
            }

            set
            {
                _settingprofile.CompanyId = value;
                RaisePropertyChanged("CompanyId");
            }
        }

        public string Designation
        {
            get
            {
                return _settingprofile.Designation;
            }

            set
            {
                _settingprofile.Designation = value;
                RaisePropertyChanged("Designation");
            }
        }

        public string Description
        {
            get
            {
                return _settingprofile.Description;
            }

            set
            {
                _settingprofile.Description = value;
                RaisePropertyChanged("Description");
            }
        }

        public DateTime Date
        {
            get
            {
                return _settingprofile.Date;
            }

            set
            {
                _settingprofile.Date = value;
                RaisePropertyChanged("Date");
            }
        }

        public bool IsDefault
        {
            get
            {
                return _settingprofile.IsDefault;
            }

            set
            {
                _settingprofile.IsDefault = value;
                RaisePropertyChanged("IsDefault");
            }
        }


        #endregion

        #region Initialisation

        /// <summary>
        /// Ignores the dictionary and returns itself; the entity comes only from the constructor.
        /// </summary>
        public override object Initialize(Dictionary<string, object> items)
        {
            return this;
        }

        #endregion

        public SettingProfileViewModel()
        {
            _settingprofile = new SettingProfile();
        }

        public SettingProfileViewModel(SettingProfile settingprofile)
        {
            // Edits made through this view model go into the caller's instance, not into a copy.
            this._settingprofile = settingprofile;
        }
    }
}
