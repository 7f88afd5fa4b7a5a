/*
 * Carries the inputs for showing a report: a type identifier, a title, ReportDataSource or
 * DataTable lists, and an embedded resource name. It holds no logic.
 */
using Microsoft.Reporting.WinForms;
using System;
using System.Collections.Generic;
using System.Data;

namespace MiteNia.WPF.Paie.ViewModel
{
    class ReportViewerViewModel
    {
        public Guid TypeId { get; set; }

        public String Title { get; set; }

        public List<ReportDataSource> ReportDataSourceList { get; set; }

        public List<DataTable> ReportDataTableList { get; set; }

        public string EmbeddedResourceName { get; set; }
    }
}
