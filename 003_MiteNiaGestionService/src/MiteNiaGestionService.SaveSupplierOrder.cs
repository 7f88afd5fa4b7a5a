/*
 * Saves a supplier order and its line items as one unit inside an ambient TransactionScope,
 * creating or updating each row depending on whether its Id is 0 and writing an audit entry for
 * every change. SaveSupplierOrderAsync handles the header and then calls
 * SaveSupplierOrderItemAsync for each item. Each method turns exceptions into a ServiceMessage
 * carrying IsOperationSuccess and ErrorMessage instead of throwing. The item method runs inside
 * the order's transaction when called from SaveSupplierOrderAsync.
 */
namespace MiteNia.Gestion.Service
{
  #region Usings

  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.ServiceModel;
  using System.Threading.Tasks;
  using System.Transactions;

  using MiteNia.Common.Communication;
  using MiteNia.Common.Configuration;
  using MiteNia.Common.Log;
  using MiteNia.Gestion.Dal;
  using MiteNia.Gestion.Dal.Dao;
  using MiteNia.Gestion.Service.Assembler;
  using MiteNia.Gestion.Service.Data;
  using MiteNia.Gestion.Service.Data.Enum;
  using MiteNia.Gestion.Service.Interface;

  #endregion

  public partial class MiteNiaGestionService : IMiteNiaGestionService
  {
    #region Public Methods and Operators

    /// <summary>
    /// Save supplier order
    /// </summary>
    /// <param name="supplierOrder">
    /// The supplier order.
    /// </param>
    public async Task<ServiceMessage<SupplierOrder>> SaveSupplierOrderAsync(SupplierOrder supplierOrder)
    {
      var serviceMessage = new ServiceMessage<SupplierOrder>();

      try
      {
        this.Initialize();
        // Success is assumed up front and only switched to false by the catch block.
        serviceMessage.IsOperationSuccess = true;

        // use a TransactionScope to make sure the two calls get in the same transaction
        using (var scope = new TransactionScope(TransactionScopeAsyncFlowOption.Enabled))
        {
          // An Id of 0 marks a new order. Any other value is treated as an existing row to update.
          if (supplierOrder.Id == 0)
          {
            if (string.IsNullOrWhiteSpace(supplierOrder.Number))
            {
              // A caller-supplied number is kept; only a blank or whitespace one is replaced by a
              // reference generated for the order's exercice.
              supplierOrder.Number = await this.GetReference(ItemsEnum.SupplierOrder, supplierOrder.ExerciceId);
            }

            supplierOrder.Etag = Guid.NewGuid();

            var supplierOrderDao =
              await this._miteNiaGestionDalService.Instance.CreateSupplierOrderAsync(
                Assembler.Assembler.ToSupplierOrderDao(supplierOrder));

            // The generated Id is copied back so the audit entry and the item loop below use the
            // new row's key.
            supplierOrder.Id = supplierOrderDao.Id;

            await this.AddAudit("Add", null, supplierOrder);
          }
          else
          {
            // The stored order is loaded by its Id before any write, so the audit entry can hold
            // its pre-update state.
            var serviceMessageOriginalSupplierOrder = await this.GetSupplierOrdersAsync(
                                                        supplierOrder.Id, 
                                                        null, 
                                                        null, 
                                                        null, 
                                                        null, 
                                                        null, 
                                                        null, 
                                                        1, 
                                                        200);
            
            var supplierOrderOriginalDao = serviceMessageOriginalSupplierOrder != null?serviceMessageOriginalSupplierOrder.List != null? serviceMessageOriginalSupplierOrder.List.FirstOrDefault():null:null;
            
            // The stored etag is checked against the incoming one before updating. A new Guid then
            // replaces it, so a client still holding the old value no longer matches.
            this.CheckEtag(supplierOrderOriginalDao.Etag, supplierOrder.Etag);
            supplierOrder.Etag = Guid.NewGuid();
            await this._miteNiaGestionDalService.Instance.UpdateSupplierOrderAsync(
                    Assembler.Assembler.ToSupplierOrderDao(supplierOrder));
            var action = "Update";

            // The audit action is derived from a change in IsValidated. For example, stored false
            // and incoming true gives "Validate", true to false gives "Devalidate", and no change
            // stays "Update".
            if (supplierOrderOriginalDao.IsValidated != supplierOrder.IsValidated)
            {
              action = supplierOrder.IsValidated ? "Validate" : "Devalidate";
            }

            await this.AddAudit(action, supplierOrderOriginalDao, supplierOrder);
          }

          if (supplierOrder.Items != null && supplierOrder.Items.Any())
          {
            foreach (var supplierOrderItem in supplierOrder.Items)
            {
              // Every item is re-linked to the parent's Id and user, so items of a newly created
              // order point at the row just inserted.
              supplierOrderItem.OrderId = supplierOrder.Id;
              supplierOrderItem.UserId = supplierOrder.UserId;
              var serviceMessageSaveItem = await this.SaveSupplierOrderItemAsync(supplierOrderItem);
              // SaveSupplierOrderItemAsync swallows its own exceptions. Throwing here means
              // Complete is never reached, so disposing the scope rolls back the order and any
              // items already saved.
              if (!serviceMessageSaveItem.IsOperationSuccess)
              {
                throw new OperationCanceledException(serviceMessageSaveItem.ErrorMessage);
              }
            }
          }

          // Without Complete, every write made in this scope is rolled back when the scope is
          // disposed.
          scope.Complete();
        }

        // The order is returned, with its new Id, etag and number, only when the transaction
        // completed; on failure List is left unset.
        serviceMessage.List = new List<SupplierOrder> { supplierOrder };
      }
      catch (Exception ex)
      {
        Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
        serviceMessage.IsOperationSuccess = false;

        // Any exception whose message contains "unique" in any letter case is reported as a
        // duplicate order number. All other errors pass their message through unchanged.
        if (ex.Message.ToLower().Contains("unique"))
        {
          serviceMessage.ErrorMessage = "Ce numéro '" + supplierOrder.Number
                                        + "' est déjà utilisé, veuillez choisir un autre.";
        }
        else
        {
          serviceMessage.ErrorMessage = ex.Message;
        }
        
      }

      return serviceMessage;
    }

