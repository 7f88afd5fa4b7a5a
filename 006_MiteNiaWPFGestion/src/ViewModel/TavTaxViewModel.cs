/*
 * Wraps a TavTax model for binding: Id, Name and Value read and write the wrapped instance and
 * raise change notification, and FullName and ShortName are display strings computed from Name and
 * Value.
 */
using MiteNia.Common.Util;
using MiteNia.Common.WPF;
using MiteNia.Gestion.Service.Data;
using System.Collections.Generic;

namespace MiteNia.WPF.Gestion.ViewModel
{
    public class TavTaxViewModel : ViewModelBase
    {
        TavTax _tavtax;
        #region Properties
        public RelayCommand NewCommand { get; set; }
        public RelayCommand AddCommand { get; set; }
        public RelayCommand EditCommand { get; set; }
        /// <summary>
        /// Exposes the wrapped instance itself, so the property setters change the same object that
        /// was passed to the constructor.
        /// </summary>
        public TavTax TavTax { get => _tavtax; }
        public int Id
        {
            get { return _tavtax.Id; }
            set
            {
                _tavtax.Id = value;
                RaisePropertyChanged(nameof(Id));
            }
        }
        public string Name
        {
            get { return _tavtax.Name; }
            set
            {
                _tavtax.Name = value;
                RaisePropertyChanged(nameof(Name));
            }
        }
        /// <summary>
        /// Formats Value with two decimals in the current culture; for example, Name "TVA" with
        /// Value 20 gives "TVA - 20.00 %" under an English culture. The empty setter lets a two-way
        /// binding write without effect.
        /// </summary>
        public string FullName
        {
            get
            { return $"{_tavtax.Name} - {_tavtax.Value:N2} %";}
            set
            {
            }
        }
        public string ShortName
        {
            get
            { return $"{_tavtax.Value:N2} %"; }
            set
            {
            }
        }

        public double Value
        {
            get { return _tavtax.Value; }
            set
            {
                _tavtax.Value = value;
                RaisePropertyChanged(nameof(Value));
            }
        }

        #endregion

        #region Consructor

        public TavTaxViewModel()
        {
            _tavtax = new TavTax();
        }
        public TavTaxViewModel(TavTax tavTax)
        {
            _tavtax = tavTax;
        }

        #endregion

        #region Method

        /// <summary>
        /// Creates no commands, so the three command properties stay null unless they are assigned
        /// from outside.
        /// </summary>
        public override object Initialize(Dictionary<string, object> items)
        {
            return this;
        }
        #endregion
    }
}
