/*
 * Wraps one PaymentDeadline entity for WPF data binding. Each field property passes reads and
 * writes to the entity and then raises a change notification under its own name. Unlike the
 * address view model, the entity is fixed when the view model is built, because PaymentDeadline
 * has no setter. To bind a different deadline, a new instance is needed, and no whole-object
 * notification is ever raised. Initialize returns the instance unchanged.
 */
using MiteNia.Common.WPF;
using System;
using System.Collections.Generic;
using System.Windows;
using MiteNia.Gestion.Service.Data.Enum;
using MiteNia.Gestion.Service.Data;

namespace MiteNia.WPF.Gestion.ViewModel
{
    public class PaymentDeadlineViewModel : ViewModelBase
    {
        /// <summary>
        /// Set only by the constructors and dereferenced without a check by every field property.
        /// </summary>
        private MiteNia.Gestion.Service.Data.PaymentDeadline _paymentdeadline;

        /// <summary>
        ///     Gets the New Command.
        /// </summary>
        public RelayCommand NewCommand { get; set; }

        /// <summary>
        ///     Gets the Add Command.
        /// </summary>
        public RelayCommand AddCommand { get; set; }

        /// <summary>
        ///     Gets the Edit Command.
        /// </summary>
        public RelayCommand EditCommand { get; set; }

        /// <summary>
        /// Getter only, so the PaymentDeadline name is never raised. Bindings on PaymentDeadline
        /// itself read it once, and later field edits are seen only through the individual property
        /// names.
        /// </summary>
        public MiteNia.Gestion.Service.Data.PaymentDeadline PaymentDeadline
        {
            get { return _paymentdeadline; }
        }

        #region PaymentDeadline Property

        public int Id
        {
            get { return _paymentdeadline.Id; }
            set { _paymentdeadline.Id = value; RaisePropertyChanged("Id"); }
        }

        public int InvoiceId
        {
            get { return _paymentdeadline.InvoiceId; }
            set { _paymentdeadline.InvoiceId = value; RaisePropertyChanged("InvoiceId"); }
        }

        /// <summary>
        /// Each date is nullable, so null clears the value rather than storing a default DateTime.
        /// The other three dates behave the same way.
        /// </summary>
        public DateTime? DateConstatation
        {
            get { return _paymentdeadline.DateConstatation; }
            set { _paymentdeadline.DateConstatation = value; RaisePropertyChanged("DateConstatation"); }
        }

        public DateTime? DateJugementDefinitif
        {
            get { return _paymentdeadline.DateJugementDefinitif; }
            set { _paymentdeadline.DateJugementDefinitif = value; RaisePropertyChanged("DateJugementDefinitif"); }
        }

        public DateTime? DatePaiementHorsDelai
        {
            get { return _paymentdeadline.DatePaiementHorsDelai; }
            set { _paymentdeadline.DatePaiementHorsDelai = value; RaisePropertyChanged("DatePaiementHorsDelai"); }
        }

        public DateTime? DateRecoursJudiciaire
        {
            get { return _paymentdeadline.DateRecoursJudiciaire; }
            set { _paymentdeadline.DateRecoursJudiciaire = value; RaisePropertyChanged("DateRecoursJudiciaire"); }
        }

        /// <summary>
        /// Amounts are nullable doubles, so null is kept apart from 0.0.
        /// </summary>
        public double? MontantApresJugement
        {
            get { return _paymentdeadline.MontantApresJugement; }
            set { _paymentdeadline.MontantApresJugement = value; RaisePropertyChanged("MontantApresJugement"); }
        }

        public double? MontantObjetDeLitige
        {
            get { return _paymentdeadline.MontantObjetDeLitige; }
            set { _paymentdeadline.MontantObjetDeLitige = value; RaisePropertyChanged("MontantObjetDeLitige"); }
        }

        public String NatureMarchandise
        {
            get { return _paymentdeadline.NatureMarchandise; }
            set { _paymentdeadline.NatureMarchandise = value; RaisePropertyChanged("NatureMarchandise"); }
        }

        #endregion

        /// <summary>
        /// The items dictionary is not read, and the same instance is returned.
        /// </summary>
        public override object Initialize(Dictionary<string, object> items)
        {
            return this;
        }

        /// <summary>
        /// Starts from a new, empty PaymentDeadline, so the field getters have an entity to read.
        /// </summary>
        public PaymentDeadlineViewModel()
        {
            _paymentdeadline = new PaymentDeadline();
        }

        public PaymentDeadlineViewModel(PaymentDeadline paymentdeadline)
        {
            _paymentdeadline = paymentdeadline;
        }
    }
}
