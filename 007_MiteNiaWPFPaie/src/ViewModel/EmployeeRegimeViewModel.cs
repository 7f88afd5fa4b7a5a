/*
 * Wraps an EmployeeRegime for display and editing. Id and Name read and write the model directly
 * and raise change notifications, Model exposes the instance itself, and Initialize needs no
 * setup.
 */
using MiteNia.Paie.Service.Data;
using System;
using System.Collections.Generic;

namespace MiteNia.WPF.Paie.ViewModel
{
    public class EmployeeRegimeViewModel : MiteNia.Common.WPF.ViewModelBase
    {

        #region Properties;

        private EmployeeRegime _employeeregime;

        #endregion;

        #region Accessor;

        public EmployeeRegime Model
        {
            get { return _employeeregime; }
        }

        /// <summary>
        /// The "N" format gives 32 hex digits without hyphens, and the first six are upper-cased,
        /// so an Id beginning 3f2a9c yields RG-3F2A9C. Setting Id raises only Id, not Number.
        /// </summary>
        public string Number { get { return "RG-" + Id.ToString("N").Substring(0, 6).ToUpper(); } }
            
        
        public Guid Id 
        {
            get { return _employeeregime.Id; }
            set { _employeeregime.Id = value;RaisePropertyChanged();}
        }
        
        public string Name 
        {
            get { return _employeeregime.Name; }
            set { _employeeregime.Name = value;RaisePropertyChanged();}
        }
        

        #endregion;

        #region Méthodes de la classe;

        public override object Initialize(Dictionary<string, object> items)
        {
            return this;
        }

        #endregion;

        #region Constructeurs;

        public EmployeeRegimeViewModel()
        {
            this._employeeregime = new EmployeeRegime();

        }

        public EmployeeRegimeViewModel(EmployeeRegime employeeregime)
        {
            this._employeeregime = employeeregime;
        }

        #endregion;
    }
}
