/*
 * Purchases tab members, which TabItemConverter turns into values from ORDER 0 to REGULATIONS 5.
 */
namespace MiteNia.WPF.Gestion.ViewModel.Enum
{
    public enum PurchasesTabEnum
    {
        ORDER,
        GOOD_RECEIPT,
        INVOICE,
        HAVE,
        DEPOSITES,
        REGULATIONS
    }
}