    /// <summary>
    /// Save supplier order item
    /// </summary>
    /// <param name="supplierOrderItem">
    /// The supplier order item.
    /// </param>
    public async Task<ServiceMessage<SupplierOrderItem>> SaveSupplierOrderItemAsync(SupplierOrderItem supplierOrderItem)
    {
      var serviceMessage = new ServiceMessage<SupplierOrderItem>();

      try
      {
        this.Initialize();
        serviceMessage.IsOperationSuccess = true;
        // Items follow the same rule as orders: Id 0 means insert, otherwise update. Items carry
        // no etag check.
        if (supplierOrderItem.Id == 0)
        {
          var supplierOrderItemDao =
            await this._miteNiaGestionDalService.Instance.CreateSupplierOrderItemAsync(
              Assembler.Assembler.ToSupplierOrderItemDao(supplierOrderItem));

          supplierOrderItem.Id = supplierOrderItemDao.Id;

          await this.AddAudit("ItemAdd", null, supplierOrderItem);
        }
        else
        {
          // The stored item is fetched only to supply the "before" state for the audit entry.
          var serviceMessageOriginalOrderItem = await this.GetSupplierOrderItemsAsync(supplierOrderItem.Id);
          var supplierOrderItemOriginal = serviceMessageOriginalOrderItem != null
                                          ? serviceMessageOriginalOrderItem.List != null
                                              ? serviceMessageOriginalOrderItem.List.FirstOrDefault()
                                              : null
                                          : null;
          await this._miteNiaGestionDalService.Instance.UpdateSupplierOrderItemAsync(
            Assembler.Assembler.ToSupplierOrderItemDao(supplierOrderItem));

          await this.AddAudit("ItemUpdate", supplierOrderItemOriginal, supplierOrderItem);
        }

        serviceMessage.List = new List<SupplierOrderItem> { supplierOrderItem };
      }
      catch (Exception ex)
      {
        Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
        serviceMessage.IsOperationSuccess = false;
        serviceMessage.ErrorMessage = ex.Message;
      }

      return serviceMessage;
    }

    #endregion
  }
}
