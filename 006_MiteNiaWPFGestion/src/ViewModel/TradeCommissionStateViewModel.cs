/*
 * Loads the sales representatives when initialized. Print then closes the form, fetches every
 * commission scheme and, for the chosen representative or all of them, asks the service for the
 * commission computed over Start to End. Each result becomes a CommissionItem, and the three
 * report tables (company, commission totals, commission items) are placed in AppContext.Items
 * before the report viewer is opened.
 */
namespace MiteNia.WPF.Gestion.ViewModel
{
    using MiteNia.Common.Log;
    using MiteNia.Common.Util;
    using MiteNia.Common.WPF;
    using MiteNia.Gestion.Service.Data;
    using MiteNia.Gestion.Service.Data.Enum;
    using MiteNia.WPF.Gestion.Helper;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using AppContext = MiteNia.WPF.Gestion.AppContext;

    /// <summary>
    /// Commissions of one sales representative (or of all) over a period: each representative's
    /// commission scheme applied to the invoices (or payments) it covers.
    /// </summary>
    public class TradeCommissionStateViewModel : ViewModelBase
    {
        public RelayCommand PrintCommand { get; set; }
        public List<Commercial> CommercialList { get; set; }
        public Commercial SelectedCommercial { get; set; }
        /// <summary>
        /// Start and End may be null; they go unchanged to the calculation and to the report
        /// tables.
        /// </summary>
        public DateTime? Start { get; set; }
        public DateTime? End { get; set; }

        public override object Initialize(Dictionary<string, object> items = null)
        {
            PrintCommand = new RelayCommand(Print);
            LoadDataAsync();
            return this;
        }

        private async void LoadDataAsync()
        {
            try
            {
                CommercialList = await AppContext.Current.GetCommercialsAsync();
                RaisePropertyChanged(nameof(CommercialList), true);
            }
            catch (Exception ex) { Logger.TraceLog(LProjectEnum.GESTION_WPF, ex); }
        }

        private async void Print(object obj)
        {
            try
            {
                // The form is closed first, so loading is shown on the application view model and
                // ended there after the catch.
                CloseAction();
                AppContext.AppViewModel.StartLoading();
                var commissions = await AppContext.Current.GetTradeCommissionsAsync(null, true);
                // With no selection every loaded representative is used; if the list has not
                // loaded yet, the report is built from no one.
                var commercials = SelectedCommercial != null ? new List<Commercial> { SelectedCommercial } : CommercialList ?? new List<Commercial>();
                var cItems = new List<CommissionItem>();
                // Representatives without a commission scheme are skipped, as are those whose
                // scheme is not among the fetched commissions.
                foreach (var commercial in commercials.Where(a => a.CommissionId.HasValue))
                {
                    var commission = commissions.FirstOrDefault(a => a.Id == commercial.CommissionId);
                    if (commission == null) continue;
                    // Payment commissions count what was paid, invoice commissions what was invoiced.
                    var calculated = await AppContext.Current.GetCalculatedCommissionAsync(commercial.Id, Start, End, commission.ItemId == ItemsEnum.CustomerRegulation, true);
                    cItems.Add(new CommissionItem { Commercial = commercial, Commission = commission, Calculated = calculated });
                }
                Utility.Set(AppContext.Items, "ReportViewerViewModel", new ReportViewerViewModel
                {
                    Title = "Aperçu - état des commissions",
                    TypeId = -5,
                    EmbeddedResourceName = SelectedCommercial != null ? Constant.TradeCommissionsStateReport : Constant.TradeCommissionsStateAllReport,
                    ReportDataTableList = new List<DataTable> { ReportingHelper.GetCompany(), cItems.GetCommisionData(Start, End), cItems.GetCommissionItemsData() }
                });
                AppContext.AppViewModel?.OpenCommand?.Execute("ShowReportViewer");
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
                // Unlike a loading error, a failed print is also reported to the user.
                Utility.AlerteError("L'operation n'a pas réussi, Merci de contactez l'administrateur svp !!!");
            }
            AppContext.AppViewModel.EndLoading();
        }
    }
}
