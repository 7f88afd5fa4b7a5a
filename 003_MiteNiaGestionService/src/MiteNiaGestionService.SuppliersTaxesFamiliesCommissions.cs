/*
 * Handles supplier payments, suppliers, VAT categories (TavTax), third-party families and sales
 * commissions by calling the data-access layer through _miteNiaGestionDalService.Instance, with
 * Assembler mapping between service objects and DAO objects. Every public method builds a
 * ServiceMessage, calls Initialize, sets IsOperationSuccess to true before doing the work, and
 * turns any exception caught in its try block into a logged, failed message, so callers read
 * failures from the message instead of catching them. Writes that touch several rows run inside an
 * async-flowing TransactionScope, so they are rolled back together unless the scope is completed.
 * These are creating or deleting a supplier payment and saving a trade commission with its items.
 * Save methods treat an Id of 0 as a new record and any other Id as an update.
 */
using MiteNia.Common;
using MiteNia.Common.Communication;
using MiteNia.Common.Log;
using MiteNia.Common.Pattern;
using MiteNia.Common.Util;
using MiteNia.Gestion.Dal;
using MiteNia.Gestion.Dal.Dao;
using MiteNia.Gestion.Dal.Dao.Enum;
using MiteNia.Gestion.Service.Assembler;
using MiteNia.Gestion.Service.Data;
using MiteNia.Gestion.Service.Data.Enum;
using MiteNia.Gestion.Service.Interface;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;

namespace MiteNia.Gestion.Service
{
    public partial class MiteNiaGestionService : IMiteNiaGestionService
    {
        #region SupplierPayment

        /// <summary>
        /// Crée ou mets à jour un paiement fournisseur
        /// </summary>
        /// <param name="supplierPayment">Instance du mouvent à créer ou mettre à jour</param>
        public async Task<ServiceMessage<SupplierPayment>> SaveSupplierPaymentAsync(SupplierPayment supplierPayment)
        {
            // List is assigned only after the work succeeds, so a failed save returns the message
            // without the saved payment in its list.
            var message = new ServiceMessage<SupplierPayment>();

            try
            {
                Initialize();

                message.IsOperationSuccess = true;

                // Id 0 marks a new payment: it gets a generated number, is inserted, and its items
                // are created and marked paid in one transaction. Any other Id only updates the
                // payment row: Items are neither saved nor re-marked, and Number is sent as the
                // caller set it.
                if (supplierPayment.Id == 0)
                {
                    // TransactionScopeAsyncFlowOption.Enabled lets the ambient transaction follow
                    // the awaits below; without it the scope would not carry across await
                    // continuations.
                    using (var scope = new System.Transactions.TransactionScope(System.Transactions.TransactionScopeAsyncFlowOption.Enabled))
                    {
                        // The number comes from the SupplierRegulation reference for the payment's
                        // ExerciceId and is requested before the insert, inside the same scope.
                        supplierPayment.Number = await GetReference(ItemsEnum.SupplierRegulation, supplierPayment.ExerciceId, null);
                        // Only the Id of the row returned by the DAL is copied back, onto the
                        // caller's own object, so the items below and the returned list both carry
                        // it.
                        supplierPayment.Id = (await _miteNiaGestionDalService.Instance.CreateSupplierPaymentAsync(Assembler.Assembler.ToSupplierPaymentDao(supplierPayment))).Id;

                        if (supplierPayment.Items != null && supplierPayment.Items.Any())
                        {
                            foreach (var item in supplierPayment.Items)
                            {
                                // Each item is tied to the payment just created before it is
                                // inserted, since its PaymentId is unknown until the insert above
                                // returns.
                                item.PaymentId = supplierPayment.Id;
                                await _miteNiaGestionDalService.Instance.CreatePaymentItemAsync(Assembler.Assembler.ToPaymentItemDao(item));
                                // The linked invoice or order is marked as paid within the same
                                // scope, so an item row never exists without its status change.
                                // Zero looks the item up by its id alone, as the delete does: a
                                // payment may settle an earlier year's document.
                                await UpdateItemStatusAsync(item, 0, true);
                            }
                        }

                        // Reached only if every insert and status update succeeded. An exception
                        // skips it, and disposing the uncompleted scope rolls back the payment and
                        // its items. The caller's object still holds the new Id and Number in that
                        // case, but the message reports failure.
                        scope.Complete();
                    }
                }
                else
                    await _miteNiaGestionDalService.Instance.UpdateSupplierPaymentAsync(Assembler.Assembler.ToSupplierPaymentDao(supplierPayment));

                // The list holds the same instance that was passed in, with Id and Number filled
                // when it was new.
                message.List = new List<SupplierPayment> { supplierPayment };
            }
            catch (Exception ex)
            {
                // Every failure ends here: it is logged, the success flag set earlier is reset,
                // and only the exception text reaches the caller.
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }

            return message;
        }

