/*
 * Prints the VAT withholding report for customers or suppliers. It fetches state rows using the
 * base class filters Type, ThirdPartyId, Start and End. The rows go into a report viewer model
 * stored in the shared AppContext items, and the viewer screen is then opened through the app's
 * command.
 */
namespace MiteNia.WPF.Gestion.ViewModel
{
    using MiteNia.Common.Log;
    using MiteNia.Common.Util;
    using MiteNia.Gestion.Service.Data.Enum;
    using static Reporting.Data.DataReport;
    using MiteNia.WPF.Gestion.Helper;
    using System;
    using AppContext = MiteNia.WPF.Gestion.AppContext;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;

    public class TavRasStateViewModel : SituationStateViewModelBase
    {
        public override object Initialize(Dictionary<string, object> items)
            => base.Initialize(items);

        protected override async void Print(object obj)
        {
            try
            {
                CloseAction();
                AppContext.AppViewModel.StartLoading();
                var states = (await AppContext.Current.GetTvaRasStatesAsync(Type, ThirdPartyId, Start, End))?.ToList();
                // The viewer model is stored under this key before the "ShowReportViewer" command
                // runs. The title reads "clients" for customers and "fournisseurs" otherwise. A
                // null result leaves the second data table null.
                Utility.Set(AppContext.Items, "ReportViewerViewModel", new ReportViewerViewModel
                {
                    Title = $"Aperçu - état TVA RAS {(Type == ThirdPartyFamilyTypeEnum.CUSTOMER ? "clients" : "fournisseurs")}",
                    TypeId = -129946,
                    EmbeddedResourceName = "TavRasState.rdlc",
                    ReportDataTableList = new List<DataTable>
                    {
                        ReportingHelper.GetCompany(),
                        states != null ? ReportingHelper.GetTavRasState(states, Type, Start, End) : null
                    }
                });
                AppContext.AppViewModel?.OpenCommand?.Execute("ShowReportViewer");
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
                Utility.AlerteError("L'operation n'a pas réussi, Merci de contactez l'administrateur svp !!!");
            }

            // This runs after both success and a handled failure, because the catch block neither
            // rethrows nor returns, so the loading state always ends.
            AppContext.AppViewModel.EndLoading();
        }

        /// <summary>
        /// This repeats the base constructor's default, leaving a new instance on customers with
        /// the selection reset.
        /// </summary>
        public TavRasStateViewModel() => Type = ThirdPartyFamilyTypeEnum.CUSTOMER;
    }
}
