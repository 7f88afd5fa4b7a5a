/*
 * Edits one supplier advance payment tied to a supplier order, goods receipt or supplier invoice.
 * Initialize reads the linked document and an optional list-refresh callback from the shared
 * AppContext.Items dictionary, removing each key after use. It then builds the commands and starts
 * loading access rights and payment modes in the background. The wrapper properties read and write
 * the SupplierAdvance entity directly and raise change notifications, while the read-only
 * properties take their values from whichever linked document has its id set. Save checks the
 * amount and payment mode, caps the amount at the document's open balance, updates the document's
 * advance total and persists the advance before the document.
 */
using MiteNia.Common;
using MiteNia.Common.Log;
using MiteNia.Common.Util;
using MiteNia.Common.WPF;
using MiteNia.Gestion.Service.Data;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace MiteNia.WPF.Gestion.ViewModel
{
    public class SupplierAdvanceViewModel : ViewModelBase
    {
        /// <summary>
        /// Stays null until Initialize runs. It can execute only while HasChanged is true and both
        /// the SupplierAdvance and Purchases rights allow Edit.
        /// </summary>
        public RelayCommand SaveCommand { get; set; }
        public RelayCommand CancelCommand { get; set; }

        /// <summary>
        /// Amount already counted in the document's advance total before this edit. Save adds it
        /// back to the document's cap and subtracts it before adding the new amount, so re-saving 100
        /// as 150 moves the total by 50, not 150.
        /// </summary>
        private double? oldValue;

        /// <summary>
        /// Every wrapper property dereferences this field, so both constructors set it before any
        /// binding reads it.
        /// </summary>
        private SupplierAdvance _supplieradvance;
        public SupplierAdvance SupplierAdvance
        {
            get { return _supplieradvance; }
            set
            {
                _supplieradvance = value;
                // An empty property name tells WPF bindings that every property may have changed,
                // which refreshes all the wrappers that read through the new entity.
                RaisePropertyChanged(string.Empty, true);
            }
        }
        private ObservableCollection<PaymentMode> _paymentModeList;

        public ObservableCollection<PaymentMode> PaymentModeList
        {
            get { return _paymentModeList; }
            set { _paymentModeList = value; RaisePropertyChanged("PaymentModeList", true); }
        }

        public int Id
        {
            get
            {
                return _supplieradvance.Id;
            }

            set
            {
                _supplieradvance.Id = value;
                RaisePropertyChanged("Id");
            }
        }

        public string Number
        {
            get
            {
                return _supplieradvance.Number;
            }

            set
            {
                _supplieradvance.Number = value;
                RaisePropertyChanged("Number");
            }
        }

        public string Reference
        {
            get
            {
                return _supplieradvance.Reference;
            }

            set
            {
                _supplieradvance.Reference = value;
                RaisePropertyChanged("Reference");
            }
        }

        public DateTime Date
        {
            get
            {
                return _supplieradvance.Date;
            }

            set
            {
                _supplieradvance.Date = value;
                RaisePropertyChanged("Date");
            }
        }

        public int PaymentModeId
        {
            get
            {
                return _supplieradvance.PaymentModeId;
            }

            set
            {
                _supplieradvance.PaymentModeId = value;
                RaisePropertyChanged("PaymentModeId");
            }
        }

        public int SupplierId
        {
            get
            {
                return _supplieradvance.SupplierId;
            }

            set
            {
                _supplieradvance.SupplierId = value;
                RaisePropertyChanged("SupplierId");
            }
        }

        public int? OrderId
        {
            get
            {
                return _supplieradvance.OrderId;
            }

            set
            {
                _supplieradvance.OrderId = value;
                RaisePropertyChanged("OrderId");
            }
        }

        public int? ReceiptId
        {
            get
            {
                return _supplieradvance.ReceiptId;
            }

            set
            {
                _supplieradvance.ReceiptId = value;
                RaisePropertyChanged("ReceiptId");
            }
        }

        public int? InvoiceId
        {
            get
            {
                return _supplieradvance.InvoiceId;
            }

            set
            {
                _supplieradvance.InvoiceId = value;
                RaisePropertyChanged("InvoiceId");
            }
        }

        public double Value
        {
            get
            {
                return _supplieradvance.Value;
            }

            set
            {
                _supplieradvance.Value = value;
                RaisePropertyChanged("Value");
            }
        }

        public int? PaymentId
        {
            get
            {
                return _supplieradvance.PaymentId;
            }

            set
            {
                _supplieradvance.PaymentId = value;
                RaisePropertyChanged("PaymentId");
            }
        }

        public bool IsValidated
        {
            get
            {
                return _supplieradvance.IsValidated;
            }

            set
            {
                _supplieradvance.IsValidated = value;
                RaisePropertyChanged("IsValidated");
                // IsReadOnly is computed from IsValidated and has no setter of its own, so its
                // notification has to be raised here.
                RaisePropertyChanged("IsReadOnly");
            }
        }

        public bool IsReadOnly
        {
            // Returns the negation of IsValidated, so it is true while the advance is not
            // validated.
            get { return !IsValidated; }
        }
        /// <summary>
        /// Checks OrderId first, then ReceiptId, then InvoiceId, and the first id that is set
        /// decides the label. The result is an empty string when no document is linked.
        /// </summary>
        public string ItemName
        {
            get
            {
                if (_supplieradvance.OrderId != null)
                    return "Commande";
                else if (_supplieradvance.ReceiptId != null)
                    return "Bon Réception";
                else if (_supplieradvance.InvoiceId != null)
                    return "Facture";
                else return string.Empty;
            }
        }
        public string ItemNumber
        {
            get
            {
                // The null-conditional reads give null when an id is set but its navigation object
                // is not loaded.
                if (_supplieradvance.OrderId != null)
                    return _supplieradvance.Order?.Number;
                else if (_supplieradvance.ReceiptId != null)
                    return _supplieradvance.Receipt?.Number;
                else if (_supplieradvance.InvoiceId != null)
                    return _supplieradvance.Invoice?.Number;
                else return string.Empty;
            }
        }

        public Supplier Supplier
        {
            get
            {
                // Uses the same id priority as ItemName. It returns null only when none of the
                // three ids is set.
                if (_supplieradvance.OrderId != null)
                    return _supplieradvance.Order.Supplier;
                else if (_supplieradvance.ReceiptId != null)
                    return _supplieradvance.Receipt.Supplier;
                else if (_supplieradvance.InvoiceId != null)
                    return _supplieradvance.Invoice.Supplier;
                else return null;
            }
        }


        public PaymentMode PaymentMode
        {
            get
            {
                return _supplieradvance.PaymentMode;
            }

            set
            {
                _supplieradvance.PaymentMode = value;
                RaisePropertyChanged("PaymentMode");
            }
        }

        public double TotalAmout
        {
            get
            {
                // This is the TTC of the linked document, or 0 when none is linked.
                if (_supplieradvance.OrderId != null)
                    return _supplieradvance.Order.TTC;
                else if (_supplieradvance.ReceiptId != null)
                    return _supplieradvance.Receipt.TTC;
                else if (_supplieradvance.InvoiceId != null)
                    return _supplieradvance.Invoice.TTC;
                else return 0;
            }
        }

        public double AdvancePayment
        {
            get
            {
                // This is the advance total already recorded on the linked document. When an
                // existing advance is edited, that total includes the advance's old amount.
                if (_supplieradvance.OrderId != null)
                    return _supplieradvance.Order.AdvancePayment;
                else if (_supplieradvance.ReceiptId != null)
                    return _supplieradvance.Receipt.AdvancePayment;
                else if (_supplieradvance.InvoiceId != null)
                    return _supplieradvance.Invoice.AdvancePayment;
                else return 0;
            }
        }

        public double Balance
        {
            // Example: a TTC of 1000 with an AdvancePayment of 300 gives a Balance of 700.
            get { return TotalAmout - AdvancePayment; }
        }

        /// <summary>
        /// This constructor creates a new advance dated today. oldValue stays null, so Save adds
        /// the full amount to the document.
        /// </summary>
        public SupplierAdvanceViewModel()
        {
            _supplieradvance = new SupplierAdvance()
            {
                Date = DateTime.Today
            };
        }
        private FeatureRight _right = new FeatureRight();
        /// <summary>
        /// These default rights stay in place until LoadDataAsync replaces them with the real ones.
        /// </summary>
        private FeatureRight _purchasesRight = new FeatureRight();
        /// <summary>
        /// This constructor edits an existing advance. It records the current Value as oldValue so
        /// that Save can replace it in the document's total instead of adding it a second time.
        /// </summary>
        public SupplierAdvanceViewModel(SupplierAdvance supplieradvance)
        {
            _supplieradvance = supplieradvance;
            oldValue = supplieradvance.Value;
        }
        public override object Initialize(Dictionary<string, object> items)
        {
            // Only the first key found among order, receipt and invoice is used, and it is checked
            // in that order. If more than one key is present, the keys that were not chosen stay
            // in the dictionary.
            if (Utility.Existe(AppContext.Items, "Purchases.SelectedOrder"))
            {
                _supplieradvance.Order = Utility.Get<SupplierOrder>(AppContext.Items, "Purchases.SelectedOrder");
                OrderId = _supplieradvance.Order.Id;
                SupplierId = _supplieradvance.Order.SupplierId;
                // The key is removed so that a view model opened later does not pick up this same
                // selection.
                AppContext.Items.Remove("Purchases.SelectedOrder");
            }
            else if (Utility.Existe(AppContext.Items, "Purchases.SelectedReceipt"))
            {
                _supplieradvance.Receipt = Utility.Get<GoodReceipt>(AppContext.Items, "Purchases.SelectedReceipt");
                ReceiptId = _supplieradvance.Receipt.Id;
                SupplierId = _supplieradvance.Receipt.SupplierId;
                AppContext.Items.Remove("Purchases.SelectedReceipt");
            }
            else if (Utility.Existe(AppContext.Items, "Purchases.SelectedInvoice"))
            {
                _supplieradvance.Invoice = Utility.Get<SupplierInvoice>(AppContext.Items, "Purchases.SelectedInvoice");
                InvoiceId = _supplieradvance.Invoice.Id;
                SupplierId = _supplieradvance.Invoice.SupplierId;
                AppContext.Items.Remove("Purchases.SelectedInvoice");
            }


            SaveCommand = new RelayCommand(Save, arg => HasChanged && _purchasesRight.Edit && _right.Edit);
            CancelCommand = new RelayCommand(arg => CloseAction());
            if (Utility.Existe(AppContext.Items, "UpdatePurchasesList"))
            {
                // Stores the refresh action that the opening list left in AppContext.Items, and
                // removes the key so the action is handed over only once.
                callback = Utility.Get<Action<object>>(AppContext.Items, "UpdatePurchasesList");
                AppContext.Items.Remove("UpdatePurchasesList");
            }
            // This call is not awaited, so Initialize returns before the rights and payment modes
            // have loaded. Until they load, SaveCommand evaluates the default rights.
            LoadDataAsync();

            return this;
        }

        /// <summary>
        /// Because this method is async void, no caller can observe its exceptions, so any failure
        /// is caught and logged here.
        /// </summary>
        async void LoadDataAsync()
        {
            try
            {
                _right = AppContext.Current.GetFeatureRight("SupplierAdvance");
                _purchasesRight = AppContext.Current.GetFeatureRight("Purchases");
                var _paymentModes = await AppContext.Current.GetPaymentModesAsync();
                // A new collection is assigned instead of the old one being filled, and the setter
                // raises PaymentModeList so that the bound selector refreshes.
                PaymentModeList = new ObservableCollection<PaymentMode>(_paymentModes) ?? new ObservableCollection<PaymentMode>();
            }
            catch (Exception ex)
            {
                MiteNia.Common.Log.Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
            }
        }
        /// <summary>
        /// This is the command entry point. It adapts the parameterised void signature to the
        /// Task-returning Save.
        /// </summary>
        public override async void Save(object obj = null)
        {
            await Save();
        }

        public override async Task Save()
        {
            try
            {
                // An amount of zero or less is rejected before anything is changed, and the method
                // returns after the alert.
                if (Value <= 0)
                {
                    Utility.AlerteWarnings("Le montant doit être superieure à zéro");
                    return;
                }
                // A PaymentModeId of zero or less means no payment mode has been chosen.
                if (PaymentModeId <= 0)
                {
                    Utility.AlerteWarnings("Le choix d'une méthode de paiement est obligatoire");
                    return;
                }
                // Save checks order, then invoice, then receipt. The properties above check order,
                // then receipt, then invoice.
                if (_supplieradvance.OrderId != null)
                {
                    // The cap is the document's open balance plus the amount this advance already
                    // holds in it. Example: with a TTC of 1000, an AdvancePayment of 600 and an
                    // oldValue of 100, the cap is 1000 - 600 + 100 = 500, so 550 is refused.
                    // Entering 150 moves AdvancePayment to 600 - 100 + 150 = 650.
                    double maxValue = _supplieradvance.Order.TTC - _supplieradvance.Order.AdvancePayment + (oldValue ?? 0);
                    if (maxValue < _supplieradvance.Value)
                    {
                        Utility.AlerteWarnings($"Le montant maximal que vous pouvez saisir est  {maxValue}");
                        return;
                    }
                    // These adjustments change only the in-memory document; the document is
                    // persisted further down, after the advance.
                    if (oldValue != null) _supplieradvance.Order.AdvancePayment -= (double)oldValue;
                    _supplieradvance.Order.AdvancePayment += _supplieradvance.Value;
                }
                else if (_supplieradvance.InvoiceId != null)
                {
                    double maxValue = _supplieradvance.Invoice.TTC - _supplieradvance.Invoice.AdvancePayment + (oldValue ?? 0);
                    if (maxValue < _supplieradvance.Value)
                    {
                        Utility.AlerteWarnings($"Le montant maximal que vous pouvez saisir est  {maxValue}");
                        return;
                    }
                    if (oldValue != null) _supplieradvance.Invoice.AdvancePayment -= (double)oldValue;
                    _supplieradvance.Invoice.AdvancePayment += _supplieradvance.Value;
                }
                else if (_supplieradvance.ReceiptId != null)
                {
                    // The calculation matches the order branch, here using the receipt's TTC and
                    // AdvancePayment. For a new advance oldValue is null, so the cap is just the
                    // open balance.
                    double maxValue = _supplieradvance.Receipt.TTC - _supplieradvance.Receipt.AdvancePayment + (oldValue ?? 0);
                    if (maxValue < _supplieradvance.Value)
                    {
                        Utility.AlerteWarnings($"Le montant maximal que vous pouvez saisir est  {maxValue}");
                        return;
                    }
                    if (oldValue != null) _supplieradvance.Receipt.AdvancePayment -= (double)oldValue;
                    _supplieradvance.Receipt.AdvancePayment += _supplieradvance.Value;
                }
                // The document now counts this amount, so a second Save replaces it instead of adding it again.
                oldValue = _supplieradvance.Value;

                // The advance is saved first, and then the linked document is saved with its
                // adjusted AdvancePayment.
                await AppContext.Current.SaveSupplierAdvanceAsync(_supplieradvance);

                if (_supplieradvance.OrderId != null)
                    await AppContext.Current.SaveSupplierOrderAsync(_supplieradvance.Order);
                else if (_supplieradvance.InvoiceId != null)
                    await AppContext.Current.SaveSupplierInvoiceAsync(_supplieradvance.Invoice);
                else if (_supplieradvance.ReceiptId != null)
                    await AppContext.Current.SaveGoodReceiptAsync(_supplieradvance.Receipt);

                // The window closes only after both saves complete. Any exception skips this line
                // and shows an error alert, which leaves the window open.
                CloseAction();
                Utility.AlerteSuccess("vos informations sont bien enregistrés");
            }
            catch (MiteNia.Common.Exception.MiteNiaNonSaveException ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
                Utility.AlerteError("L'operation n'a pas réussi, Merci de contactez l'administrateur svp !!!");
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
                Utility.AlerteError("Un problème technique empêche actuellement le bon fonctionnement de votre application, Merci de contactez votre administrateur.");
            }
        }
    }
}
