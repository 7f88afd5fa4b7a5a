/*
 * View model for a single payment to a supplier, built on the generic payment base and wrapping a
 * SupplierPayment stored in the inherited _base field. Loading chooses its starting items from an
 * invoice or supplier have left in AppContext.Items, or from the saved payment items when Id is
 * above zero. Saving may first split the remainder off as an advance, keeps only the selected
 * items, stores the payment through AppContext, broadcasts the change, then records the advance.
 * Rollback asks for confirmation before reverting the payment.
 */
using MiteNia.Common;
using MiteNia.Common.Events;
using MiteNia.Common.Log;
using MiteNia.Common.Pattern;
using MiteNia.Common.Util;
using MiteNia.Common.WPF;
using MiteNia.Gestion.Service.Data;
using MiteNia.Gestion.Service.Data.Enum;
using MiteNia.WPF.Gestion.ViewModel.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using MiteNia.Common.Exception;

namespace MiteNia.WPF.Gestion.ViewModel
{
    public class SupplierPaymentViewModel : PaymentBaseViewModel<Supplier>
    {
        /// <summary>
        /// The as cast gives null whenever _base holds something other than a SupplierPayment, and
        /// every member reading through it then fails.
        /// </summary>
        private SupplierPayment _supplierpayment { get { return _base as SupplierPayment; } }

        public SupplierPayment SupplierPayment
        {
            get { return _base as SupplierPayment; }
            set
            {
                _base = value;
                // An empty property name notifies bindings that every property may have changed,
                // since the whole wrapped payment is swapped.
                this.RaisePropertyChanged(string.Empty, !HasChanged);
            }
        }

        public override int ThirdId
        {
            get { return _supplierpayment.SupplierId; }
            set
            {
                _supplierpayment.SupplierId = value;
                this.RaisePropertyChanged("ThirdId", false);
            }
        }

        public Supplier Supplier
        {
            get { return _supplierpayment.Supplier; }
            set
            {
                _supplierpayment.Supplier = value;
                this.RaisePropertyChanged(nameof(Supplier), false);
            }
        }

        /// <summary>
        /// The method is called to load the object.
        /// </summary>
        /// <param name="items">items passed to the view model.</param>
        public override object Initialize(Dictionary<string, object> items)
        {
            // LoadDataAsync is async void, so loading continues after this returns; the items
            // dictionary is not passed to the base, which receives null.
            this.LoadDataAsync();

            return base.Initialize(null);
        }

        public override async void Save(object obj = null)
        {
            // Errors are handled inside the Task overload, so this wrapper only awaits it.
            await Save();
        }

        public override async System.Threading.Tasks.Task Save()
        {
            try
            {
                // BeforeSave decides whether the remainder becomes an advance.
                bool doAdvance = this.BeforeSave();
                // The remainder is captured before Amount is reduced, so the advance gets the
                // value from before the subtraction: Amount 1000 with RestAmount 200 saves a
                // payment of 800 and an advance of 200.
                double adAmount = this.RestAmount;
                if (doAdvance)
                {
                    this.Amount -= this.RestAmount;
                }

                // With no selected item the payment itself is not saved, yet any advance is still
                // added and the view still closes.
                if (this.Items.Any(a => a.IsSelected))
                {
                    // The action is chosen before saving, while Id still shows whether the payment
                    // is new.
                    var action = Id == 0 ? EventAction.Added : EventAction.Updated;
                    // A fresh list replaces previous items, so only the currently selected ones
                    // are stored.
                    _supplierpayment.Items = new List<PaymentItem>();
                    var list = this.Items?.Where(a => a.IsSelected)?.Select(a => a.PaymentItem);
                    if (list != null && list.Any()) _supplierpayment.Items.AddRange(list);

                    // The returned payment replaces _base, and the supplier is then set again on
                    // that returned object from SelectedThird.
                    _base = await AppContext.Current.SaveSupplierPaymentAsync(_supplierpayment);

                    SupplierPayment.Supplier = SelectedThird as Supplier;

                    //Diffusion de l'information
                    SPropertyInstanceManager<EventDispatcher<SupplierPayment>>.Instance.Dispatch(_supplierpayment, action);
                }

                if (doAdvance)
                {
                    await this.AddAdvanceAsync(adAmount);
                }

                // Only reached when nothing threw; EndLoading below runs on every path because no
                // catch rethrows.
                CloseAction();
                Utility.AlerteSuccess("vos informations sont bien enregistrés");
            }
            catch (MiteNiaNonSaveException ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
                Utility.AlerteError("L'operation n'a pas réussi, Merci de contactez l'administrateur svp !!!");
            }
            catch (InvalidOperationException ex)
            {
                Utility.AlerteError(ex.Message);
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
                Utility.AlerteError("Un problème technique empêche actuellement le bon fonctionnement de votre application, Merci de contactez votre administrateur.");
            }

            this.EndLoading();
        }

