/*
 * Creates or updates supplier invoice lines, supplier invoice other taxes and supplier orders
 * through the data access service, and records an audit trace for each change. All three methods
 * follow the same path. They call Initialize, treat an Id of 0 as a new record to create, and
 * otherwise read the stored value through the matching Get method before updating. They then audit
 * the old and new values. The result is a ServiceMessage holding a one-element list. Exceptions
 * are logged and turned into a failed message instead of being rethrown. Only the order method
 * runs inside a transaction scope.
 */
using System.Collections.Generic;
using System.ServiceModel;
using System.Threading.Tasks;
using System.Transactions;
using MiteNia.Common.Communication;
using MiteNia.Common.Log;
using MiteNia.Gestion.Service.Data;
using MiteNia.Gestion.Dal.Dao;
using MiteNia.Gestion.Service.Assembler;
using MiteNia.Gestion.Service.Interface;
using System;
using System.Linq;

namespace MiteNia.Gestion.Service
{
    public partial class MiteNiaGestionService : IMiteNiaGestionService
    {
        #region SupplierInvoiceItem

        /// <summary>
        /// Création/modification ligne de facture fournisseur
        /// </summary>
        public async Task<ServiceMessage<SupplierInvoiceItem>> AddSupplierInvoiceItemAsync(SupplierInvoiceItem supplierInvoiceItem)
        {
            var itemMessage = new ServiceMessage<SupplierInvoiceItem>();
            try
            {
                Initialize();
                // Success is set before any work; the catch block clears it if a later step
                // throws.
                itemMessage.IsOperationSuccess = true;

                // An Id of 0 marks a record that has not been stored yet; any other value is taken
                // as an existing row to update.
                if (supplierInvoiceItem.Id == 0)
                {
                    var supplierInvoiceItemDao = await _miteNiaGestionDalService.Instance.CreateSupplierInvoiceItemAsync(supplierInvoiceItem.ToSupplierInvoiceItemDao());
                    // The generated key is copied back onto the caller's object, so both the audit
                    // trace and the returned list carry the stored Id.
                    supplierInvoiceItem.Id = supplierInvoiceItemDao.Id;
                    
                    // Ajout une trace

                    await AddAudit("ItemAdd", null, supplierInvoiceItem);
                }
                else
                {
                    // The current stored value is read before the update, because afterwards it
                    // would already equal the new value. If the message or its list is null,
                    // lastValue stays null and the audit gets no previous value.
                    var supplierInvoiceItemMessage = await GetSupplierInvoiceItemsAsync(supplierInvoiceItem.Id);
                    var lastValue = supplierInvoiceItemMessage?.List?.FirstOrDefault();
                    await _miteNiaGestionDalService.Instance.UpdateSupplierInvoiceItemAsync(supplierInvoiceItem.ToSupplierInvoiceItemDao());

                    // Ajout une trace
                    await AddAudit("ItemUpdate", lastValue, supplierInvoiceItem);
                }

                // The list holds the same instance that was passed in, now with its Id set, not a
                // copy reloaded from storage.
                itemMessage.List = new List<SupplierInvoiceItem> { supplierInvoiceItem };
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
                itemMessage.IsOperationSuccess = false;
                // Callers receive the exception text in ErrorMessage, and the full exception goes
                // only to the log.
                itemMessage.ErrorMessage = ex.Message;
            }

            return itemMessage;
        }

        #endregion

        #region SupplierInvoiceOtherTaxe