        /// <summary>
        /// Supprime un paiement fournisseur
        /// </summary>
        /// <param name="id">identifiant</param>
        public async Task<ServiceMessage<SupplierPayment>> DeleteSupplierPaymentAsync(int id)
        {
            var message = new ServiceMessage<SupplierPayment>();

            try
            {
                Initialize();

                message.IsOperationSuccess = true;

                // The three reads, the link deletes, the status reverts and the payment delete
                // share one scope, so a failure at any step leaves the payment and its links as
                // they were.
                using (var scope = new System.Transactions.TransactionScope(System.Transactions.TransactionScopeAsyncFlowOption.Enabled))
                {
                    // Invoice rows are read first and order and credit note rows are appended to
                    // the same list, so every kind of item linked to the payment is detached and
                    // has its status reverted in one pass.
                    var itemsDao = await _miteNiaGestionDalService.Instance.GetPaymentItemsAsync(id, ItemsEnumDao.SupplierInvoice);
                    itemsDao.AddRange(await _miteNiaGestionDalService.Instance.GetPaymentItemsAsync(id, ItemsEnumDao.SupplierOrder));
                    itemsDao.AddRange(await _miteNiaGestionDalService.Instance.GetPaymentItemsAsync(id, ItemsEnumDao.SupplierHave));

                    // The combined DAO rows are mapped to service items so each one carries its
                    // own ItemTypeId for the steps below.
                    var items = itemsDao?.ToPaymentItemsList();
                    if (items != null & items.Any())
                    {
                        foreach (var item in items)
                        {
                            // The item's service enum is converted to the DAO enum, and that type
                            // selects which link row is removed, so SupplierInvoice, SupplierOrder
                            // and SupplierHave links with the same ItemId stay apart.
                            var itemTypeId = Utility.EnumToEnum<ItemsEnum, ItemsEnumDao>(item.ItemTypeId);
                            await _miteNiaGestionDalService.Instance.DeletePaymentItemAsync(item.PaymentId, itemTypeId, item.ItemId);
                            // Passing false reverses the paid marking set when the payment was
                            // created, with the same 0 argument that SaveSupplierPaymentAsync
                            // uses.
                            await UpdateItemStatusAsync(item, 0, false);
                        }
                    }

                    // The payment row is removed last, once every linked item has been detached
                    // and reverted.
                    await _miteNiaGestionDalService.Instance.DeleteSupplierPaymentAsync(id);

                    scope.Complete();
                }
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }

            return message;
        }

        #endregion SupplierPayment

        #region Supplier

        /// <summary>
        /// Retourne fournisseur
        /// </summary>
        /// <param name="id">identifiant</param>
        /// <param name="keyword">mot clé</param>
        /// <param name="companyId">Identifiant company</param>
        /// <param name="size">Nombre de resultat a retourné</param>
        public async Task<ServiceMessage<Supplier>> GetSuppliersAsync(int? id = null, string keyword = null, int? companyId = null, int page = 1, int size = 200)
        {
            var message = new ServiceMessage<Supplier>();
            try
            {
                Initialize();

                message.IsOperationSuccess = true;

                // Filters and paging are passed to the DAL unchanged (page defaults to 1, size to
                // 200). Both the list and the DAL's pagination are mapped, so callers can see how
                // far the results go.
                var result = await _miteNiaGestionDalService.Instance.GetSuppliersAsync(id, keyword, companyId, page, size);
                message.List = Assembler.Assembler.ToSuppliersList(result.List);
                message.Pagination = Assembler.Assembler.ToPagination(result.Pagination);
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }

            return message;
        }

