/*
 * Exposes one Statics period record to data binding: its month, date range, and sales and purchase
 * amounts. It also holds a TurnOver figure that lives only on the view model. Tav and Total are
 * derived from the record's amounts on every read, and Currency comes from the application
 * context. Property setters write through to the wrapped record and raise a notification for that
 * property alone.
 */
using MiteNia.Common.WPF;
using System;
using System.Collections.Generic;
using MiteNia.Gestion.Service.Data;

namespace MiteNia.WPF.Gestion.ViewModel
{
    public class StaticsViewModel : ViewModelBase
    {
        #region Fiels
        /// <summary>
        /// Readonly and never null, since both constructors supply a record.
        /// </summary>
        private readonly Statics _statics;
        /// <summary>
        /// Not part of the record; the dashboard sets it to the sum of sales without tax over all
        /// periods.
        /// </summary>
        private double _turnOver;
        #endregion
        #region Properties
        public Statics Statics => _statics;
        public double TurnOver
        {
            get { return _turnOver; }
            set { _turnOver = value; RaisePropertyChanged(); }
        }
        public string Month
        {
            get { return _statics.Month; }
            set { _statics.Month = value; RaisePropertyChanged(); }
        }
        public DateTime From
        {
            get { return _statics.From; }
            set { _statics.From = value; RaisePropertyChanged(); }
        }
        public DateTime To
        {
            get { return _statics.To; }
            set { _statics.To = value; RaisePropertyChanged(); }
        }
        public double Sales
        {
            get { return _statics.Sales; }
            set { _statics.Sales = value; RaisePropertyChanged(); }
        }

        public double Purchases
        {
            get { return _statics.Purchases; }
            set { _statics.Purchases = value; RaisePropertyChanged(); }
        }
        public double SalesWithoutTaxAmount
        {
            get { return _statics.SalesWithoutTaxAmount; }
            set { _statics.SalesWithoutTaxAmount = value; RaisePropertyChanged(); }
        }
        public double SalesAmount
        {
            get { return _statics.SalesAmount; }
            set { _statics.SalesAmount = value; RaisePropertyChanged(); }
        }
        public double SalesDiscountAmount
        {
            get { return _statics.SalesDiscountAmount; }
            set { _statics.SalesDiscountAmount = value; RaisePropertyChanged(); }
        }
        public double SalesTavAmount
        {
            get { return _statics.SalesTavAmount; }
            set { _statics.SalesTavAmount = value; RaisePropertyChanged(); }
        }
        public double PurchasesWithoutTaxAmount
        {
            get { return _statics.PurchasesWithoutTaxAmount; }
            set { _statics.PurchasesWithoutTaxAmount = value; RaisePropertyChanged(); }
        }
        public double PurchasesAmount
        {
            get { return _statics.PurchasesAmount; }
            set { _statics.PurchasesAmount = value; RaisePropertyChanged(); }
        }
        public double PurchasesDiscountAmount
        {
            get { return _statics.PurchasesDiscountAmount; }
            set { _statics.PurchasesDiscountAmount = value; RaisePropertyChanged(); }
        }
        public double PurchasesTavAmount
        {
            get { return _statics.PurchasesTavAmount; }
            set { _statics.PurchasesTavAmount = value; RaisePropertyChanged(); }
        }
        /// <summary>
        /// Tax balance: for example, sales tax 200 minus purchase tax 50 gives 150. Neither this
        /// nor Total raises its own notification when an underlying amount changes.
        /// </summary>
        public double Tav => SalesTavAmount - PurchasesTavAmount;
        /// <summary>
        /// Example: SalesAmount 1200 and PurchasesAmount 700 give 500.
        /// </summary>
        public double Total => SalesAmount - PurchasesAmount;
        /// <summary>
        /// Null when the context has no currency.
        /// </summary>
        public string Currency => AppContext.Current.Currency?.Symbol;
        #endregion
        #region Constructors
        public StaticsViewModel()
        {
            _statics = new Statics();
        }
        public StaticsViewModel(Statics statics)
        {
            // A null record, such as when no period contains today, is replaced by an empty one so
            // the getters never dereference null.
            _statics = statics ?? new Statics();
        }
        #endregion
        #region Overriden Methods
        public override object Initialize(Dictionary<string, object> items)
        {
            return this;
        }
        #endregion
    }
}
