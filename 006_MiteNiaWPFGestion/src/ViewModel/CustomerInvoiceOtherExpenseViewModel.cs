/*
 * Wraps a CustomerInvoiceOtherExpense record for data binding and keeps its untaxed, tax and total
 * amounts in step with the chosen expense and its value. Property setters write through to the
 * record and raise change notifications, and setting OtherId, Other or Value runs Recalculate.
 * Recalculate reads the parent Invoice and the shared static TavTaxes list, so assign both before
 * setting an expense that has a rate type or a tax id.
 */
using MiteNia.Common.WPF;
using MiteNia.Gestion.Service.Data;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MiteNia.WPF.Gestion.ViewModel
{
    public class CustomerInvoiceOtherExpenseViewModel : ViewModelBase
    {
        #region Fields
        /// <summary>
        /// Parent invoice whose WithoutTaxAmount is the base for rate-type expenses in Recalculate.
        /// </summary>
        public CustomerInvoiceViewModel Invoice { get; set; }
        /// <summary>
        /// Static, so every instance shares one tax list; Recalculate looks up tax rates here by
        /// id.
        /// </summary>
        public static List<TavTax> TavTaxes { get; set; }
        
        private CustomerInvoiceOtherExpense _customerinvoiceotherexpense;
        public CustomerInvoiceOtherExpense CustomerInvoiceOtherExpense => _customerinvoiceotherexpense;
        
        public int Id { get { return _customerinvoiceotherexpense.Id; } set { _customerinvoiceotherexpense.Id = value; RaisePropertyChanged(); } }
        
        public int InvoiceId { get { return _customerinvoiceotherexpense.InvoiceId; } set { _customerinvoiceotherexpense.InvoiceId = value; RaisePropertyChanged(); } }
        
        /// <summary>
        /// Changing the id alone does not replace Other, so the amounts are recomputed from
        /// whatever expense Other still holds.
        /// </summary>
        public int OtherId { get { return _customerinvoiceotherexpense.OtherId; } set { _customerinvoiceotherexpense.OtherId = value; Recalculate(); RaisePropertyChanged(); } }

        /// <summary>
        /// Choosing an expense copies its default value in through the Value setter, which triggers
        /// Recalculate. If the values are already equal, Recalculate is called directly.
        /// </summary>
        public OtherExpense Other { get { return _customerinvoiceotherexpense.Other; } set { _customerinvoiceotherexpense.Other = value; if (value != null && value.Value != Value) Value = value.Value; else Recalculate(); } }
        public double Value { get { return _customerinvoiceotherexpense.Value; } set { _customerinvoiceotherexpense.Value = value; Recalculate(); RaisePropertyChanged(); } }

        public double Amount { get { return _customerinvoiceotherexpense.Amount; } set { _customerinvoiceotherexpense.Amount = value; RaisePropertyChanged(); } }

        public double WithoutTaxAmount { get { return _customerinvoiceotherexpense.WithoutTaxAmount; } set { _customerinvoiceotherexpense.WithoutTaxAmount = value; RaisePropertyChanged(); } }

        public double TvaAmount { get { return _customerinvoiceotherexpense.TvaAmount; } set { _customerinvoiceotherexpense.TvaAmount = value; RaisePropertyChanged(); } }
        #endregion

        #region Constructors
        public CustomerInvoiceOtherExpenseViewModel()
        {
            _customerinvoiceotherexpense = new CustomerInvoiceOtherExpense();

        }
        public CustomerInvoiceOtherExpenseViewModel(CustomerInvoiceOtherExpense customerinvoiceotherexpense)
        {
            _customerinvoiceotherexpense = customerinvoiceotherexpense;
        }
        #endregion

        #region Methods
        internal void Recalculate()
        {
            // With no expense chosen, the previous amounts are left untouched.
            if (Other == null) return;
            // An Add action increases the invoice; any other action makes every computed amount
            // negative.
            int sign = Other.ActionId == MiteNia.Gestion.Service.Data.Enum.ActionEnum.Add ? 1 : -1;
            // Example: a rate-type expense with Value 10 on an invoice with 2000 untaxed and a
            // non-Add action gives -200. A fixed-type expense uses Value itself, so Value 50 gives
            // -50.
            WithoutTaxAmount = sign * (Other.TypeId == MiteNia.Gestion.Service.Data.Enum.TaxeTypeEnum.Rate ? Invoice.WithoutTaxAmount * Value / 100 : Value);
            // With no tax id, TvaAmount is 0.
            if (Other.TavId != null)
            {
                // If the id is missing from the list, the lookup yields null and the tax counts as
                // a 0% rate.
                var tav = TavTaxes.FirstOrDefault(a => a.Id == Other.TavId);
                // Example: -200 untaxed with a 20% tax gives -40, and Amount below becomes -240.
                TvaAmount = WithoutTaxAmount * (tav?.Value ?? 0) / 100;
            }
            else
            {
                TvaAmount = 0;
            }

            Amount = WithoutTaxAmount + TvaAmount;
        }

        public override object Initialize(Dictionary<string, object> items)
        {
            return this;
        }
        #endregion
    }
}
