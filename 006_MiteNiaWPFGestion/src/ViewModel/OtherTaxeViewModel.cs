/*
 * Wraps one OtherTaxe for binding: every property reads and writes straight through to the wrapped
 * object, so OtherTaxe always holds the current edits and is what the list view model sends to the
 * server.
 */
using MiteNia.Common.WPF;
using MiteNia.Gestion.Service.Data;
using MiteNia.Gestion.Service.Data.Enum;
using System.Collections.Generic;

namespace MiteNia.WPF.Gestion.ViewModel
{
    public class OtherTaxeViewModel : ViewModelBase
    {

        private OtherTaxe _othertaxe;
        public OtherTaxe OtherTaxe => _othertaxe;

        #region public Members

        public int Id { get => _othertaxe.Id; set { _othertaxe.Id = value; RaisePropertyChanged(nameof(Id)); } }
        public string Name { get => _othertaxe.Name; set { _othertaxe.Name = value; RaisePropertyChanged(nameof(Name)); } }
        public TaxeTypeEnum TypeId { get => _othertaxe.TypeId; set { _othertaxe.TypeId = value; RaisePropertyChanged(nameof(TypeId)); } }
        /// <summary>
        /// A second view of the same TypeId field as an int, for the combo box bound to values 0
        /// and 1; setting it raises only "Type", not "TypeId".
        /// </summary>
        public int Type { get => (int)_othertaxe.TypeId; set { _othertaxe.TypeId = (TaxeTypeEnum)value; RaisePropertyChanged(nameof(Type)); } }
        public double Value { get => _othertaxe.Value; set { _othertaxe.Value = value; RaisePropertyChanged(nameof(Value)); } }  

        #endregion

        #region Override Methods

        public override object Initialize(Dictionary<string, object> items)
        {
            return this;
        }

        #endregion

        #region Constructor

        public OtherTaxeViewModel()
        {
            _othertaxe = new OtherTaxe();
        }

        public OtherTaxeViewModel(OtherTaxe othertaxe)
        {
            // Keeps the passed reference, so edits change the caller's object; a null argument
            // makes every property throw on access.
            _othertaxe = othertaxe;
        }

        #endregion
    }
}
