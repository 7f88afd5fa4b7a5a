/*
 * Builds the order state report. Initialize starts an unawaited load of the sales representatives
 * for the selector. Print closes the dialog, fetches the order states for the chosen family,
 * third, representative, period and current year, and opens them in the report viewer after the
 * company table.
 */
namespace MiteNia.WPF.Gestion.ViewModel
{
    using MiteNia.Common.Log;
    using MiteNia.Common.Util;
    using MiteNia.Gestion.Service.Data;
    using MiteNia.WPF.Gestion.Helper;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using AppContext = MiteNia.WPF.Gestion.AppContext;

    /// <summary>
    /// Ordered products of the chosen family, third, sales representative and period.
    /// </summary>
    public class OrderStateViewModel : SituationStateViewModelBase
    {
        public List<Commercial> CommercialList { get; set; }
        /// <summary>
        /// Left null when no representative is chosen, in which case a null id goes to the service
        /// and to GetOrderState.
        /// </summary>
        public Commercial SelectedCommercial { get; set; }

        public override object Initialize(Dictionary<string, object> items)
        {
            LoadCommercialsAsync();
            return base.Initialize(items);
        }

        private async void LoadCommercialsAsync()
        {
            try
            {
                CommercialList = await AppContext.Current.GetCommercialsAsync();
                // CommercialList is a plain property, so the loaded list appears only through this
                // notice; on failure it stays null.
                RaisePropertyChanged(nameof(CommercialList), true);
            }
            catch (Exception ex) { Logger.TraceLog(LProjectEnum.GESTION_WPF, ex); }
        }

        protected override async void Print(object obj)
        {
            try
            {
                CloseAction();
                AppContext.AppViewModel.StartLoading();
                var states = await AppContext.Current.GetOrderSatesAsync(Type, ThirdPartyId, SelectedCommercial?.Id, null, Start, End, AppContext.Current.Exercice?.Id);
                // As in the other states, the viewer model is stored before the viewer is opened;
                // TypeId -3 sets it apart from the invoice (-1), payment (-2) and margin (-4)
                // states.
                Utility.Set(AppContext.Items, "ReportViewerViewModel", new ReportViewerViewModel
                {
                    Title = "Aperçu - état des commandes",
                    TypeId = -3,
                    EmbeddedResourceName = Constant.OrderStateReport,
                    ReportDataTableList = new List<DataTable> { ReportingHelper.GetCompany(), states.GetOrderState(Type, SelectedCommercial) }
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
