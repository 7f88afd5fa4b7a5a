/*
 * Lists and deletes supplier credit notes and holds stock and audit helpers for them. Update_stock
 * books an outgoing entry for each note line in the warehouses of the fiscal year's company.
 * Rollback_Stock removes those outgoing movements through the shared logical delete. AddAudit
 * records a change to a note under that note's Id.
 */
using MiteNia.Common.Communication;
using MiteNia.Gestion.Dal.Dao;
using MiteNia.Gestion.Dal.Dao.Enum;
using MiteNia.Gestion.Service.Assembler;
using MiteNia.Gestion.Service.Data;
using MiteNia.Gestion.Service.Data.Enum;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace MiteNia.Gestion.Service
{
    public partial class MiteNiaGestionService
    {
        public async Task<ServiceMessage<SupplierHave>> GetSupplierHavesAsync(
  int? id = null, string keyword = null, DateTime? startDate = null, DateTime? endDate = null, int? supplierId = null,
  int? statusId = null, int? exerciceId = null, int? invoiceId = null, int? companyId = null, int page = 1, int size = 200)
        {
            var message = new ServiceMessage<SupplierHave>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                var result = await _miteNiaGestionDalService.Instance.GetSupplierHavesAsync(id, keyword, startDate,
                    endDate, supplierId, statusId, exerciceId,
             invoiceId, companyId, page, size);
                message.List = result.List.ToSupplierHavesList();
                message.Pagination = result.Pagination.ToPagination();
            }
            catch (Exception ex)
            {
                Common.Log.Logger.TraceLog(Common.Log.LProjectEnum.GESTION_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }
        public async Task<ServiceMessage<SupplierHave>> DeleteSupplierHaveAsync(int Id)
        {
            var message = new ServiceMessage<SupplierHave>();
            try
            {
                Initialize();
                message.IsOperationSuccess = true;
                // This method does not call Rollback_Stock, so any stock movements booked for the
                // note are left to the data layer.
                await _miteNiaGestionDalService.Instance.DeleteSupplierHaveAsync(Id);

            }
            catch (Exception ex)
            {
                Common.Log.Logger.TraceLog(Common.Log.LProjectEnum.GESTION_SERVICE, ex);
                message.IsOperationSuccess = false;
                message.ErrorMessage = ex.Message;
            }
            return message;
        }
        /// <summary>
        /// Books one outgoing (Sortie) stock entry per credit-note line in the warehouses of the
        /// company owning the fiscal year, tagged with the note's Id and Number.
        /// </summary>
        protected async Task Update_stock(SupplierHave have)
        {
            // The fiscal year determines the company, which in turn selects the warehouses and the
            // company passed to each stock update.
            var CompanyId = await GetCompanyId(have.ExerciceId);

            var warehouseList = await this._miteNiaGestionDalService.Instance.GetWarehousesAsync(CompanyId);
            var company = (await this._miteNiaGestionDalService.Instance.GetCompanysAsync(CompanyId)).FirstOrDefault();
            // Item lines are read by the note's Id, so the lines must already be saved before this
            // runs.
            var items = await this._miteNiaGestionDalService.Instance.GetSupplierHaveItemsAsync(null, have.Id);
            // Each line books its quantity at the unit price without tax, tagged with the note's
            // Id and Number so that Rollback_Stock can find these movements later.
            foreach (var item in items)
                await SetProductStockAsync(warehouseList, company, item.ProductId, item.Quantity, item.WithoutTaxUnitPrice, MovementTypeEnum.Out,
                    have.ExerciceId, haveId: have.Id, number: have.Number);
        }
        /// <summary>
        /// Removes the outgoing movements linked to this credit note by its Id; other movement
        /// types are left in place.
        /// </summary>
        private async Task Rollback_Stock(SupplierHave have)
        {
            // have.Id is passed as the seventh filter after six open ones, narrowing the search to
            // movements tied to this credit note.
            var movements = (await this._miteNiaGestionDalService.Instance.GetStockMovementsAsync(null, null, null, null, null, null, have.Id))?.List;
            // Only outgoing movements are undone, which matches the Out entries that Update_stock
            // books.
            var stockmovements = movements.Where(m => m.TypeId == MovementTypeEnumDao.Out);

            if (stockmovements != null && stockmovements.Any())
                foreach (var stockmovement in stockmovements)
                {
                    // Each deletion reverts the stock the movement took out before removing the
                    // movement and its lines.
                    await DeleteStockMovementLogicalAsync(stockmovement.Id);
                }
        }
        private async Task AddAudit(string action, SupplierHave oldValue, SupplierHave newValue)
        {
            // A missing UserId is recorded as user 1, and the audit entry is keyed by the note's
            // own Id.
            await AddAudit(action, ItemsEnum.SupplierHave.ToString(), newValue.Id, newValue.UserId ?? 1, oldValue, newValue);
        }
    }
}
