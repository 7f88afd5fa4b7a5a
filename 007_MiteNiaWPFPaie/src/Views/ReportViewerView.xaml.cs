/*
 * Code-behind for a report viewer that reads a view model stored under "ReportViewerViewModel" in
 * AppContext.Items, loads its data into the local report, selects the embedded report definition
 * and renders it.
 */
using System;
using System.Windows.Controls;
using MiteNia.Common.Log;
using MiteNia.Common.Util;
using MiteNia.WPF.Paie.ViewModel;

namespace MiteNia.WPF.Paie.Views
{
    /// <summary>
    /// Logique d'interaction pour ReportViewerView.xaml
    /// </summary>
    public partial class ReportViewerView
    {
        public ReportViewerView()
        {
            InitializeComponent();

            try
            {
                // With no stored view model the viewer stays empty; nothing is created here.
                if (Utility.Existe(AppContext.Items, "ReportViewerViewModel"))
                {
                    var vm = Utility.Get<ReportViewerViewModel>(AppContext.Items, "ReportViewerViewModel");

                    if (vm != null)
                    {
                        vm.ReportDataSourceList?.ForEach(ds => reportViewer.LocalReport.DataSources.Add(ds));

                        // Each DataTable is registered under its TableName, which must match a
                        // dataset name in the report definition.
                        vm.ReportDataTableList?.ForEach(dt => reportViewer.LocalReport.DataSources.Add(new Microsoft.Reporting.WinForms.ReportDataSource(dt.TableName, dt)));

                        reportViewer.Name = vm.Title;

                        // EmbeddedResourceName "X.rdlc" gives the resource
                        // "<assembly>.Reporting.X.rdlc".
                        reportViewer.LocalReport.ReportEmbeddedResource = Constant.AssmblyName + ".Reporting." + vm.EmbeddedResourceName;

                        reportViewer.RefreshReport();
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure is only logged, leaving the viewer as far as setup got.
                Logger.TraceLog(LProjectEnum.PAIE_WPF, e);
            }
        }
    }
}
