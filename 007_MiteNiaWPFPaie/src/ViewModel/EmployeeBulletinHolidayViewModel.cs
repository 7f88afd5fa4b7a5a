/*
 * Wraps an EmployeeBulletinHoliday record for data binding. Every property reads and writes the
 * wrapped record directly, so edits land on the instance given to the constructor. Raison/RaisonId
 * and Type/TypeId each expose one stored field, once as an enum and once as an int. The Start and
 * End setters recompute TypeEnabled, which forces a whole-day type when the dates differ, and
 * Taken derives the day count from the type and the dates.
 */
using System;
using System.Collections.Generic;
using MiteNia.Common.WPF;
using MiteNia.Paie.Service.Data.Enum;

namespace MiteNia.WPF.Paie.ViewModel
{
    public class EmployeeBulletinHolidayViewModel : ViewModelBase
    {
        #region Private Members

        private bool _typeEnabled;

        #endregion

        #region Public Properties

        public RelayCommand NewCommand { get; set; }
        public RelayCommand AddCommand { get; set; }
        public RelayCommand EditCommand { get; set; }
        public DateTime DisplayDateStart { get; set; }
        public DateTime DisplayDateEnd { get; set; }

        /// <summary>
        /// Replacing the record raises a change with an empty name, so every bound property rereads
        /// from the new instance.
        /// </summary>
        public MiteNia.Paie.Service.Data.EmployeeBulletinHoliday EmployeeBulletinHoliday
        {
            get => _employeebulletinholiday;
            set
            {
                _employeebulletinholiday = value; 
                RaisePropertyChanged(string.Empty);
            }
        }

        public Guid Id
        {
            get => _employeebulletinholiday.Id;
            set
            {
                _employeebulletinholiday.Id = value;
                RaisePropertyChanged(nameof(Id));
            }
        }

        public Guid BulletinId
        {
            get => _employeebulletinholiday.BulletinId;
            set
            {
                _employeebulletinholiday.BulletinId = value;
                RaisePropertyChanged(nameof(BulletinId));
            }
        }

        public Guid? HolidayId
        {
            get => _employeebulletinholiday.HolidayId;
            set
            {
                _employeebulletinholiday.HolidayId = value;
                RaisePropertyChanged(nameof(HolidayId));
            }
        }

        public HolidayRaisonEnum? Raison
        {
            get => _employeebulletinholiday.RaisonId;
            set
            {
                _employeebulletinholiday.RaisonId = value;
                RaisePropertyChanged(nameof(Raison));
            }
        }

        public int? RaisonId
        {
            // Casts the stored enum to int and keeps null as null; its setter notifies only
            // RaisonId, not Raison.
            get => _employeebulletinholiday.RaisonId.HasValue ? (int)_employeebulletinholiday.RaisonId : (int?) null;
            set
            {
                _employeebulletinholiday.RaisonId = value.HasValue ? (HolidayRaisonEnum)value : (HolidayRaisonEnum?)null;
                RaisePropertyChanged(nameof(RaisonId));
            }
        }

        public DateTime Start
        {
            get => _employeebulletinholiday.Start;
            set
            {
                _employeebulletinholiday.Start = value;
                // Compares against End's current value, so setting Start before End uses the old
                // End when deciding TypeEnabled.
                TypeEnabled = Start == End;
                RaisePropertyChanged(nameof(Start));
            }
        }

        public DateTime End
        {
            get => _employeebulletinholiday.End;
            set
            {
                _employeebulletinholiday.End = value;
                TypeEnabled = Start == End;
                RaisePropertyChanged(nameof(End));
            }
        }

        public int? TypeId
        {
            get => _employeebulletinholiday.TypeId.HasValue ? (int)_employeebulletinholiday.TypeId : (int?)null;
            set
            {
                // A null int clears the type; any other value is cast straight to HolidayTypeEnum
                // without a range check.
                _employeebulletinholiday.TypeId = value.HasValue ? (HolidayTypeEnum)value : (HolidayTypeEnum?)null;
                RaisePropertyChanged(nameof(TypeId));
            }
        }

        public HolidayTypeEnum? Type
        {
            get => _employeebulletinholiday.TypeId;
            set
            {
                _employeebulletinholiday.TypeId = value;
                RaisePropertyChanged(nameof(Type));
                // Notifies TypeId as well, because both properties read the same stored field.
                RaisePropertyChanged(nameof(TypeId));
            }
        }

        public bool TypeEnabled
        {
            get => _typeEnabled;
            set
            {
                _typeEnabled = value;
                // Turning type choice off forces a whole day, so a multi-day entry never keeps a
                // half-day type.
                if (!value)
                    Type = HolidayTypeEnum.WholeDay;

                RaisePropertyChanged(nameof(TypeEnabled));
            }
        }

        /// <summary>
        /// Morning or Afternoon counts 0.5 whatever the dates; otherwise equal dates count 1 and
        /// different dates count End minus Start in days, so the 3rd to the 5th gives 2; time parts
        /// make the result fractional; Taken raises no change notification of its own.
        /// </summary>
        public double Taken
        {
            get
            {
                double taken = 0;
                if(Type == HolidayTypeEnum.Morning ||
                Type == HolidayTypeEnum.Afternoon)
                {
                    taken += 0.5;
                }
                else
                {
                    if(Start == End)
                        taken += 1;
                    else
                        taken += (End - Start).TotalDays;
                }
                return taken;
            }
        }
        private MiteNia.Paie.Service.Data.EmployeeBulletinHoliday _employeebulletinholiday;
        #endregion

        public override object Initialize(Dictionary<string, object> items)
        {
            // Ignores items and returns this instance unchanged.
            return this;
        }

        public EmployeeBulletinHolidayViewModel()
        {
            // Creates an empty record so the property getters always have something to read.
            _employeebulletinholiday = new MiteNia.Paie.Service.Data.EmployeeBulletinHoliday();
        }

        public EmployeeBulletinHolidayViewModel(MiteNia.Paie.Service.Data.EmployeeBulletinHoliday employeebulletinholiday)
        {
            // Keeps the given instance itself rather than a copy, so the caller sees every edit
            // made through this view model.
            _employeebulletinholiday = employeebulletinholiday;
        }

    }
}
