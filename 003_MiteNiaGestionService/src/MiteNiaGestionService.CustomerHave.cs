/*
 * Handles credit notes (customer returns) in this part of the service: it deletes a credit note
 * through the data layer, posts stock movements for its stored lines, cancels them again, and
 * writes audit entries. Update_stock tags each Input movement with the credit note id and number,
 * and Rollback_Stock finds movements by that id and cancels only the Input ones. The audit helpers
 * pass the changed objects to a shared AddAudit overload under the CustomerHave item kind.
 */
using MiteNia.Common.Communication;
using MiteNia.Common.Log;
using MiteNia.Gestion.Dal;
using MiteNia.Gestion.Dal.Dao.Enum;
using MiteNia.Gestion.Service.Data.Enum;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace MiteNia.Gestion.Service
{
    public partial class MiteNiaGestionService
    {
        #region "Satisfaire un client"

        /// <summary>
        /// Marks the message successful before the data-layer delete, so any exception from
        /// Initialize or the delete is logged and turns the flag false with the exception text.
        /// Neither stock nor audit is touched here.
        /// </summary>
        async public Task<ServiceMessage<Data.CustomerHave>> DeleteCustomerHaveAsync(Int32 Id)
        {
            ServiceMessage<Data.CustomerHave> message = new ServiceMessage<Data.CustomerHave>();

            try
            {
                Initialize();
                message.IsOperationSuccess = true;

                await _miteNiaGestionDalService.Instance.DeleteCustomerHaveAsync(Id);
            }
            catch (Exception e)
            {
                Logger.TraceLog(LProjectEnum.GESTION_SERVICE, e);
                message.IsOperationSuccess = false;
                message.ErrorMessage = e.Message;
            }

            return message;
        }



        /// <summary>
        /// Posts one Input stock movement per stored line of the credit note, all tagged with the
        /// credit note id and number so Rollback_Stock can find them again.
        /// </summary>
        protected async Task Update_stock(Data.CustomerHave have)
        {
            // Company, warehouses and company record are resolved once from the exercise and
            // reused for every line in the loop below.
            Int32 companyId = await GetCompanyId(have.ExerciceId);
            var warehouseList = await _miteNiaGestionDalService.Instance.GetWarehousesAsync(companyId);
            var company = (await _miteNiaGestionDalService.Instance.GetCompanysAsync(companyId)).FirstOrDefault();

            List<Dal.Dao.CustomerHaveItemDao> items = await _miteNiaGestionDalService.Instance.GetCustomerHaveItemsAsync(haveId: have.Id);
            foreach (Dal.Dao.CustomerHaveItemDao item in items)
            {
                // Returned goods come back at the product's current cost, not at their selling price.
                var product = (await _miteNiaGestionDalService.Instance.GetProductsAsync(item.ProductId))?.List?.FirstOrDefault();
                // Price fallback order: no product found gives 0; otherwise Cmup if it is
                // non-zero, else BuyingPrice. For example, Cmup 0 and BuyingPrice 12 post the
                // movement at 12.
                await this.SetProductStockAsync(warehouseList: warehouseList, company: company, productId: item.ProductId, quantity: item.Quantity, price: product == null ? 0 : product.Cmup != 0 ? product.Cmup : product.BuyingPrice, type: MovementTypeEnum.In, exericeId: have.ExerciceId, haveId: have.Id, number: have.Number);
            }

        }
        /// <summary>
        /// Cancels only the Input movements recorded against this credit note, by logical delete.
        /// A null result or empty list leaves stock untouched.
        /// </summary>
        private async Task Rollback_Stock(Data.CustomerHave have)
        {
            // The null-conditional chain yields null when the query or its list is null, which the
            // check below treats like an empty result.
            var stockmovements = (await this._miteNiaGestionDalService.Instance.GetStockMovementsAsync(haveId: have.Id))?.List?.Where(a => a.TypeId == MovementTypeEnumDao.In);
            if (stockmovements != null && stockmovements.Any())
                foreach (Dal.Dao.StockMovementDao stockmovement in stockmovements)
                {
                    await this.DeleteStockMovementLogicalAsync(stockmovement.Id);
                }
        }

        /// <summary>
        /// Audits the credit note under its own Id. The user falls back to 1 when UserId is null.
        /// newValue is dereferenced, so it must be non-null.
        /// </summary>
        private async Task AddAudit(String action, Data.CustomerHave oldValue, Data.CustomerHave newValue)
        {
            await this.AddAudit(action, Data.Enum.ItemsEnum.CustomerHave.ToString(), newValue.Id, newValue.UserId ?? 1, oldValue, newValue);
        }

        #endregion "Satisfaire un client"

        #region "Article du document satisfaction"




        private async Task AddAudit(String action, Data.CustomerHaveItem oldValue, Data.CustomerHaveItem newValue)
        {
            // Uses whichever of new or old value exists, so creates, updates and deletes can all
            // be audited; if both are null nothing is written.
            Data.CustomerHaveItem value = newValue ?? oldValue;
            if (value == null)
                return;
            // Item changes are recorded against the parent HaveId, so they appear in the credit
            // note's audit trail rather than under the line's own id.
            await this.AddAudit(action, Data.Enum.ItemsEnum.CustomerHave.ToString(), value.HaveId, value.UserId ?? 1, oldValue, newValue);
        }

        #endregion "Article du document satisfaction"
    }
}
