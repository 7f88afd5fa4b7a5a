/*
 * Recomputes a product's weighted average unit cost (Cmup) by replaying its stock movements for
 * one exercise, and deletes addresses, contacts and customer-have-item records with an audit entry
 * for each. The cost replay saves every movement as it goes, then updates the product and audits
 * it only when the final average differs from the stored one. Each delete first reads the record
 * so the audit can hold its last state, stamps the acting user, deletes it through the data layer,
 * then audits it. In the delete methods, any exception is logged and returned as a failed message
 * rather than thrown.
 */
using MiteNia.Common.Assembler;
using MiteNia.Common.Communication;
using MiteNia.Common.Log;
using MiteNia.Common.Pattern;
using MiteNia.Common.Utilities;
using MiteNia.Gestion.Dal;
using MiteNia.Gestion.Dal.Dao;
using MiteNia.Gestion.Dal.Dao.Enum;
using MiteNia.Gestion.Service.Assembler;
using MiteNia.Gestion.Service.Data;
using MiteNia.Gestion.Service.Data.Enum;
using MiteNia.Gestion.Service.Interface;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.ServiceModel;
using System.Threading.Tasks;
using System.Transactions;

namespace MiteNia.Gestion.Service
{
    public partial class MiteNiaGestionService : IMiteNiaGestionService
    {
        /// <summary>
        /// Has no try/catch, so a failing read or update propagates to the caller, and movements
        /// already saved stay saved.
        /// </summary>
        public async Task UpdateProductMovement(Data.Product product, int exerciceId, int? userId)
        {
            Initialize();
            // All the year's movements are replayed in date order because each one's cost depends
            // on the running quantity and average left by the ones before it; movements of the
            // same day keep the order in which they were made.
            var movements = (await _miteNiaGestionDalService.Instance.GetStockMovementsAsync(productId: product.Id, exerciceId: exerciceId, size: int.MaxValue)).List?.OrderBy(a => a.Date.Date).ThenBy(a => a.Id).ToList();
            // A running average of 0 means none is known yet, which is why the In branch tries
            // several fallbacks before using it.
            double CurrentCmup = 0;
            double newCmup = 0;
            double currentTotalQuantity = 0;
            if (movements?.Any() == true)
            {
                    foreach (var obj in movements)
                        {
                            // OldQuantity records the stock held before this movement, which the
                            // average formula weighs against the new quantity.
                            obj.OldQuantity = currentTotalQuantity;
                            if (obj.TypeId == MovementTypeEnumDao.In)
                            {
                                // Fallback order for the starting average is the movement's stored
                                // OldCmup, then its unit price, then the product's buying price; a
                                // missing unit price is itself replaced by the buying price.
                                CurrentCmup = CurrentCmup == 0 ? obj.OldCmup : CurrentCmup;
                                obj.WithoutTaxUnitPrice = obj.WithoutTaxUnitPrice == 0 ? product.BuyingPrice : obj.WithoutTaxUnitPrice;
                                CurrentCmup = CurrentCmup == 0 ? obj.WithoutTaxUnitPrice : CurrentCmup;
                                CurrentCmup = CurrentCmup == 0 ? product?.BuyingPrice ?? 0 : CurrentCmup;
                                // Math.Abs keeps negative stock (more out than in) from shrinking
                                // the weight, and a zero total is replaced by 1 to avoid dividing
                                // by zero. Example: 10 held at 5 plus 5 bought at 8 gives (5*10 +
                                // 8*5) / 15 = 6.
                                var denominator = Math.Abs(obj.OldQuantity) + obj.Quantity;
                                denominator = denominator == 0 ? 1 : denominator;
                                newCmup = (CurrentCmup * Math.Abs(obj.OldQuantity) + obj.WithoutTaxUnitPrice * obj.Quantity) / denominator;
                                obj.OldCmup = CurrentCmup;
                                obj.Cmup = newCmup;
                                CurrentCmup = newCmup;
                                currentTotalQuantity = currentTotalQuantity + obj.Quantity;
                            }
                            else
                            {
                                // Non-In movements take the current average unchanged; only Out
                                // lowers the running quantity, and any other type leaves it as is.
                                obj.Cmup = obj.OldCmup = CurrentCmup;
                                if (obj.TypeId == MovementTypeEnumDao.Out)
                                {
                                    currentTotalQuantity = currentTotalQuantity - obj.Quantity;
                                }
                            }
                            await _miteNiaGestionDalService.Instance.UpdateStockMovementAsync(obj);
                        }
            }

                // With no In movement, or an average that came out as 0, the product falls back to
                // its buying price.
                if (newCmup == 0)
                {
                    newCmup = product.BuyingPrice;
                }

                if (product.Cmup != newCmup)
                {
                    // entity is taken before the changes below and passed to the audit as the
                    // before value.
                    var entity = GenericAssembler.AssemblerToView<Data.Product>(product);
                    //Update product view
                    product.Cmup = newCmup;
                    product.UserId = userId;
                    // A new Etag is issued so the saved product is marked as changed.
                    product.Etag = Guid.NewGuid();
                    //Update product entity
                    await _miteNiaGestionDalService.Instance.UpdateProductAsync(product.ToProductDao());
                    await AddAudit("Update", entity, product);
                }
        }

