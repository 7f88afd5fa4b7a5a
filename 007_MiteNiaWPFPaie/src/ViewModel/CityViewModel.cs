/*
 * Wraps a City entity so WPF bindings can read and edit its Id and Name, raising a change
 * notification on each set and deriving a short display number from the Id.
 */
using MiteNia.Common.WPF;
using MiteNia.Paie.Service.Data;
using System;
using System.Collections.Generic;

namespace MiteNia.WPF.Paie.ViewModel
{
    public class CityViewModel : ViewModelBase
    {
        private City _city;
        /// <summary>
        /// Passes an empty property name, which under the INotifyPropertyChanged convention means
        /// every property may have changed, so bindings refresh after the whole entity is swapped.
        /// </summary>
        public City City { get { return _city; } set { _city = value; RaisePropertyChanged(string.Empty, true); } }
        /// <summary>
        /// The "N" format gives 32 hex digits without hyphens; the first six are uppercased, so an
        /// Id starting 3f2a9c… shows as "VL-3F2A9C".
        /// </summary>
        public String Number => "VL-" + Id.ToString("N").Substring(0, 6).ToUpper();
        public Guid Id
        {
            get { return _city.Id; }
            set
            {
                _city.Id = value;
                RaisePropertyChanged("Id");
            }
        }
        public string Name
        {
            get { return _city.Name; }
            set
            {
                _city.Name = value;
                RaisePropertyChanged("Name");
            }
        }
        public override object Initialize(Dictionary<string, object> items)
        {
            return this;
        }
        public CityViewModel()
        {
            _city = new City();
        }
        /// <summary>
        /// Keeps the given instance rather than a copy, so edits write straight into the caller's
        /// City; a null city makes Id and Name throw.
        /// </summary>
        public CityViewModel(City city)
        {
            _city = city;
        }
    }
}
