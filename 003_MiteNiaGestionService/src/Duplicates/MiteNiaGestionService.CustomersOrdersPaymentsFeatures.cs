// Copies of members of MiteNiaGestionService cut out of MiteNiaGestionService.CustomersOrdersPaymentsFeatures.cs because the member
// stands in another piece (the kept copy); left out of the build (see the .csproj).
//   TransferCustomerOrder -> another name for BatchDocuments (MiteNiaGestionService.BatchDocuments.cs, customer order to
//     invoice or delivery); its only caller was the SaveCustomerOrderAsync copy above, and the
//     TransferOrderItems it calls exists nowhere
//   DeleteCustomerOrderItemAsync -> kept in MiteNiaGestionService.CustomerDocumentDeletes.cs
//   GetCustomerOrderItemsAsync -> kept in MiteNiaGestionService.CustomerDocumentLines.cs
//   SaveCustomerAsync -> kept in MiteNiaGestionService.SaveCustomer.cs
//   SaveCustomerOrderAsync -> kept in MiteNiaGestionService.SaveCustomerInvoiceTaxAndOrder.cs
//   SaveCustomerOrderItemAsync -> kept in MiteNiaGestionService.SaveCustomerOrderLineAndDelivery.cs
namespace MiteNia.Gestion.Service
{
    public partial class MiteNiaGestionService
    {
        /// <summary>
        /// Deletes the order line through the DAL alone, with no prior lookup and no audit.
        /// </summary>
        public async Task<ServiceMessage<CustomerOrderItem>> DeleteCustomerOrderItemAsync(int id, int? userId = null)
        {
            var message = new ServiceMessage<CustomerOrderItem>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                await _miteNiaGestionDalService.Instance.DeleteCustomerOrderItemAsync(id);
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.Service, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }
        /// <summary>
        /// Both filters are passed to the DAL by position, id first and orderId second, and the
        /// assembler maps the returned rows.
        /// </summary>
        public async Task<ServiceMessage<CustomerOrderItem>> GetCustomerOrderItemsAsync(
            int? id = null,
            int? orderId = null)
        {
            var message = new ServiceMessage<CustomerOrderItem>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                var result = await _miteNiaGestionDalService.Instance.GetCustomerOrderItemsAsync(id, orderId);
                message.List = Assembler.Assembler.ToCustomerOrderItemsList(result);
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.Service, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }
        /// <summary>
        /// A zero Id creates the customer, audits it as Created and then calls
        /// GeneratePasswordAsync, which runs only once the new id is set. Any other Id reads the
        /// stored customer first so the Updated audit has the old value, then updates it.
        /// </summary>
        public async Task<ServiceMessage<Customer>> SaveCustomerAsync(Customer customer)
        {
            var message = new ServiceMessage<Customer>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                if (customer.Id == 0)
                {
                    customer.Id = (await _miteNiaGestionDalService.Instance.CreateCustomerAsync(Assembler.Assembler.ToCustomerDao(customer))).Id;
                    await AddAudit(ActionEnumDao.Created.ToString(), null, customer);
                    await GeneratePasswordAsync(customer);
                }
                else
                {
                    // A null List gives a null old value. An empty List makes the index throw, so
                    // the call fails before any update is written.
                    var oldValue = (await _miteNiaGestionDalService.Instance.GetCustomersAsync(customer.Id))?.List?[0].ToCustomer();
                    await _miteNiaGestionDalService.Instance.UpdateCustomerAsync(Assembler.Assembler.ToCustomerDao(customer));
                    await AddAudit(ActionEnumDao.Updated.ToString(), oldValue, customer);
                }
                message.List = new List<Customer>() { customer };
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.Service, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }
        /// <summary>
        /// Saves an order header, syncs its lines and then, for a Validated order with lines to
        /// pass on, starts two transfers. A new order gets its Number from GetReference for its
        /// exercise before the insert. An update rewrites the header and compares lines by Id with
        /// the stored ones. Nothing here runs in a transaction, so a failure partway through leaves
        /// earlier writes in place while the message reports failure.
        /// </summary>
        public async Task<ServiceMessage<CustomerOrder>> SaveCustomerOrderAsync(CustomerOrder customerOrder)
        {
            var message = new ServiceMessage<CustomerOrder>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                List<CustomerOrderItem> items = null;
                if (customerOrder.Id == 0)
                {
                    customerOrder.Number = await GetReference(ItemsEnum.CustomerOrder, customerOrder.ExerciceId);
                    customerOrder.Id = (await _miteNiaGestionDalService.Instance.CreateCustomerOrderAsync(Assembler.Assembler.ToCustomerOrderDao(customerOrder))).Id;
                    if (customerOrder.Items != null)
                    {
                        var i = 1;
                        foreach (var item in customerOrder.Items)
                        {
                            item.OrderId = customerOrder.Id;
                            item.Line = i++;
                            await _miteNiaGestionDalService.Instance.CreateCustomerOrderItemAsync(Assembler.Assembler.ToCustomerOrderItemDao(item));
                        }
                        // For a new order, every line counts as passed on, so a Validated new
                        // order with at least one line triggers the transfers.
                        items = customerOrder.Items;
                    }
                }
                else
                {
                    await _miteNiaGestionDalService.Instance.UpdateCustomerOrderAsync(Assembler.Assembler.ToCustomerOrderDao(customerOrder));
                    var dbItems = await _miteNiaGestionDalService.Instance.GetCustomerOrderItemsAsync(null, customerOrder.Id);
                    // If either the stored or the incoming line list is null, no line is touched
                    // and items stays null, so no transfer follows.
                    if (dbItems != null && customerOrder.Items != null)
                    {
                        items = new List<CustomerOrderItem>();
                        // Stored lines whose Id is missing from the incoming list are deleted.
                        // Lines present on both sides are neither updated nor passed on.
                        var itemsToDelete = dbItems.Where(x => !customerOrder.Items.Exists(y => y.Id == x.Id));
                        foreach (var i in itemsToDelete)
                        {
                            await _miteNiaGestionDalService.Instance.DeleteCustomerOrderItemAsync(i.Id);
                        }
                        var itemsToCreate = customerOrder.Items.Where(x => !dbItems.Exists(y => y.Id == x.Id));
                        foreach (var i in itemsToCreate)
                        {
                            await _miteNiaGestionDalService.Instance.CreateCustomerOrderItemAsync(Assembler.Assembler.ToCustomerOrderItemDao(i));
                            items.Add(i);
                        }
                    }
                }
                message.List = new List<CustomerOrder>() { customerOrder };
                // The production order transfer runs before the invoice transfer, and a missing
                // UserId becomes 1. An exception from either transfer lands in the catch below and
                // marks the message failed, although the order is already saved.
                if (items != null && items.Any() && customerOrder.StatusId == (int)OrderStatusEnum.Validated)
                {
                    await TransferCustomerOrder(customerOrder.Id, ItemsEnum.ProductionOrder, customerOrder.UserId.GetValueOrDefault(1));
                    await TransferCustomerOrder(customerOrder.Id, ItemsEnum.Invoice, customerOrder.UserId.GetValueOrDefault(1));
                }
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.Service, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }
        /// <summary>
        /// A zero Id creates the line and stores the returned id on it; any other Id updates it. No
        /// audit is written, and Line and OrderId are used as given.
        /// </summary>
        public async Task<ServiceMessage<CustomerOrderItem>> SaveCustomerOrderItemAsync(CustomerOrderItem customerOrderItem)
        {
            var message = new ServiceMessage<CustomerOrderItem>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                if (customerOrderItem.Id == 0)
                {
                    customerOrderItem.Id = (await _miteNiaGestionDalService.Instance.CreateCustomerOrderItemAsync(Assembler.Assembler.ToCustomerOrderItemDao(customerOrderItem))).Id;
                }
                else
                {
                    await _miteNiaGestionDalService.Instance.UpdateCustomerOrderItemAsync(Assembler.Assembler.ToCustomerOrderItemDao(customerOrderItem));
                }
                message.List = new List<CustomerOrderItem>() { customerOrderItem };
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.Service, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }
        /// <summary>
        /// Reads the order's lines from the DAL and, when there is at least one, hands them with
        /// the target and user to TransferOrderItems. Its result is kept only if it is not null or
        /// empty, so the list has zero or one entry. There is no try/catch here, so exceptions
        /// reach the caller.
        /// </summary>
        private async Task<List<string>> TransferCustomerOrder(int id, ItemsEnum target, int userId)
        {
            var generatedNumbers = new List<string>();
            var items = await _miteNiaGestionDalService.Instance.GetCustomerOrderItemsAsync(null, id);
            if (items != null && items.Any())
            {
                var generatedNumber = await TransferOrderItems(id, items, target, userId);
                if (!string.IsNullOrEmpty(generatedNumber))
                    generatedNumbers.Add(generatedNumber);
            }
            return generatedNumbers;
        }
    }
}
