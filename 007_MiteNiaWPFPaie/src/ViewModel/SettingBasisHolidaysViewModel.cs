/*
 * Wraps a SettingBasisHolidays model for WPF binding: each property reads and writes straight
 * through to the wrapped model and raises a change notification, always with false as the second
 * argument. Model returns the wrapped object, so edits made through the properties show up in it.
 * The parameterless constructor starts a new model dated today, while the other wraps an existing
 * one. Initialize ignores its items and returns the instance.
 */
using MiteNia.Common.WPF;
using MiteNia.Paie.Service.Data;
using System;
using System.Collections.Generic;

namespace MiteNia.WPF.Paie.ViewModel
{
    public class SettingBasisHolidaysViewModel : ViewModelBase
    {
        /// <summary>
        /// Set only by the constructors; every property goes through it.
        /// </summary>
        private SettingBasisHolidays _settingbasisholidays;
        public SettingBasisHolidays Model => _settingbasisholidays;

        public System.Guid Id
        {
          get
          {
              return _settingbasisholidays.Id;
          }
          set
          {
              _settingbasisholidays.Id = value;
              RaisePropertyChanged(nameof(Id), false);
          }
        }
        public System.Guid ExerciceId
        {
          get
          {
              return _settingbasisholidays.ExerciceId;
          }
          set
          {
              _settingbasisholidays.ExerciceId = value;
              RaisePropertyChanged(nameof(ExerciceId), false);
          }
        }
        public System.DateTime StartDate
        {
          get
          {
              return _settingbasisholidays.StartDate;
          }
          set
          {
              _settingbasisholidays.StartDate = value;
              RaisePropertyChanged(nameof(StartDate), false);
          }
        }
        /// <summary>
        /// Optional: null means no end date is set.
        /// </summary>
        public Nullable<DateTime> EndDate
        {
          get
          {
              return _settingbasisholidays.EndDate;
          }
          set
          {
              _settingbasisholidays.EndDate = value;
              RaisePropertyChanged(nameof(EndDate), false);
          }
        }
        public string Label
        {
          get
          {
              return _settingbasisholidays.Label;
          }
          set
          {
              _settingbasisholidays.Label = value;
              RaisePropertyChanged(nameof(Label), false);
          }
        }


        /// <summary>
        /// Needs no setup, since the constructors already hold the model.
        /// </summary>
        public override object Initialize(Dictionary<string, object> items)
        {
            return this;
        }

        public SettingBasisHolidaysViewModel()
        {
          // New entries start on today's date at midnight, as DateTime.Today gives.
          _settingbasisholidays = new SettingBasisHolidays(){StartDate=DateTime.Today};
        }

        public SettingBasisHolidaysViewModel(SettingBasisHolidays settingbasisholidays)
        {
          // Keeps the given model, so changes made here are seen by whoever passed it in.
          _settingbasisholidays = settingbasisholidays;
        }
    }
}
