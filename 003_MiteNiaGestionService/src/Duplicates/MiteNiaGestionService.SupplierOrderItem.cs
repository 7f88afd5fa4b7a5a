// Copies of members of MiteNiaGestionService cut out of MiteNiaGestionService.SupplierOrderItem.cs because the member
// stands in another piece (the kept copy); left out of the build (see the .csproj).
//   DeleteSupplierOrderItemAsync -> kept in MiteNiaGestionService.SupplierDocumentDeletes.cs
//   SaveSupplierOrderItemAsync -> kept in MiteNiaGestionService.SaveSupplierOrder.cs
namespace MiteNia.Gestion.Service
{
    public partial class MiteNiaGestionService
    {
        /// <summary>
        /// Deletes one supplier order line. Old is read before the delete. New is a stub that holds
        /// only the parent OrderId and the userId, so the "Delete" audit still knows the order and
        /// the user.
        /// </summary>
        public async Task<ServiceMessage<SupplierOrderItem>> DeleteSupplierOrderItemAsync(int id, int? userId = null)
        {
            var message = new ServiceMessage<SupplierOrderItem>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                // The read has to come before the delete, because it is the only source of the
                // line's values for the audit.
                Old = GenericAssembler.AssemblerToView<SupplierOrderItem>((await _miteNiaGestionDalService.Instance.GetSupplierOrderItemsAsync(id)).ToFirstSupplierOrderItem());
                await _miteNiaGestionDalService.Instance.DeleteSupplierOrderItemAsync(id);
                New = new SupplierOrderItem { OrderId = Old.OrderId, UserId = userId };
                await AddAudit("Delete", Old, New);
            }
            catch (Exception exception)
            {
                Logger.TraceLog(LProjectEnum.SmartBilling, exception);
                message.IsOperationSuccess = false;
                message.ErrorMessage = exception.Message;
            }
            return message;
        }
        /// <summary>
        /// Saves one supplier order line through its DAO. An Id of 0 creates the line. Any other Id
        /// reads the stored line into Old and then updates it. Either way an audit entry is
        /// written.
        /// </summary>
        public async Task<ServiceMessage<SupplierOrderItem>> SaveSupplierOrderItemAsync(SupplierOrderItem supplierOrderItem)
        {
            var message = new ServiceMessage<SupplierOrderItem>();
            // Old is cleared so a create is audited with a null previous state instead of a
            // leftover value.
            Old = null;
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                var item = GenericAssembler.AssemblerToDao<SupplierOrderItemDao>(supplierOrderItem);

                if (supplierOrderItem.Id == 0)
                    await _miteNiaGestionDalService.Instance.CreateSupplierOrderItemAsync(item);
                else
                {
                    // The stored line is read before the update so Old holds the pre-update
                    // values.
                    Old = GenericAssembler.AssemblerToView<SupplierOrderItem>((await _miteNiaGestionDalService.Instance.GetSupplierOrderItemsAsync(supplierOrderItem.Id)).ToFirstSupplierOrderItem());
                    await _miteNiaGestionDalService.Instance.UpdateSupplierOrderItemAsync(item);
                }

                // The action is chosen from the Id on the input object, which the create branch
                // does not change. An Id of 0 is therefore still audited as "Add".
                await AddAudit(supplierOrderItem.Id == 0 ? "Add" : "Update", Old, supplierOrderItem);
            }
            catch (Exception exception)
            {
                // Failures are logged under the SmartBilling project value and reported through
                // the message instead of being thrown.
                Logger.TraceLog(LProjectEnum.SmartBilling, exception);
                message.IsOperationSuccess = false;
                message.ErrorMessage = exception.Message;
            }
            return message;
        }
    }
}