        /// <summary>
        /// Supprime un fournisseur
        /// </summary>
        /// <param name="id">identifiant</param>
        public async Task<ServiceMessage<Supplier>> DeleteSupplierAsync(int id)
        {
            var message = new ServiceMessage<Supplier>();

            try
            {
                Initialize();

                message.IsOperationSuccess = true;

                // A single DAL call with no transaction scope; nothing linked to the supplier is
                // touched here.
                await _miteNiaGestionDalService.Instance.DeleteSupplierAsync(id);
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }

            return message;
        }

        /// <summary>
        /// Ajoute l'audit d'un fournisseur
        /// </summary>
        /// <param name="action">Action</param>
        /// <param name="oldValue">Ancienne valeur</param>
        /// <param name="newValue">Nouvelle valeur</param>
        private async Task AddAudit(string action, Supplier oldValue, Supplier newValue)
        {
            // The audit is recorded under the Supplier item name and newValue's Id, so newValue
            // must not be null. When newValue.UserId is null, the user id 1 is recorded instead;
            // oldValue is passed through as given.
            await AddAudit(action, ItemsEnum.Supplier.ToString(), newValue.Id, newValue.UserId ?? 1, oldValue, newValue);
        }

        #endregion Supplier

        #region TavTax

        /// <summary>
        /// Retourne les categories tva
        /// </summary>
        /// <param name="id">identifiant</param>
        public async Task<ServiceMessage<TavTax>> GetTavsTaxesAsync(int? id = null)
        {
            // Initialize runs before the try block here, so an exception from it reaches the
            // caller instead of becoming a failed message, unlike the supplier and payment
            // methods.
            Initialize();

            var message = new ServiceMessage<TavTax>();
            try
            {
                message.IsOperationSuccess = true;
                // A null id is passed straight to the DAL; whatever it returns is mapped into the
                // list.
                message.List = Assembler.Assembler.ToTavsTaxesList(await _miteNiaGestionDalService.Instance.GetTavTaxesAsync(id));
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }

            return message;
        }

        /// <summary>
        /// Crée ou mets à jour une TvaCatégorie
        /// </summary>
        /// <param name="tavTax">Instance du mouvent à créer ou mettre à jour</param>
        public async Task<ServiceMessage<TavTax>> SaveTavTaxAsync(TavTax tavTax)
        {
            Initialize();

            var message = new ServiceMessage<TavTax>();
            try
            {
                message.IsOperationSuccess = true;

                // Id 0 inserts and copies the new Id onto the caller's object; any other Id
                // updates the existing row.
                if (tavTax.Id == 0)
                    tavTax.Id = (await _miteNiaGestionDalService.Instance.CreateTavTaxAsync(Assembler.Assembler.ToTavTaxDao(tavTax))).Id;
                else
                    await _miteNiaGestionDalService.Instance.UpdateTavTaxAsync(Assembler.Assembler.ToTavTaxDao(tavTax));

                // The returned list holds the instance that was passed in, not a row read back
                // from the DAL.
                message.List = new List<TavTax> { tavTax };
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }

            return message;
        }

        /// <summary>
        /// Supprime TavTax
        /// </summary>
        /// <param name="id">identifiant</param>
        public async Task<ServiceMessage<TavTax>> DeleteTavTaxAsync(int id)
        {
            // As in the other TavTax methods, Initialize is outside the try block, so a failure
            // there is thrown rather than reported in the message.
            Initialize();

            var message = new ServiceMessage<TavTax>();

            try
            {
                message.IsOperationSuccess = true;

                // One DAL call with no transaction scope.
                await _miteNiaGestionDalService.Instance.DeleteTavTaxAsync(id);
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }

            return message;
        }

        #endregion TavTax

        #region ThirdPartyFamily

