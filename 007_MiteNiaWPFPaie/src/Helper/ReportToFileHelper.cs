/*
 * Loads an RDLC report embedded in the assembly, attaches the view model's data sources and
 * renders it to bytes, PDF by default.
 */
using Microsoft.Reporting.WinForms;

namespace MiteNia.WPF.Paie.Helper
{
    internal static class ReportToFileHelper
    {
        internal static byte[] Generate(ViewModel.ReportViewerViewModel vm, string format = "PDF")
        {
            var report = new LocalReport()
            {
                ReportEmbeddedResource = Constant.AssmblyName + ".Reporting." + vm.EmbeddedResourceName,
                DisplayName = vm.Title
            };

            vm.ReportDataSourceList?.ForEach(ds => report.DataSources.Add(ds));
            // Each table is registered under its TableName, which must match a dataset name in the
            // report.
            vm.ReportDataTableList?.ForEach(dt => report.DataSources.Add(new ReportDataSource(dt.TableName, dt)));

            return report.Render(format);
        }
    }
}
