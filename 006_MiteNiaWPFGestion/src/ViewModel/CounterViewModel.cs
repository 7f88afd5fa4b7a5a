/*
 * Binds a Counter record to views. Every property reads and writes through to the wrapped Counter
 * and raises a change notification. TypeId exposes the counter type as ItemsEnum, and Type exposes
 * the same field as an int, so views get two bindings to one value. Current, Prefix and the
 * nullable exercise and company ids pass through unchanged.
 */
using MiteNia.Common.WPF;
using MiteNia.Gestion.Service.Data;
using MiteNia.Gestion.Service.Data.Enum;
using System;
using System.Collections.Generic;

namespace MiteNia.WPF.Gestion.ViewModel
{
    public class CounterViewModel : ViewModelBase
    {
        #region Propietes
        #region Objets

        /// <summary>
        /// This is the backing record, shared by reference with the constructor's caller. Each
        /// property below delegates to it.
        /// </summary>
        private Counter _counter;
        public Counter Counter { get => _counter; }

        #endregion

        #region Caracteristiques
        public int Id
        {
            get
            {
                return _counter.Id;
            }
            set
            {
                _counter.Id = value;
                RaisePropertyChanged(nameof(Id));
            }
        }


        public ItemsEnum TypeId
        {
            get
            {
                return _counter.TypeId;
            }
            set
            {
                _counter.TypeId = value;
                RaisePropertyChanged(nameof(TypeId));
            }
        }


        /// <summary>
        /// This is an integer view of TypeId for controls that bind numbers. The cast works both
        /// ways, so setting 3 stores (ItemsEnum)3 whether or not the enum names that value. The
        /// notification is raised under TypeId, so bindings on TypeId see the change.
        /// </summary>
        public int Type
        {
            get
            {
                return (int)_counter.TypeId;
            }
            set
            {
                _counter.TypeId = (ItemsEnum)value;
                RaisePropertyChanged(nameof(TypeId));
            }
        }


        public int Current
        {
            get
            {
                return _counter.Current;
            }
            set
            {
                _counter.Current = value;
                RaisePropertyChanged(nameof(Current));
            }
        }


        /// <summary>
        /// Being nullable, a counter can carry no exercise; null is stored as given.
        /// </summary>
        public int? ExerciceId
        {
            get
            {
                return _counter.ExerciceId;
            }
            set
            {
                _counter.ExerciceId = value;
                RaisePropertyChanged(nameof(ExerciceId));
            }
        }


        /// <summary>
        /// Nullable like ExerciceId, so a counter may have no company.
        /// </summary>
        public int? CompanyId
        {
            get
            {
                return _counter.CompanyId;
            }
            set
            {
                _counter.CompanyId = value;
                RaisePropertyChanged(nameof(CompanyId));
            }
        }


        public string Prefix
        {
            get
            {
                return _counter.Prefix;
            }
            set
            {
                _counter.Prefix = value;
                RaisePropertyChanged(nameof(Prefix));
            }
        }


        #endregion

        #endregion

        #region Constructeurs
        /// <summary>
        /// Creates a fresh Counter so the properties have a backing object.
        /// </summary>
        public CounterViewModel()
        {
            _counter = new Counter();

        }

        public CounterViewModel(Counter counter)
        {
            _counter = counter;

        }
        #endregion

        #region Initalize
        /// <summary>
        /// Ignores the dictionary and returns this instance.
        /// </summary>
        public override object Initialize(Dictionary<string, object> items)
        {
            
            return this;
        }
        #endregion

    }
}
