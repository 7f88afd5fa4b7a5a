/*
 * Wraps one invoice "other tax" entity for data binding: each scalar property reads and writes the
 * entity and raises its change notice. Setting Taxe or Item copies the chosen tax's id or the
 * line's id into the entity, then recomputes Value from the tax type and either the bound line or
 * the invoice. Invoice is assigned from outside and is read only when no line is attached.
 */
using System.Collections.Generic;
using MiteNia.Gestion.Service.Data;
using MiteNia.Gestion.Service.Data.Enum;
using MiteNia.Common.WPF;

namespace MiteNia.WPF.Gestion.ViewModel
{
    public class CustomerInvoiceOtherTaxeViewModel : ViewModelBase
    {
        /// <summary>
        /// The wrapped entity. The second constructor stores the caller's instance here, so every
        /// setter below changes that same object.
        /// </summary>
        private CustomerInvoiceOtherTaxe _customerinvoiceothertaxe;
        public CustomerInvoiceViewModel Invoice { get; set; }
        private CustomerInvoiceItemViewModel _item;
        public CustomerInvoiceOtherTaxe CustomerInvoiceOtherTaxe { get => _customerinvoiceothertaxe; }

        public int Id
        {
            get { return _customerinvoiceothertaxe.Id; }
            set { _customerinvoiceothertaxe.Id = value; RaisePropertyChanged("Id"); }
        }

        public int InvoiceId
        {
            get { return _customerinvoiceothertaxe.InvoiceId; }
            set { _customerinvoiceothertaxe.InvoiceId = value; RaisePropertyChanged("InvoiceId"); }
        }

        public int TaxeId
        {
            get { return _customerinvoiceothertaxe.TaxeId; }
            set { _customerinvoiceothertaxe.TaxeId = value; RaisePropertyChanged("TaxeId"); }
        }

        public int? ItemId
        {
            get { return _customerinvoiceothertaxe.ItemId; }
            set { _customerinvoiceothertaxe.ItemId = value; RaisePropertyChanged("ItemId"); }
        }

        public double Value
        {
            get { return _customerinvoiceothertaxe.Value; }
            set { _customerinvoiceothertaxe.Value = value; RaisePropertyChanged("Value"); }
        }

        public OtherTaxe Taxe
        {
            get { return _customerinvoiceothertaxe.Taxe; }
            set
            {
                // A null tax keeps the previous tax and Value but still raises the change.
                if (value != null)
                {
                    _customerinvoiceothertaxe.Taxe = value;
                    _customerinvoiceothertaxe.TaxeId = value.Id;
                    // TaxeId is stored before Recalculate runs, and the Value setter raises its
                    // own change notice for the new amount.
                    Recalculate();
                }
                RaisePropertyChanged("Taxe");
            }
        }

        public CustomerInvoiceItemViewModel Item
        {
            get { return _item; }
            // ItemId must be set before Recalculate because Recalculate branches on it. Setting
            // Item to null clears ItemId, so Value switches to the invoice-level rule.
            set { _item = value; _customerinvoiceothertaxe.Item = _item?.CustomerInvoiceItem; ItemId = _item?.Id; Recalculate(); RaisePropertyChanged("Item"); }
        }

        /// <summary>
        /// Returns the instance without reading the dictionary.
        /// </summary>
        public override object Initialize(Dictionary<string, object> items)
        {
            return this;
        }

        /// <summary>
        /// Same rule as the supplier invoice: a rate applies to the line's (or the invoice's)
        /// amount before tax, a fixed value to the line's quantity (or once on the invoice).
        /// </summary>
        internal void Recalculate()
        {
            // Worked numbers: a rate of 10 on a line with WithoutTaxAmount 200 gives 20. A fixed
            // 1.5 on a line of quantity 4 gives 6. A fixed 1.5 with no line gives 1.5. With no
            // tax, every branch gives 0. In the rate branch, Taxe.Value is reached only when Taxe
            // is non-null.
            if (ItemId != null)
                Value = Taxe?.TypeId == TaxeTypeEnum.Rate ? (Item?.WithoutTaxAmount ?? 0) * Taxe.Value / 100 : (Item?.Quantity ?? 0) * (Taxe?.Value ?? 0);
            else
                Value = Taxe?.TypeId == TaxeTypeEnum.Rate ? (Invoice?.WithoutTaxAmount ?? 0) * (Taxe?.Value ?? 0) / 100 : (Taxe?.Value ?? 0);
        }
        public CustomerInvoiceOtherTaxeViewModel()
        {
            // Invoice and Item stay null here, so Recalculate yields 0 until they are assigned.
            _customerinvoiceothertaxe = new CustomerInvoiceOtherTaxe();
        }
        /// <summary>
        /// The stored Value is kept and not recalculated here.
        /// </summary>
        public CustomerInvoiceOtherTaxeViewModel(CustomerInvoiceOtherTaxe customerinvoiceothertaxe)
        {
            _customerinvoiceothertaxe = customerinvoiceothertaxe;
        }
    }
}