        /// <summary>
        /// Création/modification taxe de facture fournisseur
        /// </summary>
        public async Task<ServiceMessage<SupplierInvoiceOtherTaxe>> AddSupplierInvoiceOtherTaxeAsync(SupplierInvoiceOtherTaxe supplierInvoiceOtherTaxe)
        {
            var itemMessage = new ServiceMessage<SupplierInvoiceOtherTaxe>();
            try
            {
                Initialize();
                itemMessage.IsOperationSuccess = true;

                // As for invoice lines, an Id of 0 creates a new tax row and any other Id updates
                // the existing one.
                if (supplierInvoiceOtherTaxe.Id == 0)
                {
                    var supplierInvoiceOtherTaxeDao = await _miteNiaGestionDalService.Instance.CreateSupplierInvoiceOtherTaxeAsync(supplierInvoiceOtherTaxe.ToSupplierInvoiceOtherTaxeDao());
                    supplierInvoiceOtherTaxe.Id = supplierInvoiceOtherTaxeDao.Id;
                   
                    // Ajout une trace
                    await AddAudit("TaxAdd", null, supplierInvoiceOtherTaxe);
                }
                else
                {
                    // The previous tax value is captured before
                    // UpdateSupplierInvoiceOtherTaxeAsync so the audit can compare old and new.
                    var supplierInvoiceOtherTaxeMessage = await GetSupplierInvoiceOtherTaxesAsync(supplierInvoiceOtherTaxe.Id);
                    var lastValue = supplierInvoiceOtherTaxeMessage?.List?.FirstOrDefault();
                    await _miteNiaGestionDalService.Instance.UpdateSupplierInvoiceOtherTaxeAsync(supplierInvoiceOtherTaxe.ToSupplierInvoiceOtherTaxeDao());
    
                    // Ajout une trace
                    await AddAudit("TaxUpdate", lastValue, supplierInvoiceOtherTaxe);
                }

                itemMessage.List = new List<SupplierInvoiceOtherTaxe> { supplierInvoiceOtherTaxe };
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
                itemMessage.IsOperationSuccess = false;
                itemMessage.ErrorMessage = ex.Message;
            }

            return itemMessage;
        }

        #endregion

        #region SupplierOrder

        /// <summary>
        /// Création/modification une commande initiale fournisseur  
        /// </summary>
        public async Task<ServiceMessage<SupplierOrder>> AddSupplierOrderAsync(SupplierOrder supplierOrder)
        {
            var itemMessage = new ServiceMessage<SupplierOrder>();
            // Async flow is enabled so the ambient transaction follows the awaited calls across
            // thread changes; without it, work after the first await would run outside the scope.
            using (var txScope = new TransactionScope(TransactionScopeAsyncFlowOption.Enabled))
            {
                try
                {
                    Initialize();
                    itemMessage.IsOperationSuccess = true;

                    if (supplierOrder.Id == 0)
                    {
                        var supplierOrderDao = await _miteNiaGestionDalService.Instance.CreateSupplierOrderAsync(supplierOrder.ToSupplierOrderDao());
                        // The new order Id is assigned before the audit, so the OrderAdd trace
                        // records the stored key.
                        supplierOrder.Id = supplierOrderDao.Id;

                        // Ajout une trace
                        await AddAudit("OrderAdd", null, supplierOrder);
                    }
                    else
                    {
                        var supplierOrderMessage = await GetSupplierOrdersAsync(supplierOrder.Id);
                        var lastValue = supplierOrderMessage?.List?.FirstOrDefault();
                        await _miteNiaGestionDalService.Instance.UpdateSupplierOrderAsync(supplierOrder.ToSupplierOrderDao());


                        // Ajout une trace
                        await AddAudit("OrderUpdate", lastValue, supplierOrder);
                    }

                    itemMessage.List = new List<SupplierOrder> { supplierOrder };
                    // Complete is reached only when creation or update and the audit all succeed.
                    // On an exception the scope is disposed without it, and work enlisted in the
                    // transaction is rolled back.
                    txScope.Complete();
                }
                catch (Exception ex)
                {
                    Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
                    itemMessage.IsOperationSuccess = false;
                    itemMessage.ErrorMessage = ex.Message;
                }
            }

            // The message is returned after the scope is disposed, with IsOperationSuccess
            // reflecting whether the catch block ran.
            return itemMessage;
        }

        #endregion
    }
}