        protected override async void LoadDataAsync()
        {
            try
            {
                // Rights are set before the base load runs.
                _right = AppContext.Current.GetFeatureRight("SupplierPayment");
                _parentRight = AppContext.Current.GetFeatureRight("Purchases");
                base.LoadDataAsync();

                if (Utility.Existe(AppContext.Items, "Purchases.SelectedInvoice"))
                {
                    var invoice = Utility.Get<SupplierInvoice>(AppContext.Items, "Purchases.SelectedInvoice");

                    // The entry is removed so a later payment view does not pick up the same
                    // invoice again.
                    AppContext.Items.Remove("Purchases.SelectedInvoice");

                    ThirdId = invoice.SupplierId;
                    _searchThird = invoice.Supplier?.Name;

                    AddPaymentItem(invoice, true);
                    RaisePropertyChanged("SearchThird", !HasChanged);

                    //Voir la consideration des avoirs dans la facture
                    var item = await AppContext.Current.GetSupplierHavesAsync(invoiceId: invoice.Id);
                    // Only the first have returned for the invoice is added, and only when it is
                    // validated.
                    var have = item?.List?.FirstOrDefault();
                    if (have != null && have.IsValidated)
                    {
                        AddPaymentItem(have, true);
                    }
                }
                else if (Utility.Existe(AppContext.Items, "Sales.SelectedSupplierHave"))
                {
                    var have = Utility.Get<SupplierHave>(AppContext.Items, "Sales.SelectedSupplierHave");
                    // The have is fetched again by its id, and that fetched copy supplies the
                    // supplier and items.
                    var item = await AppContext.Current.GetSupplierHavesAsync(have.Id);
                    have = item?.List?.FirstOrDefault();
                    AppContext.Items.Remove("Sales.SelectedSupplierHave");

                    _searchThird = have.Supplier?.Name;

                    RaisePropertyChanged("SearchThird", !HasChanged);

                    ThirdId = have.SupplierId;
                    AddPaymentItem(have, true);
                }
                else if (Id > 0)
                {
                    // Invoice and have items are merged; a null invoice result becomes an empty
                    // list.
                    var list = await AppContext.Current.GetPaymentItemsAsync(Id, ItemsEnum.SupplierInvoice) ?? new List<PaymentItem>();
                    var crs = await AppContext.Current.GetPaymentItemsAsync(Id, ItemsEnum.SupplierHave);

                    list.AddRange(crs);

                    Items = new System.Collections.ObjectModel.ObservableCollection<PaymentItemViewModel>(list?.ConvertAll(a => new PaymentItemViewModel(a)));

                    // Totals are recalculated once the item collection exists.
                    Recalculate();

                    EnableMultiple = true;

                }
                else
                {
                    EnableEdit = true;
                }

                // Runs after whichever branch above was taken, so a known supplier always
                // refreshes the search text.
                if (Supplier != null)
                {
                    _searchThird = Supplier?.Name;
                    RaisePropertyChanged("SearchThird", !HasChanged);
                }
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
            }
        }

        protected override async void LoadNotPaidItemsAsync()
        {
            // Items is cleared first, so with no selected supplier the list is left empty.
            Items.Clear();

            if (SelectedThird == null) return;

            // Each invoice query is limited to 150 results per status.
            var invoices = (await AppContext.Current.GetSupplierInvoicesAsync(supplierId: ThirdId, statusId: 1, size: 150))?.List;
            var Tinvoices = (await AppContext.Current.GetSupplierInvoicesAsync(supplierId: ThirdId, statusId: 6, size: 150))?.List;

            var haves = (await AppContext.Current.GetSupplierHavesAsync(supplierId: ThirdId, statusId: 1))?.List;


            invoices?.ForEach(item => this.AddPaymentItem(item));

            // Invoices of the second status are added only when their Status flag is false, and
            // they come after the first group and before the haves.
            Tinvoices = Tinvoices?.Where(a => !a.Status)?.ToList();
            Tinvoices?.ForEach(item => this.AddPaymentItem(item));
            haves?.ForEach(item => this.AddPaymentItem(item));
        }

        protected override async void RollbackPayment(object obj)
        {
            try
            {
                // Nothing is sent unless the user confirms.
                if (Utility.AlerteQuestion("êtes-vous sûr de déclarer ce règlement impayé ?"))
                {
                    // The rollback is always requested with ItemsEnum.SupplierInvoice for this payment id.
                    await AppContext.Current.RollbackPaymentAsync(Id, ItemsEnum.SupplierInvoice);

                    // CloseAction may be null here, hence the conditional call.
                    this.CloseAction?.Invoke();
                    Utility.AlerteSuccess("votre operation a bien réussi");
                }
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
                Utility.AlerteError("Un problème technique empêche actuellement le bon fonctionnement de votre application, Merci de contactez votre administrateur.");
            }
        }

        public SupplierPaymentViewModel()
        {
            // A new payment starts dated today.
            _base = new SupplierPayment { Date = DateTime.Today };
        }

        public SupplierPaymentViewModel(SupplierPayment supplierpayment)
        {
            _base = supplierpayment;
        }
    }
}
