/*
 * Declares an empty internal helper class with only a parameterless constructor.
 */
namespace MiteNia.WPF.Paie.Helper
{
    internal class PayRollJournalExportHelper
    {
        public PayRollJournalExportHelper()
        {
        }
    }
}
