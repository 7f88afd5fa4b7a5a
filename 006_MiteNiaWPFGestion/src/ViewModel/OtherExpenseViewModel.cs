/*
 * Wraps one OtherExpense entity for binding; every property reads and writes straight through to
 * that entity, so edits change the same object the list view model later passes to the service.
 * ActionId and TypeId expose enum fields as ints by casting both ways; for example, setting
 * ActionId to 1 stores (ActionEnum)1.
 */
using MiteNia.Common.Log;
using MiteNia.Common.WPF;
using MiteNia.Gestion.Service.Data;
using MiteNia.Gestion.Service.Data.Enum;

namespace MiteNia.WPF.Gestion.ViewModel
{
    public class OtherExpenseViewModel : ViewModelBase
    {
        #region properties

        private OtherExpense _otherexpense;
        /// <summary>
        /// Returns the wrapped instance itself, which is what the list's Save sends to the service.
        /// </summary>
        public OtherExpense OtherExpense => _otherexpense;

        public int Id
        {
            get { return _otherexpense.Id; }
            set
            {
                _otherexpense.Id = value;
                RaisePropertyChanged(nameof(Id), false);
            }
        }

        public string Name
        {
            get { return _otherexpense.Name; }
            set
            {
                _otherexpense.Name = value;
                RaisePropertyChanged(nameof(Name), false);
            }
        }

        public int ActionId
        {
            // Cast to int so the view can bind enum values as plain numbers; the setter casts
            // back.
            get { return (int)_otherexpense.ActionId; }
            set
            {
                _otherexpense.ActionId = (ActionEnum)value;
                RaisePropertyChanged(nameof(ActionId), false);
            }
        }

        public int? TavId
        {
            get { return _otherexpense.TavId; }
            set
            {
                _otherexpense.TavId = value;
                RaisePropertyChanged(nameof(TavId), false);
            }
        }
        
        public int TypeId
        {
            get { return (int)_otherexpense.TypeId; }
            set
            {
                _otherexpense.TypeId = (TaxeTypeEnum)value;
                RaisePropertyChanged(nameof(TypeId), false);
            }
        }

        public double Value
        {
            get { return _otherexpense.Value; }
            set
            {
                _otherexpense.Value = value;
                RaisePropertyChanged(nameof(Value), false);

            }
        }

        #endregion properties

        #region Methods

        public OtherExpenseViewModel()
        {
            // Used for rows added from the list, starting from a new, unsaved entity.
            _otherexpense = new OtherExpense();
        }

        public OtherExpenseViewModel(OtherExpense otherexpense)
        {
            // Keeps the caller's instance, so property edits are applied to the object loaded by
            // the list.
            _otherexpense = otherexpense;
        }

        #endregion methods
    }
}
