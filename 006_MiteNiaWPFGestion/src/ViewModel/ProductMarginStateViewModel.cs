/*
 * Prints the per-product sales margin over a date range. Initialize sets the range to the current
 * fiscal year and gates PrintCommand on it. Print closes the dialog, fetches the margins for the
 * current year's id and the range, and opens them in the report viewer with the company table.
 */
namespace MiteNia.WPF.Gestion.ViewModel
{
    using MiteNia.Common.Log;
    using MiteNia.Common.Util;
    using MiteNia.Common.WPF;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using MiteNia.WPF.Gestion.Helper;
    using AppContext = MiteNia.WPF.Gestion.AppContext;

    /// <summary>
    /// Sales margin per product over a period of the current fiscal year (the whole year by
    /// default).
    /// </summary>
    public class ProductMarginStateViewModel : ViewModelBase
    {
        public RelayCommand PrintCommand { get; set; }
        public DateTime From { get; set; }
        public DateTime To { get; set; }

        public override object Initialize(Dictionary<string, object> items = null)
        {
            // Without a current year the range falls back to the calendar year of today: in year
            // Y, it runs from 1 January to 31 December of Y.
            From = AppContext.Current.Exercice?.StartDate ?? new DateTime(DateTime.Today.Year, 1, 1);
            To = AppContext.Current.Exercice?.EndDate ?? new DateTime(DateTime.Today.Year, 12, 31);
            // From equal to To is allowed, giving a one-day range.
            PrintCommand = new RelayCommand(Print, op => From <= To);
            return this;
        }

        private async void Print(object obj)
        {
            try
            {
                CloseAction();
                AppContext.AppViewModel.StartLoading();
                // The same From and To go both to the service and to GetMarginState.
                var margins = await AppContext.Current.GetProductSalesMarginAsync(AppContext.Current.Exercice.Id, From, To, null);
                Utility.Set(AppContext.Items, "ReportViewerViewModel", new ReportViewerViewModel
                {
                    Title = "Aperçu - état des marges",
                    TypeId = -4,
                    EmbeddedResourceName = Constant.ProductMarginReport,
                    ReportDataTableList = new List<DataTable> { ReportingHelper.GetCompany(), margins.GetMarginState(From, To) }
                });
                AppContext.AppViewModel?.OpenCommand?.Execute("ShowReportViewer");
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
                Utility.AlerteError("L'operation n'a pas réussi, Merci de contactez l'administrateur svp !!!");
            }
            AppContext.AppViewModel.EndLoading();
        }
    }
}
