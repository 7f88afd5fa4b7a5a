/*
 * Builds the stock valuation report table. Products matching the filters are fetched page by page
 * until an empty page comes back, and only then is each product with stock management turned into
 * one row valued at stock times Cmup. The whole result set is held in memory before any row is
 * built.
 */
using MiteNia.WPF.Gestion.Reporting;
using static MiteNia.WPF.Gestion.Reporting.Data.DataReport;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace MiteNia.WPF.Gestion.Helper
{
    internal static class StockReportHelper
    {
        public static async Task<StockMvtDataTable> GetReportDataAsync(string keyword, int? familyId, int? categoryId, int? customerId, int? stockState)
        {
            StockMvtDataTable data = new StockMvtDataTable
            {
                TableName = "StockMvt",
            };

            List<MiteNia.Gestion.Service.Data.Product> rapportDetails = await GetStockReportDetailsAsync(keyword, familyId, categoryId, customerId, stockState);
            foreach (MiteNia.Gestion.Service.Data.Product product in rapportDetails)
            {
                // Products without stock management are left out of the report even though the
                // fetch returned them.
                if (!product.HasStockManagement)
                    continue;

                StockMvtRow row = data.NewStockMvtRow();
                row.ProductNumber = product?.InternalReference;
                row.Product = product?.Designation;
                row.Number = product.InternalReference;
                row.Cmup = product.Cmup;
                row.Stock = product.Stock;
                // For example a stock of 12 at a Cmup of 2.5 gives a StockValue of 30.
                row.StockValue = product.Stock * product.Cmup;

                data.AddStockMvtRow(row);
            }

            return data;
        }

        private static async Task<List<MiteNia.Gestion.Service.Data.Product>> GetStockReportDetailsAsync(string keyword, int? familyId, int? categoryId, int? customerId, int? stockState)
        {
            int page = 1;

            List<MiteNia.Gestion.Service.Data.Product> result = new List<MiteNia.Gestion.Service.Data.Product>();
            List<MiteNia.Gestion.Service.Data.Product> exportResult;

            do
            {
                // Each call asks for the current page of up to 500 products, and OnlyCustomers is
                // set whenever a customer id is given.
                exportResult = (await AppContext.Current.GetProductsAsync(new MiteNia.Gestion.Service.Inputs.ProductSearchCriteria
                {
                    Keyword = keyword,
                    FamilyId = familyId,
                    CategoryId = categoryId,
                    CustomerId = customerId,
                    OnlyCustomers = customerId.HasValue,
                    StockState = stockState,
                    Page = page,
                    Size = 500
                }))?.List;

                if (exportResult != null && exportResult.Any())
                {
                    result.AddRange(exportResult);
                }

                // The loop ends on the first null or empty page, so a page shorter than 500 still
                // leads to one more request.
                page++;
            } while (exportResult != null && exportResult.Any());

            return result;
        }
    }
}
