// Stand-in for Microsoft's WinForms ReportViewer (Microsoft.ReportViewer.WinForms), which no registry here
// serves: a local report as MiteNia.WPF.Gestion and MiteNia.WPF.Paie set it up. It holds the report
// definition (embedded resource or file path) and its data sources. It cannot lay out an RDLC report, so
// Render throws NotSupportedException rather than hand back bytes that are no document: the callers write
// those bytes to a .pdf file, zip them or mail them, and their catch blocks then report the failure
// instead of leaving an empty or false file behind.
using System;

namespace Microsoft.Reporting.WinForms
{
    public class LocalReport
    {
        private readonly ReportDataSourceCollection _dataSources = new ReportDataSourceCollection();

        /// <summary>Manifest name of the .rdlc embedded in the calling assembly.</summary>
        public string ReportEmbeddedResource { get; set; }

        /// <summary>Path of an .rdlc file.</summary>
        public string ReportPath { get; set; }

        public string DisplayName { get; set; }

        public bool EnableExternalImages { get; set; }

        public ReportDataSourceCollection DataSources
        {
            get { return _dataSources; }
        }

        public byte[] Render(string format)
        {
            throw new NotSupportedException(string.Format(
                "The ReportViewer stand-in cannot render report '{0}' as {1}: no RDLC renderer is available.",
                ReportEmbeddedResource ?? ReportPath, format));
        }
    }
}
