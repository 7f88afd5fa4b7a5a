/*
 * Holds one row of a Damancom listing: an employee's matricule, CNSS number, full name, situation,
 * observation and state. Each setter that stores a backing field raises a change notice with the
 * extra flag set to true.
 */
using MiteNia.Paie.Service.Data;
using MiteNia.Common.WPF;
using System.Windows;
using MiteNia.Paie.Service.Data.Enum;
using MiteNia.WPF.Paie.Helper;

namespace MiteNia.WPF.Paie.ViewModel
{
    class DamancomItemViewModel : ViewModelBase
    {
        private string _matricule;

        public string Matricule
        {
            get { return _matricule; }
            set
            {
                _matricule = value;
                RaisePropertyChanged("Matricule", true);
            }
        }

        private string _cnss;

        public string CNSS
        {
            get { return _cnss; }
            set
            {
                _cnss = value;
                RaisePropertyChanged("CNSS", true);
            }
        }

        private string _fullName;

        public string FullName
        {
            get { return _fullName; }
            set
            {
                _fullName = value;
                RaisePropertyChanged("FullName", true);
            }
        }

        private EmployeeSituationEnum? _situation;

        public EmployeeSituationEnum? Situation
        {
            get { return _situation; }
            set
            {
                _situation = value;
                RaisePropertyChanged("Situation", true);
            }
        }

        /// <summary>
        /// Exposes Situation as a nullable int. Null maps to null both ways, and any other value is
        /// cast between the enum and its number. Setting it goes through Situation, so the notice
        /// that is raised names "Situation".
        /// </summary>
        public int? SituationId
        {
            get { return (int?)Situation; }
            set { Situation = (EmployeeSituationEnum?)value; }
        }

        private string _observation;

        public string Observation
        {
            get { return _observation; }
            set
            {
                _observation = value;
                RaisePropertyChanged("Observation", true);
            }
        }

        private string _state;

        public string State
        {
            get { return _state; }
            set
            {
                _state = value;
                RaisePropertyChanged("State", true);
            }
        }
    }
}
