/*
 * Wraps one service-layer function record for WPF binding. The shape is the same as the department
 * wrapper: pass-through properties notify under their own names, and replacing the record notifies
 * with an empty name. Number prefixes "FN-" to the first six hex digits of the Id. CompanyId here
 * is a non-nullable Guid, so it cannot be cleared.
 */
using MiteNia.Common.WPF;
using System;
using SC = System.Collections.Generic;
using SPD = MiteNia.Paie.Service.Data;

namespace MiteNia.WPF.Paie.ViewModel
{
    public class FunctionViewModel : ViewModelBase
    {
        private SPD.Function _function;

        public new SPD.Function Function
        {
            get => this._function;
            set
            {
                this._function = value;
                // An empty name refreshes every binding, including Number, after the record is
                // swapped.
                base.RaisePropertyChanged(string.Empty);
            }
        }

        /// <summary>
        /// For example, an Id beginning 9a1b2c3d gives "FN-9A1B2C". The "N" format always has 32
        /// characters, so Substring cannot run short.
        /// </summary>
        public string Number => "FN-" + _function.Id.ToString("N").Substring(0, 6).ToUpper();

        public Guid Id
        {
            get => _function.Id;
            set
            {
                _function.Id = value;
                RaisePropertyChanged("Id");
            }
        }

        public string Name
        {
            get => _function.Name;
            set
            {
                _function.Name = value;
                RaisePropertyChanged("Name");
            }
        }

        public string Description
        {
            get => _function.Description;
            set
            {
                _function.Description = value;
                RaisePropertyChanged("Description");
            }
        }

        public Guid CompanyId
        {
            get => _function.CompanyId;
            set
            {
                _function.CompanyId = value;
                RaisePropertyChanged("CompanyId");
            }
        }

        /// <summary>
        /// Returns itself and ignores items; it does not call the base Initialize.
        /// </summary>
        public override object Initialize(System.Collections.Generic.Dictionary<string, object> items)
        {
            return this;
        }

        public FunctionViewModel()
        {
            _function = new SPD.Function();
        }

        public FunctionViewModel(SPD.Function function)
        {
            this._function = function;
        }

    }
}
