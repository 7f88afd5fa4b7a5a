/*
 * Wraps an EmployeeTag for list display and editing, passing Id and Name through to the model. The
 * Selected flag lives only in this view model, so ticking a tag leaves the EmployeeTag itself
 * unchanged.
 */
using MiteNia.Paie.Service.Data;
using System;
using System.Collections.Generic;

namespace MiteNia.WPF.Paie.ViewModel
{
    public class EmployeeTagViewModel : MiteNia.Common.WPF.ViewModelBase
    {

        #region Properties;

        private EmployeeTag _employeetag;
        private bool _selected;

        public MiteNia.Common.WPF.RelayCommand NewCommand { get; set; }
        public MiteNia.Common.WPF.RelayCommand AddCommand { get; set; }
        public MiteNia.Common.WPF.RelayCommand EditCommand { get; set; }


        #endregion;

        #region Accessor;

        public EmployeeTag Model { 
            get { 
                return _employeetag; 
            } 
        }
        public bool Selected
        {
            get
            {
                return _selected;   
            }
            set
            {
                _selected = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Built from the first six hex digits of the Id's "N" form, upper-cased after the ET-
        /// prefix, so an Id starting 0b7e41 gives ET-0B7E41. No change is raised for it when Id is
        /// set.
        /// </summary>
        public string Number { get { return "ET-" + Id.ToString("N").Substring(0,6).ToUpper(); } }
        
        public Guid Id 
        {
            get { return _employeetag.Id; }
            set { _employeetag.Id = value;RaisePropertyChanged();}
        }
        
        public string Name 
        {
            get { return _employeetag.Name; }
            set { _employeetag.Name = value;RaisePropertyChanged();}
        }
        

        #endregion;

        #region Méthodes de la classe;

        public override object Initialize(Dictionary<string, object> items)
        {
            return this;
        }

        #endregion;

        #region Constructeurs;

        public EmployeeTagViewModel()
        {
            this._employeetag = new EmployeeTag();

        }

        public EmployeeTagViewModel(EmployeeTag employeetag)
        {
            this._employeetag = employeetag;
        }

        #endregion;
    }
}
