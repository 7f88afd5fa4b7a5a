/*
 * A plain data holder with no logic. It carries a report's type id and title, its data sources and
 * data tables, and both an embedded resource name and a report path.
 */
using Microsoft.Reporting.WinForms;
using System.Collections.Generic;
using System.Data;

namespace MiteNia.WPF.Gestion.ViewModel
{
    class ReportViewerViewModel
    {
        public int TypeId { get; set; }
        public string Title { get; set; }
        public List<ReportDataSource> ReportDataSourceList { get; set; }
        public List<DataTable> ReportDataTableList { get; set; }
        public string EmbeddedResourceName { get; set; }
        public string ReportPath { get; set; }
    }
}
