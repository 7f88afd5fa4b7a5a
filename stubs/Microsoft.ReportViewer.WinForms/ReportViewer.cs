// Stand-in for Microsoft's WinForms ReportViewer (Microsoft.ReportViewer.WinForms), which no registry here
// serves: the viewer control that the report views host in a WindowsFormsHost. A plain WinForms control
// holding its LocalReport; nothing is drawn.
using System.Windows.Forms;

namespace Microsoft.Reporting.WinForms
{
    public class ReportViewer : Control
    {
        private readonly LocalReport _localReport = new LocalReport();

        public LocalReport LocalReport
        {
            get { return _localReport; }
        }

        /// <summary>Would lay out and show the report; the stand-in draws nothing.</summary>
        public void RefreshReport()
        {
        }
    }
}
