/*
 * Builds the invoice state report for customers or suppliers. Print closes the dialog and fetches
 * every invoice and credit note matching the period, third and current fiscal year. It turns them
 * into a DataTable through the reporting helpers and hands a ReportViewerViewModel to the
 * application before opening the report viewer. Content, ReportName and Title are virtual so a
 * derived state can reuse Print with another layout.
 */
namespace MiteNia.WPF.Gestion.ViewModel
{
    using MiteNia.Common.Log;
    using MiteNia.Common.Util;
    using MiteNia.Gestion.Service.Data;
    using MiteNia.Gestion.Service.Data.Enum;
    using MiteNia.WPF.Gestion.Converter;
    using MiteNia.WPF.Gestion.Helper;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Threading.Tasks;
    using AppContext = MiteNia.WPF.Gestion.AppContext;

    /// <summary>
    /// Invoices and credit notes of the chosen family (customers or suppliers), third and period,
    /// printed in detail; SituationStateViewModel prints the same data as a balance.
    /// </summary>
    public class InvoiceStateViewModel : SituationStateViewModelBase
    {
        protected virtual StateContentEnum Content => StateContentEnum.Details;
        protected virtual string ReportName => Constant.InvoiceStateReport;
        protected virtual string Title => "état des factures";

        public override object Initialize(Dictionary<string, object> items)
            => base.Initialize(items);

        /// <summary>
        /// The loading indicator belongs to the application view model because this dialog is
        /// closed first; EndLoading after the catch runs on success and failure alike.
        /// </summary>
        protected override async void Print(object obj)
        {
            try
            {
                CloseAction();
                AppContext.AppViewModel.StartLoading();
                var exerciceId = AppContext.Current.Exercice?.Id;
                DataTable data;
                if (Type == ThirdPartyFamilyTypeEnum.CUSTOMER)
                {
                    // int.MaxValue as page size asks for every matching row in one page; a null
                    // response becomes an empty list, giving a report with no rows.
                    var invoices = (await AppContext.Current.GetCustomerInvoicesAsync(startDate: Start, endDate: End, customerId: ThirdPartyId, exerciceId: exerciceId, size: int.MaxValue))?.List ?? new List<CustomerInvoice>();
                    var haves = (await AppContext.Current.GetCustomerHavesAsync(startDate: Start, endDate: End, customerId: ThirdPartyId, exerciceId: exerciceId, size: int.MaxValue))?.List ?? new List<CustomerHave>();
                    // The customer helper is called on a List<CustomerOrderBase>, hence the cast;
                    // any Type other than CUSTOMER takes the supplier branch.
                    data = invoices.Cast<CustomerOrderBase>().ToList().GetCustomerSituationState(haves, Content, Start, End);
                }
                else
                {
                    var invoices = (await AppContext.Current.GetSupplierInvoicesAsync(startDate: Start, endDate: End, supplierId: ThirdPartyId, exerciceId: exerciceId, size: int.MaxValue))?.List ?? new List<SupplierInvoice>();
                    var haves = (await AppContext.Current.GetSupplierHavesAsync(startDate: Start, endDate: End, supplierId: ThirdPartyId, exerciceId: exerciceId, size: int.MaxValue))?.List ?? new List<SupplierHave>();
                    data = invoices.GetSupplierSituationState(haves, Content, Start, End);
                }
                // Stored under the "ReportViewerViewModel" key before ShowReportViewer is opened;
                // the company table comes first, then the data. The title reads, for example,
                // "Aperçu - état des factures clients".
                Utility.Set(AppContext.Items, "ReportViewerViewModel", new ReportViewerViewModel
                {
                    Title = $"Aperçu - {Title} {(Type == ThirdPartyFamilyTypeEnum.CUSTOMER ? "clients" : "fournisseurs")}",
                    TypeId = -1,
                    EmbeddedResourceName = ReportName,
                    ReportDataTableList = new List<DataTable> { ReportingHelper.GetCompany(), data }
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
