/*
 * Edits a customer payment and spreads it over the customer's invoices and credit notes.
 * Initialize starts LoadDataAsync, which fills Items in one of three ways: from an invoice or
 * credit note left in AppContext.Items by the sales screen, from the saved items when Id is
 * positive, or not at all for a new free payment. LoadNotPaidItemsAsync lists open documents once
 * a customer is chosen. Save stores the selected items through AppContext, announces the change,
 * and may book the remainder as an advance. The payment itself lives in the inherited _base field,
 * which the properties cast to CustomerPayment.
 */
using MiteNia.Gestion.Service.Data;
using MiteNia.Gestion.Service.Assembler;
using MiteNia.Common.Exception;
using MiteNia.Common.Log;
using MiteNia.Common.Util;
using MiteNia.WPF.Gestion.ViewModel.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Collections.ObjectModel;
using MiteNia.Common.Pattern;
using MiteNia.Common.Events;
using MiteNia.Gestion.Service.Data.Enum;

namespace MiteNia.WPF.Gestion.ViewModel
{
    public class CustomerPaymentViewModel : PaymentBaseViewModel<Customer>
    {
        #region Properties
        /// <summary>
        /// Cast view of _base; it is null when _base holds another type, and ThirdId and Customer
        /// would then throw.
        /// </summary>
        private CustomerPayment _customerpayment
        {
            get { return this._base as CustomerPayment; }
        }
        // The invoice or credit note the payment was opened from (AppContext.Items), read once
        // in LoadDataAsync.
        private CustomerInvoice _invoice;
        private CustomerHave _have;

        public CustomerPayment CustomerPayment
        {
            get { return this._base as CustomerPayment; }
            set
            {
                this._base = value;
                // An empty property name tells WPF bindings to refresh every property of the view
                // model.
                RaisePropertyChanged(string.Empty, !this.HasChanged);
            }
        }

        public override int ThirdId
        {
            get { return this._customerpayment.CustomerId; }
            set
            {
                this._customerpayment.CustomerId = value;
                RaisePropertyChanged("ThirdId");
            }
        }

        public Customer Customer
        {
            get { return this._customerpayment.Customer; }
            set
            {
                this._customerpayment.Customer = value;
                RaisePropertyChanged("Customer");
            }
        }
        #endregion

        public override object Initialize(Dictionary<string, object> items)
        {
            // LoadDataAsync is async void and is not awaited, so base.Initialize returns while
            // loading may still be running.
            LoadDataAsync();

            return base.Initialize(items);
        }

        public override async void Save(object obj = null)
        {
            try
            {
                StartLoading();

                // A true result turns the unallocated remainder into a separate advance.
                bool doAdvance = this.BeforeSave();

                // RestAmount is captured before Amount is reduced. For example, with Amount 1000
                // and RestAmount 200, the payment is saved at 800 and an advance of 200 is added
                // afterwards.
                var adAmount = this.RestAmount;

                if (doAdvance)
                {
                    
                    this.Amount -= this.RestAmount;
                }

                // The payment is only written when at least one item is selected; otherwise only
                // the advance, if any, is booked before closing.
                if (this.Items.Any(a => a.IsSelected))
                {
                    // An Id of 0 marks a payment that has not been saved yet.
                    var action = this.Id == 0 ? EventAction.Added : EventAction.Updated;

                    this._customerpayment.Items = new List<PaymentItem>();

                    var list = this.Items?.Where(a => a.IsSelected)?.Select(a => a.PaymentItem);

                    if (list != null && list.Any())
                        this._customerpayment.Items.AddRange(list);

                    // The payment returned by the service replaces _base, so Customer is set again
                    // from SelectedThird before listeners receive the event.
                    this._base = await AppContext.Current.SaveCustomerPaymentAsync(this._customerpayment);

                    this._customerpayment.Customer = this.SelectedThird as Customer;

                    SPropertyInstanceManager<EventDispatcher<CustomerPayment>>.Instance.Dispatch(this._customerpayment, action);
                }

                // The advance is booked after the payment, using the amount captured before Amount
                // was reduced.
                if (doAdvance)
                    await this.AddAdvanceAsync(adAmount);

                this.CloseAction();

                Utility.AlerteSuccess("vos informations sont bien enregistrés");
            }
            catch (MiteNiaNonSaveException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, e);

                Utility.AlerteError("L'operation n'a pas réussi, Merci de contactez l'administrateur svp !!!");
            }
            catch (InvalidOperationException e)
            {
                // Only the message is shown; this exception type is not logged.
                Utility.AlerteError(e.Message);
            }
            catch (Exception e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, e);

                Utility.AlerteError("Un problème technique empêche actuellement le bon fonctionnement de votre application, Merci de contactez votre administrateur.");
            }

