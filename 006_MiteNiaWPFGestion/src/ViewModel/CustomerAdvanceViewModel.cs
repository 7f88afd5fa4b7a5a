/*
 * Backs the form that records a customer advance payment against a sales order, delivery note or
 * invoice. Initialize builds the save and cancel commands and starts LoadDataAsync, which reads
 * the user's rights and takes a selected document out of AppContext.Items, fetching it and linking
 * the advance and its customer to it. Save checks the amount and payment mode, caps the amount at
 * what remains unpaid on the linked document, and moves the document's AdvancePayment from the old
 * amount to the new one. It then saves the advance and the document and dispatches both changes.
 * The remaining properties forward to the wrapped CustomerAdvance or read totals from whichever
 * document it links.
 */
using MiteNia.Common;
using MiteNia.Common.Communication;
using MiteNia.Common.Events;
using MiteNia.Common.Exception;
using MiteNia.Common.Log;
using MiteNia.Common.Pattern;
using MiteNia.Common.Util;
using MiteNia.Common.WPF;
using MiteNia.Gestion.Service.Data;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace MiteNia.WPF.Gestion.ViewModel
{
    public class CustomerAdvanceViewModel : ViewModelBase
    {
        #region Right
        /// <summary>
        /// Both rights start as new FeatureRight objects and are replaced in LoadDataAsync; until
        /// then the SaveCommand predicate reads these defaults.
        /// </summary>
        private FeatureRight _right = new FeatureRight();
        private FeatureRight _salesRight = new FeatureRight();


        #endregion
        #region Commands
        public RelayCommand SaveCommand { get; set; }

        public RelayCommand CancelCommand { get; set; }
        #endregion

        #region Properties
        private CustomerAdvance _customeradvance;

        public CustomerAdvance CustomerAdvance
        {
            get { return _customeradvance; }
            set
            {
                _customeradvance = value;
                // An empty property name with the refresh flag set asks the view to re-read every
                // binding, since all the forwarding properties below read from this object.
                RaisePropertyChanged(string.Empty, true);
            }
        }

        /// <summary>
        /// Amount of this advance already counted in the document, or null for a new advance. Save uses it to
        /// take the old amount back out of the document before adding the new one.
        /// </summary>
        private double? oldValue;

        private ObservableCollection<PaymentMode> _paymentModeList;

        public ObservableCollection<PaymentMode> PaymentModeList
        {
            get { return _paymentModeList; }
            set
            {
                _paymentModeList = value;
                RaisePropertyChanged("PaymentModeList", true);
            }
        }

        #endregion

        #region Constructors
        public CustomerAdvanceViewModel()
        {
            // A new advance is dated today and leaves oldValue null, so Save treats its whole
            // amount as new to the document.
            _customeradvance = new CustomerAdvance { Date = DateTime.Today };
        }

        public CustomerAdvanceViewModel(CustomerAdvance customeradvance)
        {
            _customeradvance = customeradvance;
            // Editing an existing advance records the amount already counted in the linked
            // document's AdvancePayment.
            oldValue = customeradvance.Value;
        }
        #endregion

        #region Methods

        public override object Initialize(Dictionary<string, object> items)
        {
            // The predicate reads the fields each time it is checked, so the rights assigned later
            // in LoadDataAsync are the ones used; saving needs a change plus edit rights on both
            // advances and sales.
            SaveCommand = new RelayCommand(Save, op => HasChanged && _salesRight.Edit && _right.Edit);
            CancelCommand = new RelayCommand(op => CloseAction());
            // Not awaited: Initialize returns before the rights, linked document and payment modes
            // are loaded.
            LoadDataAsync();

            return this;
        }

        /// <summary>
        /// A selected document is passed in through AppContext.Items under a fixed key. For each
        /// key found, the document is fetched again by Id, its Id and CustomerId are copied onto
        /// the advance, and the key is removed so a later form does not pick it up. If several keys
        /// are present each block runs, and the last one sets CustomerId. Being async void,
        /// failures surface only in the catch log.
        /// </summary>
        private async void LoadDataAsync()
        {
            try
            {
                _right = AppContext.Current.GetFeatureRight("CustomerAdvance");
                _salesRight = AppContext.Current.GetFeatureRight("Sales");
                if (Utility.Existe(AppContext.Items, "Sales.SelectedCustomerOrder"))
                {
                    var order_item = Utility.Get<CustomerOrder>(AppContext.Items, "Sales.SelectedCustomerOrder");
                    // The document is fetched by Id instead of using the stored item, so the TTC
                    // and AdvancePayment that Save works with come from the fetched copy.
                    CustomerAdvance.Order = (await AppContext.Current.GetCustomerOrdersAsync(order_item.Id))?.List?.FirstOrDefault();
                    OrderId = CustomerAdvance.Order.Id;
                    CustomerId = CustomerAdvance.Order.CustomerId;
                    AppContext.Items.Remove("Sales.SelectedCustomerOrder");
                }
                if (Utility.Existe(AppContext.Items, "Sales.SelectedGoodDelivery"))
                {
                    var delivery_item = Utility.Get<GoodDelivery>(AppContext.Items, "Sales.SelectedGoodDelivery");
                    CustomerAdvance.Delivery = (await AppContext.Current.GetGoodDeliverysAsync(delivery_item.Id))?.List?.FirstOrDefault();
                    DeliveryId = CustomerAdvance.Delivery.Id;
                    CustomerId = CustomerAdvance.Delivery.CustomerId;
                    AppContext.Items.Remove("Sales.SelectedGoodDelivery");
                }
                if (Utility.Existe(AppContext.Items, "Sales.SelectedCustomerInvoice"))
                {
                    var itp_item = Utility.Get<CustomerInvoice>(AppContext.Items, "Sales.SelectedCustomerInvoice");
                    CustomerAdvance.Invoice = (await AppContext.Current.GetCustomerInvoicesAsync(itp_item.Id))?.List?.FirstOrDefault();
                    InvoiceId = CustomerAdvance.Invoice.Id;
                    CustomerId = CustomerAdvance.Invoice.CustomerId;
                    AppContext.Items.Remove("Sales.SelectedCustomerInvoice");
                }
                // Refreshes every binding once the document is attached, so ItemName, Customer,
                // the totals and Balance show the linked document.
                RaisePropertyChanged(string.Empty, true);
                PaymentModeList = new ObservableCollection<PaymentMode>
                            (await AppContext.Current.GetPaymentModesAsync())
                            ?? new ObservableCollection<PaymentMode>();
            }
            catch (Exception ex)
            {
                // Errors are only logged; the form stays open with whatever was loaded before the
                // failure.
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex, null);
            }
        }

        /// <summary>
        /// Command entry point: the parameter is ignored and the Task-returning overload does the
        /// work.
        /// </summary>
        public override async void Save(object obj = null)
        {
           await Save(); 
        }

        /// <summary>
        /// Every early return calls EndLoading to match StartLoading, and the final EndLoading runs
        /// after both success and a caught error. Errors from the saves are logged and shown to the
        /// user.
        /// </summary>
        public override async Task Save()
        {
            try
            {
                StartLoading();

            // Zero or negative amounts are refused before any document is touched.
            if (Value <= 0)
            {
                Utility.AlerteWarnings("Le montant doit être superieure à zéro");
                EndLoading();
                    return;
            }
            // A PaymentModeId of zero or less is treated as no payment mode chosen.
            if (PaymentModeId <= 0)
            {
                Utility.AlerteWarnings("Le choix d'une méthode de paiement est obligatoire");
                EndLoading();
                return;
            }
            // The checks test OrderId, InvoiceId and DeliveryId in that order and update only the
            // first one that is set.
            if (_customeradvance.OrderId != null)
            {
                // The cap is the unpaid balance plus oldValue, because that old amount is about to
                // be taken back out. Example: TTC 1000, AdvancePayment 300 including this
                // advance's old 100 gives payable = 1000 - 300 + 100 = 800. Entering 250 passes,
                // and AdvancePayment becomes 300 - 100 + 250 = 450.
                var payableValue = (CustomerAdvance.Order.TTC - CustomerAdvance.Order.AdvancePayment) + (oldValue ?? 0);
                if (payableValue < CustomerAdvance.Value)
                {
                    Utility.AlerteWarnings("Le montant maximal que vous pouvez saisir est  " + payableValue);
                    EndLoading();
                    return;
                }
                // Removing the old amount before adding the new one keeps this advance from being
                // counted twice when it is edited.
                if (oldValue!= null)
                {
                    CustomerAdvance.Order.AdvancePayment = CustomerAdvance.Order.AdvancePayment - oldValue.Value;
                }
                CustomerAdvance.Order.AdvancePayment = CustomerAdvance.Order.AdvancePayment + CustomerAdvance.Value;
            }
            else if (CustomerAdvance.InvoiceId != null)
            {
                // Same cap and update as for an order, applied to the invoice's totals.
                var payableValue = CustomerAdvance.Invoice.TTC - CustomerAdvance.Invoice.AdvancePayment + (oldValue ?? 0);
                if (payableValue < CustomerAdvance.Value)
                {
                    Utility.AlerteWarnings("Le montant maximal que vous pouvez saisir est  " + payableValue);
                    EndLoading();
                    return;
                }
                if (oldValue != null)
                {
                    CustomerAdvance.Invoice.AdvancePayment = CustomerAdvance.Invoice.AdvancePayment - oldValue.Value;
                }
                CustomerAdvance.Invoice.AdvancePayment = CustomerAdvance.Invoice.AdvancePayment + CustomerAdvance.Value;
            }
            else if (_customeradvance.DeliveryId != null)
            {
                // Same cap and update again, applied to the delivery's totals.
                var payableValue = CustomerAdvance.Delivery.TTC - CustomerAdvance.Delivery.AdvancePayment + (oldValue ?? 0);
                if (payableValue < CustomerAdvance.Value)
                {
                    Utility.AlerteWarnings("Le montant maximal que vous pouvez saisir est  " + payableValue);
                    EndLoading();
                    return;
                }
                if (oldValue != null)
                {
                    CustomerAdvance.Delivery.AdvancePayment = CustomerAdvance.Delivery.AdvancePayment - oldValue.Value;
                }
                CustomerAdvance.Delivery.AdvancePayment = CustomerAdvance.Delivery.AdvancePayment + CustomerAdvance.Value;

            }
            // The document now counts this amount, so a second Save replaces it instead of adding it again.
            oldValue = CustomerAdvance.Value;
            // Id zero marks an advance that has not been stored yet, so listeners receive Added;
            // otherwise they receive Updated.
            var action = Id == 0 ? EventAction.Added : EventAction.Updated;
            // The pre-tax share is the document's pre-tax total scaled by the fraction of TTC this
            // advance covers. With WithoutTaxAmount 800, TTC 1000 and Value 250, WithoutTaxValue =
            // 800 × 250 / 1000 = 200.
            WithoutTaxValue = (TotalWithoutTaxAmout * Value) / TotalAmout;
            // The advance is stored first, then the document whose AdvancePayment was changed
            // above.
            await AppContext.Current.SaveCustomerAdvanceAsync(_customeradvance);

            // The same single linked document is saved and dispatched as Updated, so subscribers
            // to orders, invoices or deliveries receive the new AdvancePayment.
            if (_customeradvance.OrderId != null)
            {
                await AppContext.Current.SaveCustomerOrderAsync(_customeradvance.Order);
                SPropertyInstanceManager<EventDispatcher<CustomerOrder>>.Instance.Dispatch(_customeradvance.Order, EventAction.Updated);
            }
            else if (_customeradvance.InvoiceId != null)
            {
                await AppContext.Current.SaveCustomerInvoiceAsync(_customeradvance.Invoice);
                SPropertyInstanceManager<EventDispatcher<CustomerInvoice>>.Instance.Dispatch(_customeradvance.Invoice, EventAction.Updated);
            }
            else if (_customeradvance.DeliveryId != null)
            {
                await AppContext.Current.SaveGoodDeliveryAsync(_customeradvance.Delivery);
                SPropertyInstanceManager<EventDispatcher<GoodDelivery>>.Instance.Dispatch(_customeradvance.Delivery, EventAction.Updated);
            }

            // Subscribers to advances get the Added or Updated action chosen before the save; the
            // form then closes and a success message is shown.
            SPropertyInstanceManager<EventDispatcher<CustomerAdvance>>.Instance.Dispatch(_customeradvance, action);
            CloseAction();

            Utility.AlerteSuccess("vos informations sont bien enregistrés");
            }
            catch (MiteNiaNonSaveException ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex, null);
                Utility.AlerteError("L'operation n'a pas réussi, Merci de contactez l'administrateur svp !!!");
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex, null);
                Utility.AlerteError("Un problème technique empêche actuellement le bon fonctionnement de votre application, Merci de contactez votre administrateur.");
            }
            EndLoading();
        }
        #endregion

        #region Redirections Proprety
        /// <summary>
        /// Each forwarding property writes straight into _customeradvance and notifies only its own
        /// name, not the derived properties further down.
        /// </summary>
        public int Id
        {
            get
            {
                return _customeradvance.Id;
            }
            set
            {
                _customeradvance.Id = value;
                RaisePropertyChanged("Id", RefreshAll: false);
            }
        }
        public string Number
        {
            get
            {
                return _customeradvance.Number;
            }
            set
            {
                _customeradvance.Number = value;
                RaisePropertyChanged("Number", RefreshAll: false);
            }
        }
        public string Reference
        {
            get
            {
                return _customeradvance.Reference;
            }
            set
            {
                _customeradvance.Reference = value;
                RaisePropertyChanged("Reference", RefreshAll: false);
            }
        }
        public int? PaymentId
        {
            get
            {
                return _customeradvance.PaymentId;
            }
            set
            {
                _customeradvance.PaymentId = value;
                RaisePropertyChanged("PaymentId", RefreshAll: false);
            }
        }
        public DateTime Date
        {
            get
            {
                return _customeradvance.Date;
            }
            set
            {
                _customeradvance.Date = value;
                RaisePropertyChanged("Date", RefreshAll: false);
            }
        }
        public int PaymentModeId
        {
            get
            {
                return _customeradvance.PaymentModeId;
            }
            set
            {
                _customeradvance.PaymentModeId = value;
                RaisePropertyChanged("PaymentModeId", RefreshAll: false);
            }
        }
        public int CustomerId
        {
            get
            {
                return _customeradvance.CustomerId;
            }
            set
            {
                _customeradvance.CustomerId = value;
                RaisePropertyChanged("CustomerId", RefreshAll: false);
            }
        }
        public int? OrderId
        {
            get
            {
                return _customeradvance.OrderId;
            }
            set
            {
                _customeradvance.OrderId = value;
                RaisePropertyChanged("OrderId", RefreshAll: false);
            }
        }
        public int? DeliveryId
        {
            get
            {
                return _customeradvance.DeliveryId;
            }
            set
            {
                _customeradvance.DeliveryId = value;
                RaisePropertyChanged("DeliveryId", RefreshAll: false);
            }
        }
        public int? InvoiceId
        {
            get
            {
                return _customeradvance.InvoiceId;
            }
            set
            {
                _customeradvance.InvoiceId = value;
                RaisePropertyChanged("InvoiceId", RefreshAll: false);
            }
        }
        public double Value
        {
            get
            {
                return _customeradvance.Value;
            }
            set
            {
                _customeradvance.Value = value;
                RaisePropertyChanged("Value", RefreshAll: false);
            }
        }
        public double WithoutTaxValue
        {
            get
            {
                return _customeradvance.WithoutTaxValue;
            }
            set
            {
                _customeradvance.WithoutTaxValue = value;
                RaisePropertyChanged("WithoutTaxValue", RefreshAll: false);
            }
        }
        public bool IsValidated
        {
            get
            {
                return _customeradvance.IsValidated;
            }
            set
            {
                _customeradvance.IsValidated = value;
                RaisePropertyChanged("IsValidated", RefreshAll: false);
            }
        }
        /// <summary>
        /// The read-only properties from here on derive from the linked document, testing OrderId,
        /// DeliveryId and InvoiceId in that order. They have no setters, so the view sees their
        /// changes only through a full refresh.
        /// </summary>
        public string ItemName
        {
            get
            {
                if (OrderId != null) return "Commande";
                if (DeliveryId != null) return "Bon Livraison";
                if (InvoiceId != null) return "Facture";
                return string.Empty;
            }
        }

        public string ItemNumber
        {
            get
            {
                // The null-conditional access gives null when the id is set but the document
                // object is not attached.
                if (OrderId != null) return CustomerAdvance.Order?.Number;
                if (DeliveryId != null) return CustomerAdvance.Delivery?.Number;
                if (InvoiceId != null) return CustomerAdvance.Invoice?.Number;
                return string.Empty;
            }
        }

        public Customer Customer
        {
            get
            {
                // The customer comes from the linked document; with no linked document the result
                // is null.
                if (OrderId != null) return CustomerAdvance.Order.Customer;
                if (DeliveryId != null) return CustomerAdvance.Delivery.Customer;
                if (InvoiceId != null) return CustomerAdvance.Invoice.Customer;
                return null;
            }
        }
        public PaymentMode PaymentMode
        {
            get
            {
                return _customeradvance.PaymentMode;
            }
            set
            {
                _customeradvance.PaymentMode = value;
                RaisePropertyChanged("PaymentMode", RefreshAll: false);
            }
        }
        public double TotalAmout
        {
            get
            {
                // TTC of the linked document, or 0 when none is linked; Save divides by this to
                // split the advance into its pre-tax share.
                if (OrderId != null) return CustomerAdvance.Order.TTC;
                if (DeliveryId != null) return CustomerAdvance.Delivery.TTC;
                if (InvoiceId != null) return CustomerAdvance.Invoice.TTC;
                return 0;
            }
        }
        public double TotalWithoutTaxAmout
        {
            get
            {
                // Pre-tax total of the linked document, or 0 when none is linked; Save uses it
                // with TotalAmout to compute WithoutTaxValue.
                if (OrderId != null) return CustomerAdvance.Order.WithoutTaxAmount;
                if (DeliveryId != null) return CustomerAdvance.Delivery.WithoutTaxAmount;
                if (InvoiceId != null) return CustomerAdvance.Invoice.WithoutTaxAmount;
                return 0;
            }
        }
        public double AdvancePayment
        {
            get
            {
                // Amount already advanced on the linked document, including this advance once it
                // has been saved.
                if (OrderId != null) return CustomerAdvance.Order.AdvancePayment;
                if (DeliveryId != null) return CustomerAdvance.Delivery.AdvancePayment;
                if (InvoiceId != null) return CustomerAdvance.Invoice.AdvancePayment;
                return 0;
            }
        }
        public double Balance
        {
            get
            {
                // Unpaid remainder: TTC 1000 with AdvancePayment 450 gives 550. With no linked
                // document both terms are 0, so Balance is 0.
                return TotalAmout - AdvancePayment;
            }
        }
        #endregion
    }
}
