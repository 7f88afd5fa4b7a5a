/*
 * Base view model for customer sales documents, built on OrderBaseViewModel. It adds customer
 * lookup and selection, permission checks that also depend on the "Sales" feature right, product
 * suggestions, and loading of the document workflow chain. Typing in SearchClient opens the
 * customer popup and starts a search that fills CustomersList. Picking a Customer copies its
 * commercial, rebuilds the search text and closes the popup. Initialize must run before
 * LoadDataAsync replaces _salesRight, so the command predicates read the loaded right. The four
 * Load…WorkFlowAsync methods call one another down the chain quotation → order → delivery →
 * invoice → credit note, giving ItemWorkflow entries with Order 0 to 4.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using MiteNia.Common;
using MiteNia.Common.Communication;
using MiteNia.Common.WPF;
using MiteNia.Gestion.Service.Data;
using MiteNia.Gestion.Service.Data.Enum;
using MiteNia.Common.Log;
using MiteNia.WPF.Gestion.Views;

namespace MiteNia.WPF.Gestion.ViewModel
{
    public abstract class CustomerOrderBaseViewModel<ChildT> : OrderBaseViewModel<ChildT> where ChildT : OrderItemBaseViewModel
    {
        /// <summary>
        /// Resolves to null if _orderbase is not a CustomerOrderBase. Customer and CustomerId
        /// dereference it without a check, so they rely on the CustomerOrderBase passed to the
        /// constructor.
        /// </summary>
        protected CustomerOrderBase CustomerOrderBase => _orderbase as CustomerOrderBase;
        private ObservableCollection<MiteNia.Gestion.Service.Data.Customer> _customersList;
        private bool _isCustomerPopUpOpen;
        public bool IsCustomerPopUpOpen
        {
            get
            {
                return _isCustomerPopUpOpen;
            }
            set
            {
                _isCustomerPopUpOpen = value;
                RaisePropertyChanged("IsCustomerPopUpOpen", !HasChanged);
            }
        }
        public bool BarCodeEnabled
        {
            get
            {
                // A customer must be chosen (non-zero CustomerId) before barcode entry is allowed.
                // The CustomerId setter raises BarCodeEnabled because this value depends on it.
                return !IsValidated && CustomerId != 0 && _right.Edit && _salesRight.Edit;
            }
        }

        public override bool EnableEdit
        {
            get
            {
                return !IsValidated && _right.Edit && _salesRight.Edit;
            }
        }
        public ObservableCollection<MiteNia.Gestion.Service.Data.Customer> CustomersList
        {
            get
            {
                return _customersList;
            }
            set
            {
                _customersList = value;
                RaisePropertyChanged("CustomersList", true);
            }
        }

        public MiteNia.Gestion.Service.Data.Customer Customer
        {
            get
            {
                return CustomerOrderBase.Customer;
            }
            set
            {
                CustomerOrderBase.Customer = value;
                // The commercial is copied only when the customer is a Third; any other customer,
                // or null, clears CommercialId to null.
                CommercialId = (value as Third)?.CommercialId;
                if (value != null)
                    UpdateThirdComponent(value);
                RaisePropertyChanged("Customer", false);
                // Closes the popup last, so choosing a customer from the list hides it after the
                // new value is published.
                IsCustomerPopUpOpen = false;
            }
        }

        /// <summary>
        /// Writes the display text to _searchClient directly rather than through SearchClient, so
        /// it neither reopens the popup nor starts a new search. For a child customer it fetches
        /// the parent by ParentId: parent "Acme" with child "Depot" gives "Acme ➢ Depot". If no
        /// parent is found, the text stays as it was.
        /// </summary>
        private async void UpdateThirdComponent(Customer value)
        {
            if (value?.ParentId != null)
            {
                MiteNia.Gestion.Service.Data.Customer first = (await AppContext.Current.GetCustomersAsync(value.ParentId, null, true, null, null, 1, 150)).List?.FirstOrDefault();
                if (first != null)
                    _searchClient = first.Name + " ➢ " + (value?.Name ?? "");
            }
            else
                _searchClient = (value?.Name ?? "");
            RaisePropertyChanged("SearchClient", !HasChanged);
        }

        public int CustomerId
        {
            get
            {
                return CustomerOrderBase.CustomerId;
            }
            set
            {
                // The customer id drives both the add-item and barcode permissions, hence the
                // extra notification for BarCodeEnabled.
                CustomerOrderBase.CustomerId = value;
                RaisePropertyChanged("CustomerId", false);
                RaisePropertyChanged("BarCodeEnabled", false);
            }
        }
        private string _searchClient;
        public string SearchClient
        {
            get
            {
                return _searchClient;
            }
            set
            {
                _searchClient = value;
                // The popup is opened on every keystroke. A blank value then sets Customer to
                // null, whose setter closes the popup again.
                IsCustomerPopUpOpen = true;
                RaisePropertyChanged("SearchClient", !HasChanged);
                if (string.IsNullOrWhiteSpace(_searchClient))
                {
                    Customer = null;
                    CustomerId = 0;
                }
                else
                    SearchCustomerAsync();
            }
        }
        protected bool _showCustomerProductOnly;
        public bool ShowCustomerProductOnly
        {
            get { return _showCustomerProductOnly; }
            set
            {
                _showCustomerProductOnly = value;
                RaisePropertyChanged("ShowCustomerProductOnly", false);
                // Only switching the filter on triggers a new product search. Switching it off
                // keeps the current ProductList.
                if(value)
                {
                    SearchProductsAsync();
                }
            }
        }
        /// <summary>
        /// Starts as a default right and is replaced in LoadDataAsync. The command predicates read
        /// the field each time they are evaluated, so they see the loaded value.
        /// </summary>
        protected FeatureRight _salesRight = new FeatureRight();
        public CustomerOrderBaseViewModel(CustomerOrderBase orderbase) : base(orderbase)
        {

        }
        public override object Initialize(Dictionary<string, object> items)
        {
            // Suggestions and new lines both need an unvalidated document with a customer, plus
            // edit rights on both the document feature and Sales.
            OrderHistoricCommand = new RelayCommand(SuggestionProduct, (op) => !IsValidated && CustomerId != 0 && _right.Edit && _salesRight.Edit);
            AddItemCommand = new RelayCommand(AddItem, (op) => !IsValidated && CustomerId != 0 && _right.Edit && _salesRight.Edit);
            SaveCommand = new RelayCommand(Save, (op) => HasChanged && _right.Edit && _salesRight.Edit);
            NewCommand = new RelayCommand(New, (op) => _right.Edit && _salesRight.Edit && !AppContext.Current.Exercice.Fenced);

            RemoveItemCommand = new RelayCommand((op) =>
            {
                // Lines with Id 0 have never been saved, so they are only dropped from ItemsList.
                // Saved lines are kept in _removedItemsList.
                if(SelectedItem.Id != 0)
                    _removedItemsList.Add(SelectedItem);
                ItemsList.Remove(SelectedItem);
            }, (op) => SelectedItem != null && _right.Edit && _salesRight.Edit);

            // The command parameter chooses the direction: "Validate" only works on an unvalidated
            // document and "UnValidate" only on a validated one. Both require a saved document (Id
            // ≠ 0) with no pending changes, not transferred, Status false, and the Validate right
            // from _right.
            ValidateCommand = new RelayCommand(Validate, (name) =>
            {
                return ((!IsValidated && name as string == "Validate") || (IsValidated && name as string == "UnValidate")) && (!HasChanged && Id != 0 && _right.Validate && !IsTransferred && !Status);
            });
            PrintCommand = new RelayCommand(Print, (op) => Id != 0 && _right.Print && _salesRight.Print);
            RemoveCommand = new RelayCommand(Remove, (op) => Id != 0 && _right.Delete && !IsValidated && _salesRight.Delete);
            // The commands are assigned before base.Initialize runs.
            return base.Initialize(items);
        }
        protected override async void SearchProductsAsync()
        {
            // Filters by the current keyword and customer, and optionally by that customer's
            // products only. Only the first page of 20 is loaded.
            var message = await AppContext.Current.GetProductsAsync(new MiteNia.Gestion.Service.Inputs.ProductSearchCriteria { Keyword = _searchProduct, CustomerId = CustomerId, OnlyCustomers = ShowCustomerProductOnly, Page = 1, Size = 20 });
            // A missing list becomes an empty collection, so the binding always receives a
            // non-null collection.
            ProductList = new ObservableCollection<Product>(message.List ?? new List<Product>());
        }
        protected override void ClosePopUp(object param)
        {
            // The parameter names the popup to close; any other value is ignored.
            switch (param as string)
            {
                case "Customer":
                    IsCustomerPopUpOpen = false;
                    break;
                case "Product":
                    IsProductPopUpOpen = false;
                    break;
            }
        }
        private async void SearchCustomerAsync()
        {
            // Searches by the typed text with no parent filter and keeps the first page of 20
            // results.
            var message = await AppContext.Current.GetCustomersAsync(null, SearchClient, true, null, null, 1, 20);
            CustomersList = new ObservableCollection<Customer>(message.List ?? new List<Customer>());
        }
        /// <summary>
        /// Shows the modal overlay, passes the current customer to the dialog through
        /// AppContext.Items, and waits for the dialog to close. It then fetches each ticked product
        /// by id and hands it to the subclass. Exceptions are logged, and HideModal comes after the
        /// catch, so the overlay is removed either way.
        /// </summary>
        protected async void SuggestionProduct(object obj)
        {
            ShowModal();
            try
            {
                AppContext.Items.Add("SelectedCustomerForSuggestion", Customer);
                SuggestionView view = new SuggestionView();
                view.ShowDialog();
                var vm = view.DataContext;
                
                if(vm is SuggestionListViewModel _svm)
                {
                    var selected = _svm.SuggestionList.Where(a => a.IsSelected);
                    if(selected != null && selected.Any())
                    {
                        foreach(var item in selected)
                        {
                            var suggestion = await AppContext.Current.GetProductsAsync(new MiteNia.Gestion.Service.Inputs.ProductSearchCriteria { Id = item.ProductId, Page = 1, Size = 150 });
                            var produt = suggestion?.List?.FirstOrDefault();
                            // produt is null when the id returns no product; the subclass receives
                            // that null.
                            AddProdutFromSuggestion(item, produt);
                        }
                    }
                }
            }
            catch (Exception ex) { Logger.TraceLog(LProjectEnum.GESTION_WPF, ex); }
            HideModal();
        }
        /// <summary>
        /// Each concrete document decides how a suggestion and its product become a line.
        /// </summary>
        protected abstract void AddProdutFromSuggestion(SuggestionViewModel item, Product produt);
        /// <summary>
        /// Loads base data first, then rebuilds the customer text and fetches the Sales right. It
        /// finishes with an empty-name notification, which WPF treats as "all properties changed",
        /// so bindings re-read values that depend on the new right.
        /// </summary>
        public override void LoadDataAsync()
        {
            base.LoadDataAsync();
            UpdateThirdComponent((_orderbase as CustomerOrderBase).Customer);
            _salesRight = AppContext.Current.GetFeatureRight("Sales");
            RaisePropertyChanged(string.Empty, true);
        }

        /// <summary>
        /// The quotation is entry Order 0. If validated, the first existing successor is followed,
        /// checked in the order customer order, delivery, invoice. For example, a validated
        /// quotation with no order but a delivery gives [Devis, Bon de livraison, …]. Only the
        /// first of up to 150 results is used at each step.
        /// </summary>
        protected async Task<List<ItemWorkflow>> LoadQuotationWorkFlowAsync(Quotation quotation)
        {
            if (quotation == null)
            {
                // Every call inside this chain passes a non-null document, so a null return only
                // reaches outside callers.
                return null;
            }

            var items = new List<ItemWorkflow>()
            {
                new ItemWorkflow(){ Id = quotation.Id, Number = quotation.Number, Date = quotation.Date, IsTransfered = quotation.IsTransferred, Order = 0, ItemId = ItemsEnum.Quotation, Type = "Devis" }
            };

            // An unvalidated document cannot have successors here, so the chain stops at it.
            if (!quotation.IsValidated)
            {
                return items;
            }

            var order = (await AppContext.Current.GetCustomerOrdersAsync(quotationId: quotation.Id, size: 150))?.List?.FirstOrDefault();
            if (order != null)
            {
                items.AddRange(await LoadOrderWorkFlowAsync((CustomerOrder)order));
            }
            else
            {
                var delivery = (await AppContext.Current.GetGoodDeliverysAsync(quotationId: quotation.Id, size: 150))?.List?.FirstOrDefault();
                if (delivery != null)
                {
                    items.AddRange(await LoadDeliveryWorkFlowAsync((GoodDelivery)delivery));
                }
                else
                {
                    var invoice = (await AppContext.Current.GetCustomerInvoicesAsync(quotationId: quotation.Id, size: 150))?.List?.FirstOrDefault();
                    if (invoice != null)
                    {
                        items.AddRange(await LoadInvoiceWorkFlowAsync((CustomerInvoice)invoice));
                    }
                }
            }
            return items;

        }
        /// <summary>
        /// The order is Order 1. A validated order continues with its first delivery, or with an
        /// invoice if there is no delivery.
        /// </summary>
        protected async Task<List<ItemWorkflow>> LoadOrderWorkFlowAsync(CustomerOrder order)
        {
            if (order == null)
            {
                return null;
            }
            var items = new List<ItemWorkflow>()
            {
                new ItemWorkflow(){ Id = order.Id, Number = order.Number, Date = order.Date, IsTransfered = order.IsTransferred, Order = 1 , ItemId = ItemsEnum.CustomerOrder, Type = "Commande"}
            };

            if (!order.IsValidated)
            {
                return items;
            }

            var delivery = (await AppContext.Current.GetGoodDeliverysAsync(orderId: order.Id, size: 150))?.List?.FirstOrDefault();
            if (delivery != null)
            {
                items.AddRange(await LoadDeliveryWorkFlowAsync((GoodDelivery)delivery));
            }
            else
            {
                var invoice = (await AppContext.Current.GetCustomerInvoicesAsync(orderId: order.Id, size: 150))?.List?.FirstOrDefault();
                if (invoice != null)
                {
                    items.AddRange(await LoadInvoiceWorkFlowAsync((CustomerInvoice)invoice));
                }
            }
            
            return items;

        }
        /// <summary>
        /// The delivery is Order 2. A validated delivery continues with its first invoice, if any.
        /// </summary>
        protected async Task<List<ItemWorkflow>> LoadDeliveryWorkFlowAsync(GoodDelivery delivery)
        {
            if (delivery == null)
            {
                return null;
            }
            var items = new List<ItemWorkflow>()
            {
                new ItemWorkflow(){ Id = delivery.Id, Number = delivery.Number, Date = delivery.Date, IsTransfered = delivery.IsTransferred, Order = 2, ItemId = ItemsEnum.GoodDelivery, Type = "Bon de livraison" }
            };

            if (!delivery.IsValidated)
            {
                return items;
            }

            var invoice = (await AppContext.Current.GetCustomerInvoicesAsync(deliveryId: delivery.Id, size: 150))?.List?.FirstOrDefault();
            if (invoice != null)
            {
                items.AddRange(await LoadInvoiceWorkFlowAsync((CustomerInvoice)invoice));
            }

            return items;

        }
        /// <summary>
        /// The invoice is Order 3. A validated invoice continues with its first credit note
        /// ("Avoir").
        /// </summary>
        protected async Task<List<ItemWorkflow>> LoadInvoiceWorkFlowAsync(CustomerInvoice invoice)
        {
            if(invoice == null)
            {
                return null;
            }

            var items = new List<ItemWorkflow>()
            {
                new ItemWorkflow(){ Id = invoice.Id, Number = invoice.Number, 
                    Date = invoice.Date, IsTransfered = invoice.IsTransferred, Order = 3, ItemId = ItemsEnum.CustomerInvoice, Type = "Facture" }
            };

            if (!invoice.IsValidated)
            {
                return items;
            }

            var have = (await AppContext.Current.GetCustomerHavesAsync(invoiceId: invoice.Id, size: 150))?.List?.FirstOrDefault();
            if (have != null)
            {
                // Called without await: despite its name, the credit-note loader is synchronous.
                items.AddRange(LoadHaveWorkFlowAsync((CustomerHave)have));
            }

            return items;

        }
        /// <summary>
        /// The credit note ends the chain at Order 4, and its IsTransfered is always false.
        /// </summary>
        protected List<ItemWorkflow> LoadHaveWorkFlowAsync(CustomerHave have)
        {
            if (have == null)
            {
                return null;
            }
            var items = new List<ItemWorkflow>()
            {
                new ItemWorkflow(){ Id = have.Id, Number = have.Number, Date = have.Date, IsTransfered = false, Order = 4, ItemId = ItemsEnum.CustomerHave, Type = "Avoir" }
            };
            return items;
        }
    }
}
