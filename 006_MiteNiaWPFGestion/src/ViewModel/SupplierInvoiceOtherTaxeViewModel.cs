/*
 * Wraps a SupplierInvoiceOtherTaxe record for WPF binding: each property reads from and writes to
 * the wrapped record and raises a change notification. Setting a non-null Taxe, or setting Item,
 * calls Recalculate, which rewrites Value from the tax and either the linked item or the owning
 * invoice. On a record with no ItemId, that branch reads Invoice without a null check, so Invoice
 * must be assigned first.
 */
using System.Collections.Generic;
using MiteNia.Gestion.Service.Data;
using MiteNia.Gestion.Service.Data.Enum;
using MiteNia.Common.WPF;
using System.Windows;
using Xceed.Wpf.Toolkit;
namespace MiteNia.WPF.Gestion.ViewModel
{
    public class SupplierInvoiceOtherTaxeViewModel : ViewModelBase
    {

        private SupplierInvoiceOtherTaxe _supplierinvoiceothertaxe;
        public SupplierInvoiceViewModel Invoice { get; set; }
        private SupplierInvoiceItemViewModel _item;
        public SupplierInvoiceOtherTaxe SupplierInvoiceOtherTaxe { get => _supplierinvoiceothertaxe; }

        public int Id
        {
            get { return _supplierinvoiceothertaxe.Id; }
            set { _supplierinvoiceothertaxe.Id = value; RaisePropertyChanged("Id"); }
        }

        public int InvoiceId
        {
            get { return _supplierinvoiceothertaxe.InvoiceId; }
            set { _supplierinvoiceothertaxe.InvoiceId = value; RaisePropertyChanged("InvoiceId"); }
        }

        public int TaxeId
        {
            get { return _supplierinvoiceothertaxe.TaxeId; }
            set { _supplierinvoiceothertaxe.TaxeId = value; RaisePropertyChanged("TaxeId"); }
        }

        public int? ItemId
        {
            get { return _supplierinvoiceothertaxe.ItemId; }
            set { _supplierinvoiceothertaxe.ItemId = value; RaisePropertyChanged("ItemId"); }
        }

        public double Value
        {
            get { return _supplierinvoiceothertaxe.Value; }
            set { _supplierinvoiceothertaxe.Value = value; RaisePropertyChanged("Value"); }
        }

        public OtherTaxe Taxe
        {
            get { return _supplierinvoiceothertaxe.Taxe; }
            set
            {
                // A null tax is ignored, so the previous tax and Value stay, but the change
                // notification is still raised.
                if(value != null)
                {
                    _supplierinvoiceothertaxe.Taxe = value;
                    Recalculate();
                }
                RaisePropertyChanged("Taxe");
            }
        }

        public SupplierInvoiceItemViewModel Item
        {
            get { return _item; }
            // Keeps the wrapped record's Item in step, clearing it when Item is set to null;
            // ItemId is not changed here.
            set { _item = value;_supplierinvoiceothertaxe.Item = _item?.SupplierInvoiceItem; Recalculate(); RaisePropertyChanged("Item"); }
        }


        /// <summary>
        /// Ignores the supplied items and returns this instance unchanged.
        /// </summary>
        public override object Initialize(Dictionary<string, object> items)
        {
            return this;
        }

        /// <summary>
        /// Rate taxes are percentages. With ItemId set, an item untaxed amount of 200 at rate 5
        /// gives 200 * 5 / 100 = 10, and other types give Quantity times the tax value, so 3 at 2
        /// gives 6. Without ItemId, a non-rate tax keeps its fixed value.
        /// </summary>
        internal void Recalculate()
        {
            if (ItemId != null)
                Value = Taxe?.TypeId == TaxeTypeEnum.Rate ? (Item?.WithoutTaxAmount ?? 0) * Taxe.Value / 100 : (Item?.Quantity ?? 0) * (Taxe?.Value ?? 0);
            else
                Value = Taxe?.TypeId == TaxeTypeEnum.Rate ? (Invoice.WithoutTaxAmount) * (Taxe?.Value ?? 0) / 100 : (Taxe?.Value ?? 0);
        }
        public SupplierInvoiceOtherTaxeViewModel()
        {
            _supplierinvoiceothertaxe = new SupplierInvoiceOtherTaxe();
        }
        /// <summary>
        /// Holds the given record itself, so setters change the caller's object.
        /// </summary>
        public SupplierInvoiceOtherTaxeViewModel(SupplierInvoiceOtherTaxe supplierinvoiceothertaxe)
        {
            _supplierinvoiceothertaxe = supplierinvoiceothertaxe;
        }
    }
}
