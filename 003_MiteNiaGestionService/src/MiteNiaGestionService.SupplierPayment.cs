/*
 * Declares that the partial service class implements IMiteNiaGestionService and provides its paged
 * supplier payment query. The query forwards date, deadline, payment mode, supplier, exercise and
 * invoice filters to the data layer, then converts the rows and paging details into a
 * ServiceMessage.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MiteNia.Common.Assembler;
using MiteNia.Common.Communication;
using MiteNia.Common.Log;
using MiteNia.Gestion.Dal.Dao;
using MiteNia.Gestion.Service.Assembler;
using MiteNia.Gestion.Service.Data;
using MiteNia.Gestion.Service.Data.Enum;
using MiteNia.Gestion.Service.Interface;

namespace MiteNia.Gestion.Service
{
    public partial class MiteNiaGestionService : IMiteNiaGestionService
    {
        public async Task<ServiceMessage<SupplierPayment>> GetSupplierPaymentsAsync(int? id = null, string keyword = null, DateTime? startDate = null, DateTime? endDate = null, DateTime? deadLineStartDate = null, DateTime? deadLineEndDate = null, int? paymentModeId = null, int? supplierId = null, int? exerciceId = null, int? invoiceId = null, int page = 1, int size = 200)
        {
            var message = new ServiceMessage<SupplierPayment>();
            try
            {
                Initialize();
                // Filters are passed positionally in the data layer's order, so adding or
                // reordering parameters must keep both lists aligned; page defaults to 1 and size
                // to 200.
                message.IsOperationSuccess = true; var result = await _miteNiaGestionDalService.Instance.GetSupplierPaymentsAsync(id, keyword, startDate, endDate, deadLineStartDate, deadLineEndDate, paymentModeId, supplierId, exerciceId, invoiceId, page, size);
                // A null row list leaves message.List null instead of throwing.
                message.List = result.List?.ToSupplierPaymentsList();
                // Paging details are converted even when no rows came back.
                message.Pagination = result.Pagination.ToPagination();
            }
            catch (Exception exception)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, exception);
                message.IsOperationSuccess = false;
                message.ErrorMessage = exception.Message;
            }
            return message;
        }
    }
}
