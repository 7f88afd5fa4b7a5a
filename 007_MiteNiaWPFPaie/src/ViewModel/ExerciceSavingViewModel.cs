/*
 * Exposes one ExerciceSaving record to WPF bindings. Every field property reads from and writes
 * straight to the wrapped entity, so the view model holds no copy of the values. Field setters
 * raise PropertyChanged with their own name, while swapping the whole entity raises it with an
 * empty name so that every binding re-reads.
 */
using System;
using System.Collections.Generic;
using MiteNia.Paie.Service.Data;
using MiteNia.Common.WPF;
using System.ComponentModel.DataAnnotations;

namespace MiteNia.WPF.Paie.ViewModel
{
    public class ExerciceSavingViewModel : ViewModelBase
    {
        public RelayCommand NewCommand { get; set; }
        public RelayCommand AddCommand { get; set; }
        public RelayCommand EditCommand { get; set; }

        /// <summary>
        /// The backing entity for every forwarding property below. Each accessor dereferences it,
        /// so it must be non-null whenever a binding reads or writes.
        /// </summary>
        private ExerciceSaving _exercicesaving;

        public ExerciceSaving ExerciceSaving
        {
            get { return _exercicesaving; }
            set
            {
                _exercicesaving = value;
                // An empty property name tells WPF that all properties changed. Every forwarding
                // property then re-reads from the new entity in one pass.
                RaisePropertyChanged(String.Empty);
            }
        }

        public Guid Id
        {
            get { return _exercicesaving.Id; }
            // The value is stored before the notification, so a handler reading Id sees the new
            // value. There is no equality check, so assigning the same value still notifies.
            set { _exercicesaving.Id = value; RaisePropertyChanged("Id"); }
        }

        public Guid ExerciceId
        {
            get { return _exercicesaving.ExerciceId; }
            set { _exercicesaving.ExerciceId = value; RaisePropertyChanged("ExerciceId"); }
        }

        public string FirstName
        {
            get { return _exercicesaving.FirstName; }
            set { _exercicesaving.FirstName = value; RaisePropertyChanged("FirstName"); }
        }

        public string LastName
        {
            get { return _exercicesaving.LastName; }
            set { _exercicesaving.LastName = value; RaisePropertyChanged("LastName"); }
        }

        public string Adresse
        {
            get { return _exercicesaving.Adresse; }
            set { _exercicesaving.Adresse = value; RaisePropertyChanged("Adresse"); }
        }

        public string City
        {
            get { return _exercicesaving.City; }
            set { _exercicesaving.City = value; RaisePropertyChanged("City"); }
        }

        public string CIN
        {
            get { return _exercicesaving.CIN; }
            set { _exercicesaving.CIN = value; RaisePropertyChanged("CIN"); }
        }

        public string ResidenceCardNumber
        {
            get { return _exercicesaving.ResidenceCardNumber; }
            set { _exercicesaving.ResidenceCardNumber = value; RaisePropertyChanged("ResidenceCardNumber"); }
        }

        public string PlanNumber
        {
            get { return _exercicesaving.PlanNumber; }
            set { _exercicesaving.PlanNumber = value; RaisePropertyChanged("PlanNumber"); }
        }

        public string Duration
        {
            get { return _exercicesaving.Duration; }
            set { _exercicesaving.Duration = value; RaisePropertyChanged("Duration"); }
        }

        /// <summary>
        /// A null value means no date, which lets a cleared date picker write null into the entity.
        /// </summary>
        public DateTime? OpeningDate
        {
            get { return _exercicesaving.OpeningDate; }
            set { _exercicesaving.OpeningDate = value; RaisePropertyChanged("OpeningDate"); }
        }

        public double PaidContributionAmount
        {
            get { return _exercicesaving.PaidContributionAmount; }
            set { _exercicesaving.PaidContributionAmount = value; RaisePropertyChanged("PaidContributionAmount"); }
        }

        public double IncomeTax
        {
            get { return _exercicesaving.IncomeTax; }
            set { _exercicesaving.IncomeTax = value; RaisePropertyChanged("IncomeTax"); }
        }

        /// <summary>
        /// Ignores the supplied items and returns this instance unchanged.
        /// </summary>
        public override object Initialize(Dictionary<string, object> items)
        {
            return this;
        }

        /// <summary>
        /// Starts with a fresh entity so that a blank form can bind without dereferencing null.
        /// </summary>
        public ExerciceSavingViewModel()
        {
            _exercicesaving = new ExerciceSaving();
        }

        /// <summary>
        /// Keeps the given entity as the backing record. If null is passed, every forwarding
        /// property throws until ExerciceSaving is assigned.
        /// </summary>
        public ExerciceSavingViewModel(ExerciceSaving exercicesaving)
        {
            _exercicesaving = exercicesaving;
        }

    }
}
