/*
 * Wraps one ExerciceReceipt for editing as a row: each property reads and writes the entity
 * directly and raises its own notification, and changing any of the three amounts recomputes the
 * total.
 */
using MiteNia.Common.WPF;
using MiteNia.Paie.Service.Data;
using MiteNia.Paie.Service.Data.Enum;
using System;
using System.Collections.Generic;

namespace MiteNia.WPF.Paie.ViewModel
{
    public class ExerciceReceiptViewModel : ViewModelBase
    {
        private ExerciceReceipt _exercicereceipt;

        public RelayCommand SaveCommand { get; set; }
        public RelayCommand AddCommand { get; set; }
        public RelayCommand EditCommand { get; set; }

        /// <summary>
        /// Raises an empty-name notification so every bound field refreshes when the entity is
        /// replaced.
        /// </summary>
        public ExerciceReceipt ExerciceReceipt { get { return _exercicereceipt; } set { _exercicereceipt = value; RaisePropertyChanged(string.Empty); } }
        public Guid Id { get { return _exercicereceipt.Id; } set { _exercicereceipt.Id = value; RaisePropertyChanged("Id"); } }
        public Guid ExerciceId { get { return _exercicereceipt.ExerciceId; } set { _exercicereceipt.ExerciceId = value; RaisePropertyChanged("ExerciceId"); } }
        /// <summary>
        /// Casts between the nullable MonthsEnum and a nullable int, so a missing month stays null
        /// both ways.
        /// </summary>
        public int? MonthsId { get { return (int?)_exercicereceipt.MonthsId; } set { _exercicereceipt.MonthsId = (MonthsEnum?)value; RaisePropertyChanged("MonthsId"); } }
        public DateTime? Date { get { return _exercicereceipt.Date; } set { _exercicereceipt.Date = value; RaisePropertyChanged("Date"); } }
        /// <summary>
        /// The new amount is stored before TotalMonths is recomputed from all three amounts: Main
        /// 100, Penalty 10, Surcharge 5 gives 115, and a total set directly is overwritten on the
        /// next amount change.
        /// </summary>
        public double Main { get { return _exercicereceipt.Main; } set { _exercicereceipt.Main = value; TotalMonths = Main + Penalty + Surcharge; RaisePropertyChanged("Main"); } }
        public double Penalty { get { return _exercicereceipt.Penalty; } set { _exercicereceipt.Penalty = value; TotalMonths = Main + Penalty + Surcharge; RaisePropertyChanged("Penalty"); } }
        public double Surcharge { get { return _exercicereceipt.Surcharge; } set { _exercicereceipt.Surcharge = value; TotalMonths = Main + Penalty + Surcharge; RaisePropertyChanged("Surcharge"); } }
        public double TotalMonths { get { return _exercicereceipt.TotalMonths; } set { _exercicereceipt.TotalMonths = value; RaisePropertyChanged("TotalMonths"); } }
        public Guid? PaymentMethodId { get { return _exercicereceipt.PaymentMethodId; } set { _exercicereceipt.PaymentMethodId = value; RaisePropertyChanged("PaymentMethodId"); } }
        public string Number { get { return _exercicereceipt.Number; } set { _exercicereceipt.Number = value; RaisePropertyChanged("Number"); } }

        public override object Initialize(Dictionary<String, Object> items)
        {
            return this;
        }
        public ExerciceReceiptViewModel()
        {
            _exercicereceipt = new ExerciceReceipt();
        }
        /// <summary>
        /// Keeps the given instance, so edits change the same object the list's Save collects
        /// through ExerciceReceipt.
        /// </summary>
        public ExerciceReceiptViewModel(ExerciceReceipt exercicereceipt)
        {
            _exercicereceipt = exercicereceipt;
        }
    }
}
