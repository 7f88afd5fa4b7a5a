/*
 * Fills the embedded report viewer from a ReportViewerViewModel stored in AppContext.Items under
 * "ReportViewerViewModel". It adds the data sources first, then sets the report definition, then
 * refreshes. Without that entry the viewer stays empty, and any exception is only logged.
 */
namespace MiteNia.WPF.Gestion.Views
{
    using System;
    using AppContext = MiteNia.WPF.Gestion.AppContext;
    using MiteNia.Common.Util;
    using Microsoft.Reporting.WinForms;
    using MiteNia.WPF.Gestion.ViewModel;
    using System.Windows.Controls;
    using MiteNia.Common.Log;
    using System.Windows.Forms;

	public partial class ReportViewerView
	{
		public ReportViewerView()
		{
			this.InitializeComponent();

			try
			{
				if (Utility.Existe(AppContext.Items, "ReportViewerViewModel"))
				{
					var vm = Utility.Get<ReportViewerViewModel>(AppContext.Items,"ReportViewerViewModel");

					if (vm != null)
					{
						vm.ReportDataSourceList?.ForEach(ds => this.reportViewer.LocalReport.DataSources.Add(ds));

						// Each DataTable becomes a source named by its TableName, and the report's
						// dataset names must match it.
						vm.ReportDataTableList?.ForEach(dt => this.reportViewer.LocalReport.DataSources.Add(new ReportDataSource(dt.TableName, dt)));

						if (!string.IsNullOrEmpty(vm.EmbeddedResourceName))
						{

                            // An embedded resource takes precedence over ReportPath. For example,
                            // "Sales.rdlc" becomes MiteNia.WPF.Gestion.Reporting.Rdlc.Sales.rdlc.
                            this.reportViewer.LocalReport.ReportEmbeddedResource = "MiteNia.WPF.Gestion.Reporting.Rdlc." + vm.EmbeddedResourceName;
                        }
						else if (!string.IsNullOrEmpty(vm.ReportPath))
						{
							this.reportViewer.LocalReport.ReportPath = vm.ReportPath;
						}

						this.reportViewer.Name = vm.Title;

						this.reportViewer.LocalReport.EnableExternalImages = true;
						this.reportViewer.RefreshReport();
					}
				}

			}
			catch (System.Exception err)
			{
				Logger.TraceLog(LProjectEnum.GESTION_WPF, err, null);
			}
		}
	}
}
