/*
 * Base view model for a payment to or from a third party, built on a PaymentBase record that most
 * bound properties read and write directly. Open invoices and credit notes appear as
 * PaymentItemViewModel rows, and Recalculate keeps InvoiceAmount, HaveAmount, RestAmount and, in
 * Auto mode, Amount in step with the selected rows. Recalculate runs when the collection changes,
 * when any row raises PropertyChanged, when a row is added and when AmountType changes. Subclasses
 * supply the rows through LoadNotPaidItemsAsync, called when the third changes, and implement
 * RollbackPayment. BeforeSave validates the payment and reports whether a positive remainder
 * should become an advance, which AddAdvanceAsync records on an unselected invoice.
 */
using MiteNia.Common.WPF;
using MiteNia.Gestion.Service;
using MiteNia.Gestion.Service.Data;
using MiteNia.Gestion.Service.Data.Enum;
using MiteNia.WPF.Gestion.Helper;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace MiteNia.WPF.Gestion.ViewModel.Common
{
    public abstract class PaymentBaseViewModel<TModel> : ThirdBasedViewModel<TModel> where TModel : Third
    {
        /// <summary>
        /// Backing record for the pass-through properties; those getters dereference it, so it must
        /// be assigned before binding, while Recalculate simply returns while it is null.
        /// </summary>
        protected PaymentBase _base;
        private ObservableCollection<MiteNia.Common.WPF.DSelectItem> _typeList;
        private ObservableCollection<PaymentItemViewModel> _items;
        private List<PaymentMode> _paymentModeList;
        /// <summary>
        /// These two totals are derived by Recalculate from the selected rows and are not stored on
        /// _base.
        /// </summary>
        private double _invoiceAmount = 0;
        private double _haveAmount = 0;
        private bool _enablePrice;
        private bool _enableEdit;
        private bool _enableMultiple;
        /// <summary>
        /// Both the feature right and the parent right must grant Edit before SaveCommand or
        /// UnpaidCommand can execute.
        /// </summary>
        protected FeatureRight _right = new FeatureRight();
        protected FeatureRight _parentRight = new FeatureRight();
        #region Commands

        public RelayCommand SaveCommand { set; get; }

        public RelayCommand CancelCommand { set; get; }

        public RelayCommand UnpaidCommand { set; get; }

        public RelayCommand ClosePopUpCommand { set; get; }

        #endregion

        #region
        #region items

        public int Id
        {
            get => _base.Id;
            set
            {
                _base.Id = value;
                RaisePropertyChanged("Id");
            }
        }

        public PaymentAmountTypeEnum AmountType
        {
            get => _base.AmountType;
            set
            {
                _base.AmountType = value;
                // Only the Custom type lets the user type the amount; switching back to Auto makes
                // the following Recalculate overwrite Amount from the rows.
                EnablePrice = value == PaymentAmountTypeEnum.Custom;
                Recalculate();
                RaisePropertyChanged("AmountType", !HasChanged);

            }
        }

        public string Number
        {
            get => _base.Number;
            set
            {
                _base.Number = value;
                RaisePropertyChanged("Number");
            }
        }

        public DateTime Date
        {
            get => _base.Date;
            set
            {
                _base.Date = value;
                RaisePropertyChanged("Date");
            }
        }

        public DateTime? DeadLineDate
        {
            get => _base.DeadLineDate;
            set
            {
                _base.DeadLineDate = value;
                RaisePropertyChanged("DeadLineDate");
            }
        }

        public int PaymentModeId
        {
            get => _base.PaymentModeId;
            set
            {
                _base.PaymentModeId = value;
                RaisePropertyChanged("PaymentModeId");
            }
        }

        public string Reference
        {
            get => _base.Reference;
            set
            {
                _base.Reference = value;
                RaisePropertyChanged("Reference");
            }
        }

        public double WithoutTaxAmount
        {
            get => _base.WithoutTaxAmount;
            set
            {
                _base.WithoutTaxAmount = value;
                RaisePropertyChanged("WithoutTaxAmount");
            }
        }

        public double Amount
        {
            get => _base.Amount;
            set
            {
                _base.Amount = value;
                // RestAmount is derived from Amount, so bindings on it are notified here as well.
                RaisePropertyChanged("Amount", !HasChanged);
                RaisePropertyChanged("HaveAmount", !HasChanged);
                RaisePropertyChanged("RestAmount", !HasChanged);
            }
        }

        public double HaveAmount
        {
            get => _haveAmount;
            set
            {
                _haveAmount = value;
                RaisePropertyChanged("HaveAmount", !HasChanged);
                RaisePropertyChanged("RestAmount", !HasChanged);
            }
        }

        public double InvoiceAmount
        {
            get => _invoiceAmount;
            set
            {
                _invoiceAmount = value;
                RaisePropertyChanged("InvoiceAmount", !HasChanged);
                RaisePropertyChanged("RestAmount", !HasChanged);
            }
        }

        /// <summary>
        /// Worked example: Amount 100, InvoiceAmount 150, HaveAmount 30 gives 100 - (150 - 30) =
        /// -20. In Auto mode Amount equals InvoiceAmount - HaveAmount, so the rest is always 0.
        /// </summary>
        public double RestAmount => Amount - (InvoiceAmount - HaveAmount);

        public PaymentMode PaymentMode
        {
            get => _base.PaymentMode;
            set
            {
                _base.PaymentMode = value;
                RaisePropertyChanged("PaymentMode");
            }
        }

        public bool Unpaid
        {
            get => _base.Unpaid;
            set
            {
                _base.Unpaid = value;
                RaisePropertyChanged("Unpaid");
            }
        }

        public bool EnablePrice
        {
            get => _enablePrice;
            set
            {
                _enablePrice = value;
                RaisePropertyChanged("EnablePrice", !HasChanged);
            }
        }

        public bool EnableEdit
        {
            get => _enableEdit;
            set
            {
                _enableEdit = value;
                RaisePropertyChanged("EnableEdit", !HasChanged);
                RaisePropertyChanged("IsReadOnly", !HasChanged);
            }
        }

        /// <summary>
        /// Derived from _enableEdit; the EnableEdit setter raises the change for it.
        /// </summary>
        public bool IsReadOnly => !_enableEdit;

        /// <summary>
        /// Cleared while EnableMultiple pushes its value to every row, so Item_PropertyChanged does
        /// not recompute the header flag from a half-updated list; each row change still triggers
        /// Recalculate.
        /// </summary>
        bool _refreashMultiple = true;
        public bool EnableMultiple
        {
            get { return _enableMultiple; }
            set
            {
                _enableMultiple = value;
                _refreashMultiple = false;
                // The rows are copied to a list before ForEach is applied, and a null Items is
                // skipped.
                Items?.ToList()?.ForEach(a => a.IsSelected = value);
                _refreashMultiple = true;
                RaisePropertyChanged("EnableMultiple", !HasChanged);
            }
        }

        #endregion

        #region Auto calculated

        public ObservableCollection<PaymentItemViewModel> Items
        {
            get { return _items; }
            set
            {
                _items = value;
                RaisePropertyChanged("Items", !HasChanged);
            }
        }

        public ObservableCollection<MiteNia.Common.WPF.DSelectItem> TypeList
        {
            get { return _typeList; }
            set
            {
                _typeList = value;
                RaisePropertyChanged("TypeList", !HasChanged);
            }
        }

        public List<PaymentMode> PaymentModeList
        {
            get { return _paymentModeList; }
            set
            {
                _paymentModeList = value;
                RaisePropertyChanged("PaymentModeList", !HasChanged);
            }
        }

        #endregion

        #endregion

        #region Implement methodes

        /// <summary>
        /// A new third means a new set of unpaid rows, so the list is reloaded.
        /// </summary>
        public override void ThirdChanged()
        {
            LoadNotPaidItemsAsync();
        }

        public override object Initialize(Dictionary<string, object> items = null)
        {
            // Saving needs unsaved changes, edit rights at both levels and a payment that is not
            // marked unpaid.
            SaveCommand = new RelayCommand(Save, op => HasChanged && _parentRight.Edit && _right.Edit && !Unpaid);
            CancelCommand = new RelayCommand(op => CloseAction());
            // Marking as unpaid is allowed only for a stored payment (Id not 0) with no pending
            // edits and a deadline date.
            UnpaidCommand = new RelayCommand(RollbackPayment, op => !Unpaid && !HasChanged && _parentRight.Edit && _right.Edit && Id != 0 && DeadLineDate != null);
            ClosePopUpCommand = new RelayCommand(op => IsThirdPopUpOpen = false);

            return base.Initialize(items);
        }

        #endregion

        #region methodes

        public PaymentBaseViewModel()
        {
            Items = new ObservableCollection<PaymentItemViewModel>();
            // Adding or removing rows recomputes the totals; AddPaymentItem still recalculates
            // after subscribing to the new row.
            Items.CollectionChanged += (e, s) => Recalculate();
        }

        /// <summary>
        /// Fills the payment mode choices from the application context and the item type choices;
        /// customer and supplier values share the same label.
        /// </summary>
        protected virtual async void LoadDataAsync()
        {
            PaymentModeList = await AppContext.Current.GetPaymentModesAsync();
            TypeList = new ObservableCollection<MiteNia.Common.WPF.DSelectItem>
            {
                new MiteNia.Common.WPF.DSelectItem {Text= "Facture" , Value = (int)ItemsEnum.CustomerInvoice },
                new MiteNia.Common.WPF.DSelectItem {Text= "Facture" , Value = (int)ItemsEnum.SupplierInvoice },
                new MiteNia.Common.WPF.DSelectItem {Text= "Avoir" , Value = (int)ItemsEnum.CustomerHave },
                new MiteNia.Common.WPF.DSelectItem {Text= "Avoir" , Value = (int)ItemsEnum.SupplierHave }
            };
        }

        protected abstract void LoadNotPaidItemsAsync();
        protected abstract void RollbackPayment(object obj);

        /// <summary>
        /// Maps an order to a row: Amount takes the order's TTC and Advance takes what has already
        /// been paid in advance. The handler is attached before the row is added, so later
        /// selection toggles also update the totals.
        /// </summary>
        protected void AddPaymentItem(OrderBase order, bool isSelected = true)
        {
            PaymentItemViewModel item = new PaymentItemViewModel
            {
                IsSelected = isSelected,
                ItemId = order.Id,
                Number = order.Number,
                Advance = order.AdvancePayment,
                Amount = order.TTC,
                ItemTypeId = order.Id,
                ExerciceId = order.ExerciceId,
                ItemType = order.GetItemType()
            };
            item.PropertyChanged += Item_PropertyChanged;
            Items.Add(item);
            RaisePropertyChanged("Items", !HasChanged);
            Recalculate();
        }

        /// <summary>
        /// Any row property change recomputes the totals. An IsSelected change sets the header flag
        /// to true only when every row is selected, writing the field directly so the
        /// EnableMultiple setter does not push the value back to the rows.
        /// </summary>
        private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(PaymentItemViewModel.IsSelected) && _refreashMultiple)
            {
                _enableMultiple = Items.All(a => a.IsSelected);
                RaisePropertyChanged(nameof(EnableMultiple));
            }
            Recalculate();
        }

        protected void Recalculate()
        {
            if (_base == null) return;
            // Invoices count for their open balance (Amount - Advance), while credit notes count
            // for their full Amount. Example: a selected invoice of 120 with an advance of 20 and
            // a selected credit of 30 give InvoiceAmount 100, HaveAmount 30 and, in Auto mode,
            // Amount 70.
            InvoiceAmount = Items?.Where(a => (a.ItemType == ItemsEnum.CustomerInvoice || a.ItemType == ItemsEnum.SupplierInvoice) && a.IsSelected)?.Sum(a => a.Amount - a.Advance) ?? 0;
            HaveAmount = Items?.Where(a => (a.ItemType == ItemsEnum.CustomerHave || a.ItemType == ItemsEnum.SupplierHave) && a.IsSelected)?.Sum(a => a.Amount) ?? 0;
            if (AmountType == PaymentAmountTypeEnum.Auto)
                Amount = InvoiceAmount - HaveAmount;
        }

        /// <summary>
        /// Throws InvalidOperationException with a user-facing message at the first rule that
        /// fails. Returns true only when a positive rest exists and the user accepts turning it
        /// into an advance; returns false when the rest is zero.
        /// </summary>
        protected bool BeforeSave()
        {
            if (PaymentModeId <= 0)
            {
                throw new InvalidOperationException("Le choix d'une méthode de paiement est obligatoire");
            }
            if (ThirdId <= 0)
            {
                throw new InvalidOperationException("Le choix d'un tier est obligatoire");
            }
            if (DeadLineDate == null)
            {
                throw new InvalidOperationException("La date d'échéance est obligatoire");
            }
            // Because && binds tighter than ||, a null Items always fails, but an empty selection
            // fails only in Auto mode, so a Custom amount can be saved without any row selected.
            if (Items == null || !Items.Any(a => a.IsSelected) && AmountType == PaymentAmountTypeEnum.Auto)
            {
                throw new InvalidOperationException("Vous devez au moins sélectionner une ligne(facture/avoir) avant de passer l'enregistrement");
            }
            // A positive rest means the amount exceeds the net of the selected rows; it is
            // accepted only when some unselected invoice can absorb it and the user confirms.
            if (RestAmount > 0)
            {
                if (NotSelectedInvoices != null && NotSelectedInvoices.Any() && MiteNia.Common.Util.Utility.AlerteQuestion($"Il vous reste encore {RestAmount:N2}, voulez-vous faire un avance sur la facture N° {NotSelectedInvoices?.FirstOrDefault()?.Number}"))
                {
                    return true;
                }
                else
                {
                    throw new InvalidOperationException("Le reste ne peut pas être superieur à zéro, merci de corriger avant de passer l'enregistrement");
                }                    
            }
            else if (RestAmount < 0)
            {
                throw new InvalidOperationException("Le reste ne peut pas être négatif, merci de corriger avant de passer l'enregistrement");
            }

            return false;
        }

        /// <summary>
        /// Unselected invoices whose open balance is at least the current rest. It is evaluated
        /// again on each enumeration, and its first element is the invoice named in the question.
        /// </summary>
        IEnumerable<PaymentItemViewModel> NotSelectedInvoices => Items.Where(a => (a.ItemType == ItemsEnum.CustomerInvoice || a.ItemType == ItemsEnum.SupplierInvoice) && !a.IsSelected && (a.Amount - a.Advance) >= RestAmount);

        /// <summary>
        /// Takes the first unselected invoice whose open balance covers adAmount, the same one
        /// BeforeSave offered when adAmount equals RestAmount, and reloads it from the service by
        /// its id. It records an advance for that amount, links it to this payment once the payment
        /// has an id, saves the advance and the invoice, then dispatches the change events. At
        /// least one such invoice must exist.
        /// </summary>
        protected async Task AddAdvanceAsync(double adAmount)
        {
            var item = Items.Where(a => (a.ItemType == ItemsEnum.CustomerInvoice || a.ItemType == ItemsEnum.SupplierInvoice) && !a.IsSelected && (a.Amount - a.Advance) >= adAmount).FirstOrDefault();
            switch (item.ItemType)
            {
                case ItemsEnum.CustomerInvoice:
                    var invoice = (await AppContext.Current.GetCustomerInvoicesAsync(item.ItemId, size: 150))?.List?.FirstOrDefault();
                    CustomerAdvance ad = new CustomerAdvance
                    {
                        Date = DateTime.UtcNow,
                        CustomerId = ThirdId,
                        InvoiceId = invoice.Id,
                        PaymentModeId = PaymentModeId,
                        Value = adAmount,
                        Reference = $"Reste du règlement N° {Number}",
                        PaymentId = Id > 0 ? (int?)Id : null
                    };
                    // The invoice's advance total is raised before it is saved, so the stored open
                    // balance already includes this advance.
                    invoice.AdvancePayment += adAmount;
                    await AppContext.Current.SaveCustomerAdvanceAsync(ad);
                    await AppContext.Current.SaveCustomerInvoiceAsync(invoice);
                    // Events are dispatched only after both saves complete, so listeners see
                    // persisted data.
                    MiteNia.Common.Events.EventDispatcher<CustomerAdvance>.Instance.Dispatch(ad, MiteNia.Common.Events.EventAction.Added);
                    MiteNia.Common.Events.EventDispatcher<CustomerInvoice>.Instance.Dispatch(invoice, MiteNia.Common.Events.EventAction.Updated);
                    break;
                // The supplier branch mirrors the customer branch, using the supplier invoice,
                // advance and event types.
                case ItemsEnum.SupplierInvoice:
                    var invoiceSup = (await AppContext.Current.GetSupplierInvoicesAsync(item.ItemId, size: 150))?.List?.FirstOrDefault();
                    SupplierAdvance supAdvance = new SupplierAdvance
                    {
                        Date = DateTime.UtcNow,
                        SupplierId = ThirdId,
                        InvoiceId = invoiceSup.Id,
                        PaymentModeId = PaymentModeId,
                        Value = adAmount,
                        Reference = $"Reste du règlement N° {Number}",
                        PaymentId = Id > 0 ? (int?)Id : null
                    };
                    invoiceSup.AdvancePayment += adAmount;
                    await AppContext.Current.SaveSupplierAdvanceAsync(supAdvance);
                    await AppContext.Current.SaveSupplierInvoiceAsync(invoiceSup);
                    MiteNia.Common.Events.EventDispatcher<SupplierAdvance>.Instance.Dispatch(supAdvance, MiteNia.Common.Events.EventAction.Added);
                    MiteNia.Common.Events.EventDispatcher<SupplierInvoice>.Instance.Dispatch(invoiceSup, MiteNia.Common.Events.EventAction.Updated);
                    break;
            }
        }

        #endregion
    }
}
