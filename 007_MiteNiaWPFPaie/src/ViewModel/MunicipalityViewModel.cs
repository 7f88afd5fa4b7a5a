/*
 * Wraps one service-layer municipality record for binding. The properties pass straight through to
 * the record and raise their own names. Replacing the record raises an empty name so all bindings
 * refresh. Number prefixes "CO-" to the first six uppercase hex digits of the Id. CityId and the
 * City object are exposed as separate properties, and setting one here does not update the other.
 */
using MiteNia.Common.WPF;
using System;
using SC = System.Collections.Generic;
using SPD = MiteNia.Paie.Service.Data;

namespace MiteNia.WPF.Paie.ViewModel
{
    public class MunicipalityViewModel : ViewModelBase
    {
        private SPD.Municipality _municipality;

        public new SPD.Municipality Municipality
        {
            get => this._municipality;
            set
            {
                this._municipality = value;
                // Unlike the department and function wrappers, this call passes a second argument
                // of true to RaisePropertyChanged.
                base.RaisePropertyChanged(string.Empty, true);
            }
        }

        /// <summary>
        /// For example, an Id starting 0c7e55aa gives "CO-0C7E55".
        /// </summary>
        public string Number => "CO-" + _municipality.Id.ToString("N").Substring(0, 6).ToUpper();

        public Guid Id
        {
            get => _municipality.Id;
            set
            {
                _municipality.Id = value;
                RaisePropertyChanged("Id");
            }
        }

        public string Name
        {
            get => _municipality.Name;
            set
            {
                _municipality.Name = value;
                RaisePropertyChanged("Name");
            }
        }

        public string Code
        {
            get => _municipality.Code;
            set
            {
                _municipality.Code = value;
                RaisePropertyChanged("Code");
            }
        }

        /// <summary>
        /// Writing CityId changes only the stored key. City keeps whatever object it held.
        /// </summary>
        public Guid CityId
        {
            get => _municipality.CityId;
            set
            {
                _municipality.CityId = value;
                RaisePropertyChanged("CityId");
            }
        }

        public SPD.City City
        {
            get => _municipality.City;
            set
            {
                _municipality.City = value;
                RaisePropertyChanged("City");
            }
        }

        /// <summary>
        /// Returns itself; items are ignored.
        /// </summary>
        public override object Initialize(System.Collections.Generic.Dictionary<string, object> items)
        {
            return this;
        }

        public MunicipalityViewModel()
        {
            _municipality = new SPD.Municipality();
        }

        public MunicipalityViewModel(SPD.Municipality municipality)
        {
            this._municipality = municipality;
        }

    }
}