        /// <summary>
        /// Retourne ThirdPartyFamily
        /// </summary>
        /// <param name="type">Type</param>
        public async Task<ServiceMessage<ThirdPartyFamily>> GetThirdPartyFamiliesAsync(ThirdPartyFamilyTypeEnum? type)
        {
            // Initialize is again outside the try block, so its exceptions propagate to the
            // caller.
            Initialize();

            var message = new ServiceMessage<ThirdPartyFamily>();
            try
            {
                message.IsOperationSuccess = true;

                // A missing type stays null, so the DAL receives no type value. A present type is
                // converted to the DAO enum with EnumToEnum.
                ThirdPartyFamilyTypeEnumDao? ntype = null;
                if (type.HasValue)
                {
                    ntype = Utility.EnumToEnum<ThirdPartyFamilyTypeEnum, ThirdPartyFamilyTypeEnumDao>(type.Value);
                }

                message.List = (await _miteNiaGestionDalService.Instance.GetThirdPartyFamiliesAsync(ntype)).ToThirdPartyFamilyList();
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }

            return message;
        }

        /// <summary>
        /// Crée ou mets à jour une ThirdPartyFamily
        /// </summary>
        /// <param name="thirdPartyFamily">Instance de ThirdPartyFamily à créer ou mettre à jour</param>
        public async Task<ServiceMessage<ThirdPartyFamily>> SaveThirdPartyFamilyAsync(ThirdPartyFamily thirdPartyFamily)
        {
            var message = new ServiceMessage<ThirdPartyFamily>();

            try
            {
                Initialize();

                message.IsOperationSuccess = true;

                // Unlike the other saves, the returned list holds the object that the DAL returns,
                // mapped back to a service object, not the instance passed in.
                if (thirdPartyFamily.Id == 0)
                    message.List = new List<ThirdPartyFamilyDao> { await _miteNiaGestionDalService.Instance.CreateThirdPartyFamilyAsync(thirdPartyFamily.ToThirdPartyFamilyDao()) }.ToThirdPartyFamilyList();
                else
                    message.List = new List<ThirdPartyFamilyDao> { await _miteNiaGestionDalService.Instance.UpdateThirdPartyFamilyAsync(thirdPartyFamily.ToThirdPartyFamilyDao()) }.ToThirdPartyFamilyList();
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }

            return message;
        }

        /// <summary>
        /// Supprime un ThirdPartyFamily
        /// </summary>
        /// <param name="Id">identifiant</param>
        public async Task<ServiceMessage<ThirdPartyFamily>> DeleteThirdPartyFamilyAsync(int Id)
        {
            var message = new ServiceMessage<ThirdPartyFamily>();

            try
            {
                Initialize();

                message.IsOperationSuccess = true;

                // One DAL call with no transaction scope.
                await _miteNiaGestionDalService.Instance.DeleteThirdPartyFamilyAsync(Id);
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }

            return message;
        }

        #endregion ThirdPartyFamily

        #region Commissions

