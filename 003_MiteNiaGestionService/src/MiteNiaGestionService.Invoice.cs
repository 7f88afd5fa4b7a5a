/*
 * Removes the stock movements tied to an invoice when that invoice is deleted. For a customer
 * invoice it removes the Out movements, and for a supplier invoice the In movements. Both read the
 * first page of at most 200 movements for the invoice id, filter them by type, and logically
 * delete each one in turn.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using MiteNia.Gestion.Service.Interface;
using MiteNia.Common.Pattern;
using MiteNia.Common.Communication;
using MiteNia.Gestion.Dal.Dao.Enum;

using Assembler = MiteNia.Gestion.Service.Assembler.Assembler;
using MiteNia.Gestion.Dal.Dao;
using MiteNia.Gestion.Dal;
using System.Threading.Tasks;
using System.ServiceModel.Description;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;
using Matching = System.ServiceModel.Dispatcher.ClientRuntime;
using System.Transactions;
using MiteNia.Common.Log;
using MiteNia.Common;
using MiteNia.Gestion.Service.Data;

namespace MiteNia.Gestion.Service
{
    public partial class MiteNiaGestionService : IMiteNiaGestionService
    {
        #region CustomerInvoice

        /// <summary>
        /// Delete customer invoicing stock movement when delete invoicing
        /// </summary>
        private async Task DeleteInvoicingCustomerMvtStk(CustomerInvoice invoice)
        {
            // The result is null when the DAL result or its List is null. Where is lazy, so the
            // filter runs again at Any and again at foreach.
            var list = (await _miteNiaGestionDalService.Instance.GetStockMovementsAsync(invoiceId: invoice.Id, page: 1, size: 200))?.List?.Where(a => a.TypeId == MovementTypeEnumDao.Out);

            if (list != null && list.Any())
            {
                foreach (var item in list)
                {
                    // Deletions are awaited one at a time; an exception stops the remaining ones
                    // and propagates to the caller.
                    await DeleteStockMovementLogicalAsync(item.Id);
                }
            }
        }

        #endregion

        #region SuplierInvoice

        /// <summary>
        /// Delete supplier invoicing stock movement when delete invoicing
        /// </summary>
        private async Task DeleteInvoicingSupplierMvtStk(SupplierInvoice invoice)
        {
            // Mirrors the customer version but keeps only In movements.
            var list = (await _miteNiaGestionDalService.Instance.GetStockMovementsAsync(invoiceId: invoice.Id, page: 1, size: 200))?.List?.Where(a => a.TypeId == MovementTypeEnumDao.In);

            if (list != null && list.Any())
            {
                foreach (var item in list)
                {
                    await DeleteStockMovementLogicalAsync(item.Id);
                }
            }
        }
        #endregion
    }
}
