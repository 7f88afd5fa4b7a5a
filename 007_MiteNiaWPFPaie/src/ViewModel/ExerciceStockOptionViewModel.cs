/*
 * Exposes one ExerciceStockOption record to WPF bindings, using the same forwarding pattern as the
 * saving view model. A single entity reference backs every share count, price, amount and date
 * property. Each setter writes to that entity first and then notifies under its own name.
 * Replacing the entity raises a blanket notification so that the whole form refreshes. Either
 * constructor must supply the entity before any binding touches a forwarding property.
 */
using System;
using System.Collections.Generic;
using MiteNia.Paie.Service.Data;
using MiteNia.Common.WPF;
using System.ComponentModel.DataAnnotations;

namespace MiteNia.WPF.Paie.ViewModel
{
    public class ExerciceStockOptionViewModel : ViewModelBase
    {
        public RelayCommand NewCommand { get; set; }
        public RelayCommand AddCommand { get; set; }
        public RelayCommand EditCommand { get; set; }

        /// <summary>
        /// The only state the field properties use. Each getter and setter dereferences it, so a
        /// null entity makes them all throw.
        /// </summary>
        private ExerciceStockOption _exercicestockoption;

        public ExerciceStockOption ExerciceStockOption
        {
            get { return _exercicestockoption; }
            set
            {
                _exercicestockoption = value;
                // Passing String.Empty signals a change to every property, so bindings to
                // AcquiredSharesNumber, GrantDate and the rest all refresh from the replacement
                // entity.
                RaisePropertyChanged(String.Empty);
            }
        }

        public Guid Id
        {
            get { return _exercicestockoption.Id; }
            // The entity is updated before PropertyChanged fires, so handlers observe the new
            // value. Repeating the same assignment still raises the event, because nothing
            // compares old and new values.
            set { _exercicestockoption.Id = value; RaisePropertyChanged("Id"); }
        }

        public Guid ExerciceId
        {
            get { return _exercicestockoption.ExerciceId; }
            set { _exercicestockoption.ExerciceId = value; RaisePropertyChanged("ExerciceId"); }
        }

        public string FirstName
        {
            get { return _exercicestockoption.FirstName; }
            set { _exercicestockoption.FirstName = value; RaisePropertyChanged("FirstName"); }
        }
        
        public string LastName
        {
            get { return _exercicestockoption.LastName; }
            set { _exercicestockoption.LastName = value; RaisePropertyChanged("LastName"); }
        }

        public string Adresse
        {
            get { return _exercicestockoption.Adresse; }
            set { _exercicestockoption.Adresse = value; RaisePropertyChanged("Adresse"); }
        }

        public string CIN
        {
            get { return _exercicestockoption.CIN; }
            set { _exercicestockoption.CIN = value; RaisePropertyChanged("CIN"); }
        }

        public string CNSS
        {
            get { return _exercicestockoption.CNSS; }
            set { _exercicestockoption.CNSS = value; RaisePropertyChanged("CNSS"); }
        }

        public string ResidenceCardNumber
        {
            get { return _exercicestockoption.ResidenceCardNumber; }
            set { _exercicestockoption.ResidenceCardNumber = value; RaisePropertyChanged("ResidenceCardNumber"); }
        }

        public string TaxIdentifier
        {
            get { return _exercicestockoption.TaxIdentifier; }
            set { _exercicestockoption.TaxIdentifier = value; RaisePropertyChanged("TaxIdentifier"); }
        }

        public string Organisme
        {
            get { return _exercicestockoption.Organisme; }
            set { _exercicestockoption.Organisme = value; RaisePropertyChanged("Organisme"); }
        }

        /// <summary>
        /// The value goes straight to the entity as an int. No range or consistency check is made
        /// here against DistributedSharesNumber or SoldedSharesNumber.
        /// </summary>
        public int AcquiredSharesNumber
        {
            get { return _exercicestockoption.AcquiredSharesNumber; }
            set { _exercicestockoption.AcquiredSharesNumber = value; RaisePropertyChanged("AcquiredSharesNumber"); }
        }

        public int DistributedSharesNumber
        {
            get { return _exercicestockoption.DistributedSharesNumber; }
            set { _exercicestockoption.DistributedSharesNumber = value; RaisePropertyChanged("DistributedSharesNumber"); }
        }

        public double BuyingPrice
        {
            get { return _exercicestockoption.BuyingPrice; }
            set { _exercicestockoption.BuyingPrice = value; RaisePropertyChanged("BuyingPrice"); }
        }

        /// <summary>
        /// Like the other nullable dates in this class, null stands for no date, so a cleared
        /// picker does not force a default value.
        /// </summary>
        public DateTime? GrantDate
        {
            get { return _exercicestockoption.GrantDate; }
            set { _exercicestockoption.GrantDate = value; RaisePropertyChanged("GrantDate"); }
        }

        public double GrantedSharesValue
        {
            get { return _exercicestockoption.GrantedSharesValue; }
            set { _exercicestockoption.GrantedSharesValue = value; RaisePropertyChanged("GrantedSharesValue"); }
        }

        public DateTime? ExerciseOptionDate
        {
            get { return _exercicestockoption.ExerciseOptionDate; }
            set { _exercicestockoption.ExerciseOptionDate = value; RaisePropertyChanged("ExerciseOptionDate"); }
        }

        public double ExercisedOptionValue
        {
            get { return _exercicestockoption.ExercisedOptionValue; }
            set { _exercicestockoption.ExercisedOptionValue = value; RaisePropertyChanged("ExercisedOptionValue"); }
        }

        public double ContributionAmount
        {
            get { return _exercicestockoption.ContributionAmount; }
            set { _exercicestockoption.ContributionAmount = value; RaisePropertyChanged("ContributionAmount"); }
        }

        public DateTime? TransferDate
        {
            get { return _exercicestockoption.TransferDate; }
            set { _exercicestockoption.TransferDate = value; RaisePropertyChanged("TransferDate"); }
        }

        public int SoldedSharesNumber
        {
            get { return _exercicestockoption.SoldedSharesNumber; }
            set { _exercicestockoption.SoldedSharesNumber = value; RaisePropertyChanged("SoldedSharesNumber"); }
        }

        public double SalarySupplement
        {
            get { return _exercicestockoption.SalarySupplement; }
            set { _exercicestockoption.SalarySupplement = value; RaisePropertyChanged("SalarySupplement"); }
        }

        /// <summary>
        /// Ignores the items dictionary and hands back this same instance.
        /// </summary>
        public override object Initialize(Dictionary<string, object> items)
        {
            return this;
        }

        /// <summary>
        /// Creates an empty entity so that a new-entry form can bind immediately.
        /// </summary>
        public ExerciceStockOptionViewModel()
        {
            _exercicestockoption = new ExerciceStockOption();
        }

        /// <summary>
        /// Uses the given entity as the backing record. A null argument leaves every forwarding
        /// property throwing until ExerciceStockOption is set.
        /// </summary>
        public ExerciceStockOptionViewModel(ExerciceStockOption exercicestockoption)
        {
            _exercicestockoption = exercicestockoption;
        }

    }
}
