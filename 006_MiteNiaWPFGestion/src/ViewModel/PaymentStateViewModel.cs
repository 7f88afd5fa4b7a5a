/*
 * Builds the customer payment state report, for customers only, since Type is not consulted. Print
 * closes the dialog, fetches all advances and payments for the third, period and current year, and
 * merges them through the awaited GetCustomerPaymentState helper. It then opens the result in the
 * report viewer after the company table.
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
    using AppContext = MiteNia.WPF.Gestion.AppContext;

    /// <summary>
    /// Customer advances and payments of the chosen customer and period.
    /// </summary>
    public class PaymentStateViewModel : SituationStateViewModelBase
    {
        public override object Initialize(Dictionary<string, object> items)
            => base.Initialize(items);

        protected override async void Print(object obj)
        {
            try
            {
                CloseAction();
                AppContext.AppViewModel.StartLoading();
                var exerciceId = AppContext.Current.Exercice?.Id;
                // int.MaxValue as page size fetches every row at once; null responses become empty
                // lists so the report still opens.
                var advances = (await AppContext.Current.GetCustomerAdvancesAsync(startDate: Start, endDate: End, customerId: ThirdPartyId, exerciceId: exerciceId, size: int.MaxValue))?.List ?? new List<CustomerAdvance>();
                var payments = (await AppContext.Current.GetCustomerPaymentsAsync(startDate: Start, endDate: End, customerId: ThirdPartyId, exerciceId: exerciceId, size: int.MaxValue))?.List ?? new List<CustomerPayment>();
                // Unlike the other state helpers, this one is asynchronous and is awaited.
                var data = await advances.GetCustomerPaymentState(payments, Start, End);
                Utility.Set(AppContext.Items, "ReportViewerViewModel", new ReportViewerViewModel
                {
                    Title = "Aperçu - état des règlements",
                    TypeId = -2,
                    EmbeddedResourceName = Constant.PaymentStateReport,
                    ReportDataTableList = new List<DataTable> { ReportingHelper.GetCompany(), data }
                });
                AppContext.AppViewModel?.OpenCommand?.Execute("ShowReportViewer");
            }
            catch (Exception ex)
            {
                Logger.TraceLog(LProjectEnum.GESTION_WPF, ex);
                Utility.AlerteError("L'operation n'a pas réussi, Merci de contactez l'administrateur svp !!!");
            }
            // Runs after success and failure alike, clearing the application-wide indicator
            // started before fetching.
            AppContext.AppViewModel.EndLoading();
        }
    }
}