        /// <summary>
        /// Ids are handled one at a time; an exception stops the loop, and the ids already deleted
        /// stay deleted while the result reports failure.
        /// </summary>
        public async Task<ServiceMessage<Address>> DeleteAddresssAsync(List<int> ids, int? userId)
        {
            var result = new ServiceMessage<Address>();
            try
            {
                Initialize();
                // Success is set up front and is only turned back to false in the catch block.
                result.IsOperationSuccess = true;

                foreach (var id in ids)
                {
                    var resultGet = await GetAddressesAsync(id);
                    var address = resultGet?.List?.FirstOrDefault();
                    // If the id returns no address, this assignment throws before the delete runs,
                    // so the error is reported through the catch block.
                    address.UserId = userId;
                    await _miteNiaGestionDalService.Instance.DeleteAddressAsync(id);
                    // The audit gets a null before value and the deleted address as the after
                    // value.
                    await AddAudit("AddressDelete", null, address);
                }
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex, null);
                result.IsOperationSuccess = false;
                result.ErrorMessage = ex.Message;
            }

            return result;
        }
        
        /// <summary>
        /// Follows the same read, stamp, delete and audit sequence as the address deletion, with
        /// the same partial-progress behaviour on error.
        /// </summary>
        public async Task<ServiceMessage<Contact>> DeleteContactsAsync(List<int> ids, int? userId)
        {
            var result = new ServiceMessage<Contact>();
            try
            {
                Initialize();
                result.IsOperationSuccess = true;

                foreach (var id in ids)
                {
                    var resultGet = await GetContactsAsync(id);
                    var contact = resultGet?.List?.FirstOrDefault();
                    contact.UserId = userId;
                    await _miteNiaGestionDalService.Instance.DeleteContactAsync(id);
                    await AddAudit("ContactDelete", null, contact);
                }
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex, null);
                result.IsOperationSuccess = false;
                result.ErrorMessage = ex.Message;
            }

            return result;
        }

        
        /// <summary>
        /// Handles a single id. A record that is not found raises an exception at the UserId
        /// assignment, which is reported as a failed message.
        /// </summary>
        public async Task<ServiceMessage<CustomerHaveItem>> DeleteCustomerHaveItemAsync(int id, int? userId)
        {
            var result = new ServiceMessage<CustomerHaveItem>();
            try
            {
                Initialize();
                result.IsOperationSuccess = true;

                var resultGet = await GetCustomerHaveItemsAsync(id);
                var entity = resultGet?.List?.FirstOrDefault();
                entity.UserId = userId;
                await _miteNiaGestionDalService.Instance.DeleteCustomerHaveItemAsync(id);

                await AddAudit("ItemDelete", null, entity);
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex, null);
                result.IsOperationSuccess = false;
                result.ErrorMessage = ex.Message;
            }

            return result;
        }
        
    }
}