            // Every exception is caught above, so loading always ends here.
            EndLoading();
        }

        protected override async void LoadDataAsync()
        {
            try
            {
                // Rights are read before base.LoadDataAsync runs.
                this._right = AppContext.Current.GetFeatureRight("CustomerPayment");
                this._parentRight = AppContext.Current.GetFeatureRight("Sales");

                base.LoadDataAsync();

                if (Utility.Existe(AppContext.Items, "Sales.SelectedCustomerInvoice"))
                {
                    // Invoice
                    this._invoice = Utility.Get<CustomerInvoice>(AppContext.Items, "Sales.SelectedCustomerInvoice");

                    // Invoice
                    this._invoice = (await AppContext.Current.GetCustomerInvoicesAsync(this._invoice.Id, size: 150))?.List?.FirstOrDefault();

                    // Uses the copy fetched again by Id, not the object taken from
                    // AppContext.Items.
                    this.AddPaymentItem(this._invoice);

                    // The key is removed so that a later payment window does not pick up the same
                    // invoice.
                    AppContext.Items.Remove("Sales.SelectedCustomerInvoice");

                    this._searchThird = this._invoice?.Customer?.Name;

                    // Setting ThirdId writes CustomerId into the payment.
                    this.ThirdId = this._invoice.CustomerId;

                    RaisePropertyChanged("SearchThird", !this.HasChanged);

                    // Have
                    this._have = (await AppContext.Current.GetCustomerHavesAsync(invoiceId: this._invoice.Id, size: 150))?.List?.FirstOrDefault();

                    // A credit note linked to the invoice is offered only once it is validated.
                    if (this._have != null && this._have.IsValidated)
                    {
                        this.AddPaymentItem(this._have);
                    }

                    // Both fields are only used during this load and are cleared afterwards.
                    this._invoice = null;

                    this._have = null;
                }
                else if (Utility.Existe(AppContext.Items, "Sales.SelectedCustomerHave"))
                {
                    // Have
                    this._have = Utility.Get<CustomerHave>(AppContext.Items, "Sales.SelectedCustomerHave");

                    // Have
                    this._have = (await AppContext.Current.GetCustomerHavesAsync(this._have.Id, size: 150))?.List?.FirstOrDefault();

                    // The key is removed so that a later payment window does not reuse this credit
                    // note.
                    AppContext.Items.Remove("Sales.SelectedCustomerHave");

                    this._searchThird = this._have?.Customer?.Name;

                    this.ThirdId = this._have.CustomerId;

                    RaisePropertyChanged("SearchThird", !this.HasChanged);

                    this.AddPaymentItem(this._have);

                    this._have = null;
                }
                else if (this.Id > 0)
                {
                    #region Payment

                    // Invoice lines and credit-note lines are fetched separately and merged; a
                    // null invoice list becomes an empty one.
                    var items = await AppContext.Current.GetPaymentItemsAsync(this.Id, ItemsEnum.CustomerInvoice) ?? new List<PaymentItem>();

                    var cashItems = await AppContext.Current.GetPaymentItemsAsync(this.Id, ItemsEnum.CustomerHave);

                    items.AddRange(cashItems);

                    // Each stored item is wrapped in its own PaymentItemViewModel for binding.
                    this.Items = new ObservableCollection<Common.PaymentItemViewModel>(items?.ConvertAll(new System.Converter<PaymentItem, PaymentItemViewModel>(item => new PaymentItemViewModel(item))));

                    this.Recalculate();

                    // Saved payments allow multiple selection, while a new payment without a
                    // source document is opened for editing instead.
                    this.EnableMultiple = true;

                    #endregion
                }
                else
                    this.EnableEdit = true;

                // For a loaded payment, the search box shows its customer's name.
                if (this.Customer != null)
                {
                    this._searchThird = this.Customer?.Name;
                    RaisePropertyChanged("SearchThird", !this.HasChanged);
                }
            }
            catch (MiteNiaNonLoadException e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, e);

                Utility.AlerteError("L'operation n'a pas réussi, Merci de contactez l'administrateur svp !!!");
            }
            catch (Exception e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, e);

                Utility.AlerteError("Un problème technique empêche actuellement le bon fonctionnement de votre application, Merci de contactez votre administrateur.");
            }
        }

        protected override async void LoadNotPaidItemsAsync()
        {
            // The list is cleared first, so with no customer selected it stays empty.
            this.Items.Clear();

            if (this.SelectedThird == null)
                return;

            // Up to 150 documents are read for each query, all for the current ThirdId.
            var invoices = (await AppContext.Current.GetCustomerInvoicesAsync(customerId: this.ThirdId, statusId: 1, size: 150))?.List;

            var Tinvoices = (await AppContext.Current.GetCustomerInvoicesAsync(customerId: this.ThirdId, statusId: 6, size: 150))?.List;

            var haves = (await AppContext.Current.GetCustomerHavesAsync(customerId: this.ThirdId, statusId: 1, size: 150))?.List;

            invoices?.ForEach(item => AddPaymentItem(item, false));

            // From the second invoice query, only invoices whose Status is false are kept.
            Tinvoices = Tinvoices?.Where(a => !a.Status)?.ToList();

            Tinvoices?.ForEach(item => AddPaymentItem(item, false));
            
            // Every item is added with false as the second argument, so none of them starts
            // selected.
            haves?.ForEach(item => AddPaymentItem(item, false));
        }

        protected override async void RollbackPayment(object obj)
        {
            try
            {
                // Nothing is changed unless the user confirms the question.
                if (Utility.AlerteQuestion("êtes-vous sûr de déclarer ce règlement impayé ?"))
                {
                    // The rollback is requested with the CustomerInvoice kind for this payment Id.
                    await AppContext.Current.RollbackPaymentAsync(this.Id, ItemsEnum.CustomerInvoice);

                    this.CloseAction?.Invoke();

                    Utility.AlerteSuccess("votre operation a bien réussi");
                }
            }
            catch (Exception e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, e);

                Utility.AlerteError("Un problème technique empêche actuellement le bon fonctionnement de votre application, Merci de contactez votre administrateur.");
            }
        }

        #region Construtors

        public CustomerPaymentViewModel()
        {
            // A new payment is dated today and gets a number from AppHelper.GetNumber.
            this._base = new CustomerPayment()
            {
                Date = DateTime.Today,

                Number = Helper.AppHelper.GetNumber("RC"),
            };
            // New payments start with the Auto amount type.
            this.AmountType = PaymentAmountTypeEnum.Auto;

        }

        public CustomerPaymentViewModel(CustomerPayment customerpayment)
		{
            // Wraps an existing payment and leaves AmountType unset.
            this._base = customerpayment;

        }
        #endregion
    }
}
