// Copies of members of MiteNiaGestionService cut out of MiteNiaGestionService.CustomerHave.cs because the member
// stands in another piece (the kept copy); left out of the build (see the .csproj).
//   DeleteCustomerHaveItemAsync -> kept in MiteNiaGestionService.AddressContactAndCreditNoteLineDeletes.cs
//   GetCustomerHaveItemsAsync -> kept in MiteNiaGestionService.CustomerDocumentLines.cs
//   SaveCustomerHaveItemAsync -> kept in MiteNiaGestionService.SaveCustomerHave.cs
namespace MiteNia.Gestion.Service
{
    public partial class MiteNiaGestionService
    {
        /// <summary>
        /// Reads the item before deleting it so the audit can record the old value, then deletes it
        /// through the DAL and writes a Delete audit with a null new value. The steps run outside
        /// any transaction. An exception at any point is logged and reported through
        /// IsOperationSuccess and ErrorMessage.
        /// </summary>
        async public Task<ServiceMessage<Data.CustomerHaveItem>> DeleteCustomerHaveItemAsync(Int32 id, Int32? userId = null)
        {
            ServiceMessage<Data.CustomerHaveItem> message = new ServiceMessage<Data.CustomerHaveItem>();

            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                // If this lookup fails it returns a failed message rather than throwing.
                // FirstOrDefault then gives null, so the audit records a null old value.
                var currentItem = await this.GetCustomerHaveItemsAsync(id: id);

                await _miteNiaGestionDalService.Instance.DeleteCustomerHaveItemAsync(id);
                await this.AddAudit("Delete", currentItem?.List?.FirstOrDefault(), null);
            }
            catch (Exception e)
            {
                Logger.TraceLog(LProjectEnum.Service, e);
                message.IsOperationSuccess = false;
                message.ErrorMessage = e.Message;
            }

            return message;
        }
        /// <summary>
        /// Both filters are optional and go straight to the DAL. The assembler maps the returned
        /// DAO rows to service objects.
        /// </summary>
        async public Task<ServiceMessage<Data.CustomerHaveItem>> GetCustomerHaveItemsAsync(Int32? id = null, Int32? haveId = null)
        {
            ServiceMessage<Data.CustomerHaveItem> message = new ServiceMessage<Data.CustomerHaveItem>();

            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                var result = await _miteNiaGestionDalService.Instance.GetCustomerHaveItemsAsync(id,
                    haveId: haveId);
                message.List = Assembler.Assembler.ToCustomerHavesItemsList(result);
            }
            catch (Exception e)
            {
                Logger.TraceLog(LProjectEnum.Service, e);
                message.IsOperationSuccess = false;
                message.ErrorMessage = e.Message;
            }

            return message;
        }
        async public Task<ServiceMessage<Data.CustomerHaveItem>> SaveCustomerHaveItemAsync(Data.CustomerHaveItem customerHaveItem)
        {
            ServiceMessage<Data.CustomerHaveItem> message = new ServiceMessage<Data.CustomerHaveItem>();

            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                // The stored state is read before writing so the Update audit can compare the old
                // and new values.
                var currentItem = await this.GetCustomerHaveItemsAsync(id: customerHaveItem.Id, haveId: customerHaveItem.HaveId);
                if (customerHaveItem.Id == 0)
                {
                    customerHaveItem.Id = (await _miteNiaGestionDalService.Instance.CreateCustomerHaveItemAsync(Assembler.Assembler.ToCustomerHaveItemDao(customerHaveItem))).Id;
                    // Rank is the count of items under the same HaveId, read after the insert, so
                    // the new row counts itself: with two items already there, the new one gets 3.
                    // A null result from the DAL gives 1. Rank is set on the returned object after
                    // the insert call.
                    customerHaveItem.Rank = (await _miteNiaGestionDalService.Instance.GetCustomerHaveItemsAsync(haveId: customerHaveItem.HaveId))?.Count ?? 1;
                    await this.AddAudit("Create", null, customerHaveItem);
                }
                else
                {
                    await _miteNiaGestionDalService.Instance.UpdateCustomerHaveItemAsync(Assembler.Assembler.ToCustomerHaveItemDao(customerHaveItem));
                    await this.AddAudit("Update", currentItem?.List?.FirstOrDefault(), customerHaveItem);
                }
                // The saved item, now carrying its id, is returned as a one-element list.
                message.List = new List<Data.CustomerHaveItem>() { customerHaveItem };
            }
            catch (Exception e)
            {
                Logger.TraceLog(LProjectEnum.Service, e);
                message.IsOperationSuccess = false;
                message.ErrorMessage = e.Message;
            }

            return message;
        }
    }
}
