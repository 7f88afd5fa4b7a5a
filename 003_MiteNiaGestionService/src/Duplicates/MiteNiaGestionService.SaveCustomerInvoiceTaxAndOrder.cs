// Copies of members of MiteNiaGestionService cut out of MiteNiaGestionService.SaveCustomerInvoiceTaxAndOrder.cs because the member
// stands in another piece (the kept copy); left out of the build (see the .csproj).
//   SaveCustomerOrderItemAsync -> kept in MiteNiaGestionService.SaveCustomerOrderLineAndDelivery.cs
namespace MiteNia.Gestion.Service
{
    public partial class MiteNiaGestionService
    {
        /// <summary>
        /// Saves one customer order line. An Id of 0 creates the line and any other Id updates it.
        /// On success the line comes back as the only element of the message's List. Exceptions are
        /// caught, logged and reported through IsOperationSuccess false and ErrorMessage instead of
        /// being thrown.
        /// </summary>
        public async Task<ServiceMessage<CustomerOrderItem>> SaveCustomerOrderItemAsync(CustomerOrderItem customerOrderItem)
        {
            var serviceMessage = new ServiceMessage<CustomerOrderItem>();
            try
            {
                // Initialize runs before any use of the DAL instance, as it does in the other
                // save, get and delete members here.
                Initialize();

                // The flag starts true so that only the catch block can turn it false.
                serviceMessage.IsOperationSuccess = true;

                if (customerOrderItem.Id == 0)
                {
                    var result = await _miteNiaGestionDalService.Instance.CreateCustomerOrderItemAsync(Assembler.Assembler.ToCustomerOrderItemDao(customerOrderItem));

                    // The key given by the DAL create is written back into the caller's object, so
                    // the returned line and the caller's own reference both carry the new Id.
                    customerOrderItem.Id = result.Id;

                }
                else
                {
                    var customerOrderItemBefore = (await GetCustomerOrderItemsAsync(customerOrderItem.Id)).List?.FirstOrDefault();

                    await _miteNiaGestionDalService.Instance.UpdateCustomerOrderItemAsync(Assembler.Assembler.ToCustomerOrderItemDao(customerOrderItem));

                }

                // The same object that was passed in is returned, now holding its Id after a
                // create.
                serviceMessage.List = new List<CustomerOrderItem> { customerOrderItem };
            }
            catch (Exception ex)
            {

                Logger.TraceLog(MiteNia.Common.Log.LProjectEnum.GESTIONSERVICE, ex);
                serviceMessage.IsOperationSuccess = false;
                serviceMessage.ErrorMessage = ex.Message;
            }
            return serviceMessage;
        }
    }
}
