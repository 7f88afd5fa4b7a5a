// Stand-in for Microsoft's WinForms ReportViewer (Microsoft.ReportViewer.WinForms), which no registry here
// serves: a named data source of a report, as MiteNia.WPF.Gestion and MiteNia.WPF.Paie hand it over.
using System.Collections.ObjectModel;

namespace Microsoft.Reporting.WinForms
{
    public class ReportDataSource
    {
        public ReportDataSource()
        {
        }

        public ReportDataSource(string name, object dataSourceValue)
        {
            Name = name;
            Value = dataSourceValue;
        }

        /// <summary>The name of the report's dataset that these rows fill.</summary>
        public string Name { get; set; }

        /// <summary>The rows: a DataTable or an enumerable of objects.</summary>
        public object Value { get; set; }
    }

    public class ReportDataSourceCollection : Collection<ReportDataSource>
    {
    }
}
