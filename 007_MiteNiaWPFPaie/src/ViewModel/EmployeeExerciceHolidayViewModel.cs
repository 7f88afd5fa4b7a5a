/*
 * Wraps one employee's holiday record for a single exercise so a WPF view can bind to it. Every
 * scalar property reads and writes straight through to the wrapped EmployeeExerciceHoliday and
 * raises a change notification. The computed Balance is re-announced whenever one of its three
 * inputs changes. A separate Details list of bulletin-level holiday view models can be attached
 * and replaced as a whole.
 */
using MiteNia.Common.WPF;
using MiteNia.Paie.Service.Data;
using System;
using System.Collections.Generic;

namespace MiteNia.WPF.Paie.ViewModel
{
    public class EmployeeExerciceHolidayViewModel : ViewModelBase
    {
        /// <summary>
        /// Backing entity for all scalar properties; both constructors set it, so the getters and
        /// setters never see it unset. The second constructor keeps the caller's instance, so edits
        /// here change that same object.
        /// </summary>
        private EmployeeExerciceHoliday _employeeexerciceholiday;
        public RelayCommand NewCommand { get; set; }
        public RelayCommand AddCommand { get; set; }
        public RelayCommand EditCommand { get; set; }

        private List<EmployeeBulletinHolidayViewModel> _details;
        public EmployeeExerciceHoliday EmployeeExerciceHoliday => _employeeexerciceholiday;

        public System.Guid Id
        {
            get
            {
                return _employeeexerciceholiday.Id;
            }
            set
            {
                _employeeexerciceholiday.Id = value;
                RaisePropertyChanged(nameof(Id), false);
            }
        }
        public System.Guid ExerciceId
        {
            get
            {
                return _employeeexerciceholiday.ExerciceId;
            }
            set
            {
                _employeeexerciceholiday.ExerciceId = value;
                RaisePropertyChanged(nameof(ExerciceId), false);
            }
        }
        public System.Guid EmployeeId
        {
            get
            {
                return _employeeexerciceholiday.EmployeeId;
            }
            set
            {
                _employeeexerciceholiday.EmployeeId = value;
                RaisePropertyChanged(nameof(EmployeeId), false);
            }
        }
        public double LastYearHave
        {
            get
            {
                return _employeeexerciceholiday.LastYearHave;
            }
            set
            {
                // Balance has no setter of its own, so LastYearHave, Taken and Acquired each raise
                // it explicitly, or a bound balance would show a stale value.
                _employeeexerciceholiday.LastYearHave = value;
                RaisePropertyChanged(nameof(LastYearHave), false);
                RaisePropertyChanged(nameof(Balance), false);

            }
        }
        public double Taken
        {
            get
            {
                return _employeeexerciceholiday.Taken;
            }
            set
            {
                _employeeexerciceholiday.Taken = value;
                RaisePropertyChanged(nameof(Taken), false);
                RaisePropertyChanged(nameof(Balance), false);
            }
        }
        public double Acquired
        {
            get
            {
                return _employeeexerciceholiday.Acquired;
            }
            set
            {
                _employeeexerciceholiday.Acquired = value;
                RaisePropertyChanged(nameof(Acquired), false);
                RaisePropertyChanged(nameof(Balance), false);
            }
        }
        public System.Guid? LastExerciceHolidayId
        {
            get
            {
                return _employeeexerciceholiday.LastExerciceHolidayId;
            }
            set
            {
                _employeeexerciceholiday.LastExerciceHolidayId = value;
                RaisePropertyChanged(nameof(LastExerciceHolidayId), false);
            }
        }
        public Employee Employee
        {
            get
            {
                return _employeeexerciceholiday.Employee;
            }
            set
            {
                _employeeexerciceholiday.Employee = value;
                RaisePropertyChanged(nameof(Employee), false);
            }
        }

        /// <summary>
        /// Days still available: for example Acquired 18, LastYearHave 4 and Taken 10 give 18 + 4 -
        /// 10 = 12. It is recomputed on every read.
        /// </summary>
        public double Balance =>  Acquired +  LastYearHave - Taken;

        /// <summary>
        /// Replacing the list raises one notification; adding to or removing from the same List
        /// instance raises none.
        /// </summary>
        public List<EmployeeBulletinHolidayViewModel> Details
        {
            get
            {
                return _details;
            }
            set
            {
                _details = value;
                RaisePropertyChanged(nameof(Details), true);
            }
        }   
        /// <summary>
        /// Ignores the supplied items and returns the instance unchanged.
        /// </summary>
        public override object Initialize(Dictionary<string, object> items)
        {
            return this;

        }
        public EmployeeExerciceHolidayViewModel()
        {
            _employeeexerciceholiday = new EmployeeExerciceHoliday() { };
        }
        public EmployeeExerciceHolidayViewModel(EmployeeExerciceHoliday employeeexerciceholiday)
        {
            this._employeeexerciceholiday = employeeexerciceholiday;
        }
    }
}
