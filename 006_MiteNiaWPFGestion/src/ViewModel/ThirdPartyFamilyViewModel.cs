/*
 * Wraps one ThirdPartyFamily for a row of the family list and passes reads and writes of Id, Name
 * and the type straight to the model, which the ThirdPartyFamily property exposes for saving.
 * TypeId and Type are two views of the same model field, one as an int and one as the enum.
 * Setting either one changes both, but only raises a notification under its own name.
 */
using MiteNia.Common.WPF;
using MiteNia.Gestion.Service.Data;
using MiteNia.Gestion.Service.Data.Enum;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;


namespace MiteNia.WPF.Gestion.ViewModel
{
    public class ThirdPartyFamilyViewModel : ViewModelBase
    {

        private ThirdPartyFamily _thirdpartyfamily;

        public ThirdPartyFamily ThirdPartyFamily => _thirdpartyfamily;

        #region Custom Properties
        public int Id
        {
            get
            {
                return _thirdpartyfamily.Id;
            }
            set
            {
                _thirdpartyfamily.Id = value;
                RaisePropertyChanged("Id", false);
            }
        }
        public string Name
        {
            get
            {
                return _thirdpartyfamily.Name;
            }
            set
            {
                _thirdpartyfamily.Name = value;
                RaisePropertyChanged("Name", false);
            }
        }
        public int TypeId
        {
            get
            {
                // The cast maps any int to the enum without checking that a named member exists.
                return (int)_thirdpartyfamily.TypeId;
            }
            set
            {
                _thirdpartyfamily.TypeId = (ThirdPartyFamilyTypeEnum)value;
                RaisePropertyChanged("TypeId", false);
            }
        }


        public ThirdPartyFamilyTypeEnum Type
        {
            get
            {
                return _thirdpartyfamily.TypeId;
            }
            set
            {
                _thirdpartyfamily.TypeId = value;
                RaisePropertyChanged("Type", false);
            }
        }

        #endregion

        public override object Initialize(Dictionary<string, object> items)
        {
            return this;
        }
        public ThirdPartyFamilyViewModel()
        {
            _thirdpartyfamily = new ThirdPartyFamily();
        }
        /// <summary>
        /// The given model is held, not copied, so edits made here change the same object that the
        /// list view model later sends to the service.
        /// </summary>
        public ThirdPartyFamilyViewModel(ThirdPartyFamily thirdpartyfamily)
        {
            _thirdpartyfamily = thirdpartyfamily;
        }
    }
}
