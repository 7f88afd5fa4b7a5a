/*
 * Sets the paid status of one accounting document that a payment item points to. It picks the
 * document kind from the item's type, fetches the record by item id through the DAL service
 * instance, and takes the first result. It then sets Status to the given flag, gives the record a
 * new Etag and saves it. For haves only, a positive exercice id is copied onto the record when the
 * record has none. Unknown item types and records that are not found cause no write.
 */
#region Using

using MiteNia.Common.Communication;
using MiteNia.Common.Pattern;
using MiteNia.Gestion.Service.Interface;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using MiteNia.Gestion.Dal.Dao;
using MiteNia.Gestion.Service.Data;
using MiteNia.Gestion.Dal.Dao.Enum;
using MiteNia.Gestion.Service.Data.Enum;
#endregion

namespace MiteNia.Gestion.Service
{
    public partial class MiteNiaGestionService : IMiteNiaGestionService
    {
        #region Methods

        /// <summary>
        /// Adds the movement.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="status">if set to <c>true</c> [status].</param>
        /// <param name="exerciceId">The exercice identifier.</param>
        private async Task AddMovement(PaymentItem item,bool status,int exerciceId)
        {
            // Each case makes the same two awaited DAL calls, a fetch followed by an update, for
            // one document kind.
            switch (item.ItemTypeId)
            {
                case ItemsEnum.CustomerInvoice:
                    // The null-conditional on List turns a null list into a null record, so
                    // nothing is updated; if several records match, only the first one is changed.
                    var customerInvoice = (await _miteNiaGestionDalService.Instance.GetCustomerInvoicesAsync(item.ItemId)).List?.FirstOrDefault();
                    if (customerInvoice != null)
                    {
                        customerInvoice.Status = status;
                        // A new Guid is assigned on every status change, so the stored Etag
                        // differs after each update.
                        customerInvoice.Etag = Guid.NewGuid();
                        await _miteNiaGestionDalService.Instance.UpdateCustomerInvoiceAsync(customerInvoice);
                    }
                    break;
                case ItemsEnum.CustomerHave:
                    var customerHave = (await _miteNiaGestionDalService.Instance.GetCustomerHavesAsync(item.ItemId)).List?.FirstOrDefault();
                    if (customerHave != null)
                    {
                        customerHave.Status = status;
                        customerHave.Etag = Guid.NewGuid();
                        // This only fills in a missing exercice. For example, exerciceId 5 with a
                        // stored 0 stores 5, a stored 3 stays 3, and exerciceId 0 changes nothing.
                        if(exerciceId > 0 && customerHave.ExerciceId == 0)
                            customerHave.ExerciceId = exerciceId;
                        await _miteNiaGestionDalService.Instance.UpdateCustomerHaveAsync(customerHave);
                    }
                    break;
                // Invoices, unlike haves, never receive the exercice id here.
                case ItemsEnum.SupplierInvoice:
                    var supplierInvoice = (await _miteNiaGestionDalService.Instance.GetSupplierInvoicesAsync(item.ItemId)).List?.FirstOrDefault();
                    if (supplierInvoice != null)
                    {
                        supplierInvoice.Status = status;
                        supplierInvoice.Etag = Guid.NewGuid();
                        await _miteNiaGestionDalService.Instance.UpdateSupplierInvoiceAsync(supplierInvoice);
                    }
                    break;
                case ItemsEnum.SupplierHave:
                    var supplierHave = (await _miteNiaGestionDalService.Instance.GetSupplierHavesAsync(item.ItemId)).List?.FirstOrDefault();
                    if (supplierHave != null)
                    {
                        supplierHave.Status = status;
                        supplierHave.Etag = Guid.NewGuid();
                        if (exerciceId > 0 && supplierHave.ExerciceId == 0)
                            supplierHave.ExerciceId = exerciceId;
                        await _miteNiaGestionDalService.Instance.UpdateSupplierHaveAsync(supplierHave);
                    }
                    break;
                // Other item types are skipped silently, with no error.
                default:
                    break;
            }
        }


        #endregion Methods
    }
}
