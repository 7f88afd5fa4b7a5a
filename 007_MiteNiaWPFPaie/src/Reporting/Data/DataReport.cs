/*
 * Declares an internal class whose only member is an empty constructor.
 */
namespace MiteNia.WPF.Paie.Reporting.Data
{
    using Microsoft.Reporting.WinForms;

    internal class DataReport
    {
        public DataReport()
        {
        }
    }
}