        /// <summary>
        /// Retourne Les donnee du commission commerciaux
        /// </summary>
        /// <param name="id">identifiant commercial</param>
        /// <param name="companyId">identifiant company</param>
        /// <param name="details">Inclure detail dans les articles</param>
        public async Task<ServiceMessage<TradeCommission>> GetTradeCommissionsAsync(int? id, int companyId, bool details = false)
        {
            var message = new ServiceMessage<TradeCommission>();

            try
            {
                Initialize();

                message.IsOperationSuccess = true;

                // Commission headers are read for the company, narrowed by id when one is given.
                message.List = (await _miteNiaGestionDalService.Instance.GetTradeCommissionsAsync(id, companyId)).ToTradeCommissionsList();

                // Item lines are loaded only when details is true, with one DAL call per
                // commission, so three commissions cost four calls in all. A null or empty list
                // skips the loop.
                if (details && message.List != null && message.List.Any())
                {
                    foreach (var comm in message.List)
                    {
                        // Items are attached to each header in place, so the list returned is the
                        // same one filled above.
                        comm.Items = (await _miteNiaGestionDalService.Instance.GetTradeCommissionItemsAsync(comm.Id)).ToTradeCommissionItemsList();
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }

            return message;
        }

        /// <summary>
        /// Retourne Les donnee du commission commerciaux
        /// </summary>
        /// <param name="commercialId">identifiant commercial</param>
        public async Task<ServiceMessage<CalculatedCommercialCommission>> GetCalculatedCommissionAsync(int commercialId, DateTime? startDate, DateTime? endDate, bool payment, bool details = false)
        {
            var message = new ServiceMessage<CalculatedCommercialCommission>();

            try
            {
                Initialize();

                message.IsOperationSuccess = true;

                // Every argument goes to the DAL unchanged, including null start or end dates and
                // the payment and details flags, and its result is mapped into the list.
                message.List = (await _miteNiaGestionDalService.Instance.GetCalculatedCommissionAsync(commercialId, startDate, endDate, payment, details)).ToCalculatedList();
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }

            return message;
        }

        /// <summary>
        /// Saves a commission header and then each of its items through
        /// SaveTradeCommissionItemAsync, all inside one transaction; Id 0 creates the header.
        /// </summary>
        public async Task<ServiceMessage<TradeCommission>> SaveTradeCommissionAsync(TradeCommission tradeCommission)
        {
            var message = new ServiceMessage<TradeCommission>();

            try
            {
                Initialize();

                message.IsOperationSuccess = true;

                using (var scope = new System.Transactions.TransactionScope(System.Transactions.TransactionScopeAsyncFlowOption.Enabled))
                {
                    // For a new header, the Id returned by the DAL is written back before any item
                    // is saved.
                    if (tradeCommission.Id == 0)
                    {
                        tradeCommission.Id = (await _miteNiaGestionDalService.Instance.CreateTradeCommissionAsync(tradeCommission.ToTradeCommissionDao())).Id;
                    }
                    else
                    {
                        await _miteNiaGestionDalService.Instance.UpdateTradeCommissionAsync(tradeCommission.ToTradeCommissionDao());
                    }

                    // Items are saved on both create and update; a null or empty Items list saves
                    // only the header.
                    if (tradeCommission.Items != null && tradeCommission.Items.Any())
                    {
                        foreach (var item in tradeCommission.Items)
                        {
                            // Items are pointed at the header's Id, which for a new commission
                            // exists only after the insert above.
                            item.CommissionId = tradeCommission.Id;
                            // SaveTradeCommissionItemAsync returns a message of its own, whose
                            // success flag is checked here.
                            var msg = await SaveTradeCommissionItemAsync(item);

                            if (!msg.IsOperationSuccess)
                            {
                                // Throwing turns an item failure into an exception, so Complete is
                                // skipped and the header and the items saved before it roll back.
                                // The catch below then puts the item's error text into this
                                // method's message.
                                throw new OperationCanceledException(msg.ErrorMessage);
                            }
                        }
                    }

                    // Reached only when the header and every item were saved.
                    scope.Complete();
                }

                // The returned list holds the caller's instance, now with its Id and its items'
                // CommissionId filled.
                message.List = new List<TradeCommission> { tradeCommission };
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }

            return message;
        }

        /// <summary>
        /// Deletes the commission with one DAL call and no transaction scope; its items are not
        /// touched here.
        /// </summary>
        public async Task<ServiceMessage<TradeCommission>> DeleteTradeCommissionAsync(int Id)
        {
            var message = new ServiceMessage<TradeCommission>();

            try
            {
                Initialize();

                message.IsOperationSuccess = true;

                await _miteNiaGestionDalService.Instance.DeleteTradeCommissionAsync(Id);
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }

            return message;
        }

        /// <summary>
        /// Retourne Les donnee du commission commerciaux
        /// </summary>
        /// <param name="commissionId">identifiant commission</param>
        public async Task<ServiceMessage<TradeCommissionItem>> GetTradeCommissionItemsAsync(int commissionId)
        {
            var message = new ServiceMessage<TradeCommissionItem>();

            try
            {
                Initialize();

                message.IsOperationSuccess = true;

                // Reads the item lines of one commission, the same call that
                // GetTradeCommissionsAsync makes per header when details is true.
                message.List = (await _miteNiaGestionDalService.Instance.GetTradeCommissionItemsAsync(commissionId)).ToTradeCommissionItemsList();
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }

            return message;
        }

        #endregion Commissions
    }
}
