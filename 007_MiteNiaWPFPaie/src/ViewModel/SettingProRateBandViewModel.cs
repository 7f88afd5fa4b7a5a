/*
 * Wraps a SettingProRateBand model for WPF binding: each property reads and writes straight
 * through to the wrapped model and raises a change notification, always with false as the second
 * argument. Model returns the wrapped object, so property edits apply to it directly. The
 * parameterless constructor wraps a freshly created model and the other wraps an existing one.
 * Initialize ignores its items and returns the instance.
 */
using MiteNia.Common.WPF;
using MiteNia.Paie.Service.Data;
using System.Collections.Generic;

namespace MiteNia.WPF.Paie.ViewModel
{
    public class SettingProRateBandViewModel : ViewModelBase
    {
        /// <summary>
        /// Set only by the constructors and used by every property.
        /// </summary>
        private SettingProRateBand _settingprorateband;
        public SettingProRateBand Model => _settingprorateband;

        public System.Guid Id
        {
          get
          {
              return _settingprorateband.Id;
          }
          set
          {
              _settingprorateband.Id = value;
              RaisePropertyChanged(nameof(Id), false);
          }
        }
        /// <summary>
        /// Passed through without any check against Rate or other bands.
        /// </summary>
        public double Max
        {
          get
          {
              return _settingprorateband.Max;
          }
          set
          {
              _settingprorateband.Max = value;
              RaisePropertyChanged(nameof(Max), false);
          }
        }
        public double Rate
        {
          get
          {
              return _settingprorateband.Rate;
          }
          set
          {
              _settingprorateband.Rate = value;
              RaisePropertyChanged(nameof(Rate), false);
          }
        }
        /// <summary>
        /// ProfileId and RegimeId are stored as given; nothing here checks that they refer to
        /// existing records.
        /// </summary>
        public System.Guid ProfileId
        {
          get
          {
              return _settingprorateband.ProfileId;
          }
          set
          {
              _settingprorateband.ProfileId = value;
              RaisePropertyChanged(nameof(ProfileId), false);
          }
        }
        public System.Guid RegimeId
        {
          get
          {
              return _settingprorateband.RegimeId;
          }
          set
          {
              _settingprorateband.RegimeId = value;
              RaisePropertyChanged(nameof(RegimeId), false);
          }
        }


        /// <summary>
        /// Has nothing to prepare, so it returns the instance unchanged.
        /// </summary>
        public override object Initialize(Dictionary<string, object> items)
        {
            return this;
        }

        public SettingProRateBandViewModel()
        {
          // Sets no values itself; any defaults come from the model's own constructor.
          _settingprorateband = new SettingProRateBand();
        }

        public SettingProRateBandViewModel(SettingProRateBand settingprorateband)
        {
          // Wraps the given model, so edits here reach the caller's object.
          _settingprorateband = settingprorateband;
        }
    }
}
