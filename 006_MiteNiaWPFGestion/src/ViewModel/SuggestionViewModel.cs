using MiteNia.Common.WPF;
using MiteNia.Gestion.Service.Data;
using System;

namespace MiteNia.WPF.Gestion.ViewModel
{
    /// <summary>
    /// One product the customer already bought, with the prices of that sale; the user ticks the
    /// ones to add to the document.
    /// </summary>
    public class SuggestionViewModel : ViewModelBase
    {
        private readonly Suggestion _suggestion;
        private bool _isSelected;

        public bool IsSelected { get => _isSelected; set { _isSelected = value; RaisePropertyChanged(); } }
        public int ProductId => _suggestion.ProductId;
        public string Designation => _suggestion.Designation;
        public DateTime Date => _suggestion.Date;
        public double WithoutTaxUnitPrice => _suggestion.WithoutTaxUnitPrice;
        public double UnitPrice => _suggestion.UnitPrice;
        public int? TavId => _suggestion.TavId;

        public SuggestionViewModel() : this(new Suggestion()) { }
        public SuggestionViewModel(Suggestion suggestion)
        {
            _suggestion = suggestion;
        }
    }
}
