/*
 * Sales tab members, which TabItemConverter turns into values from QUOTATION 0 to REGULATIONS 6.
 */
namespace MiteNia.WPF.Gestion.ViewModel.Enum
{
    internal enum SalesTabEnum
    {
        QUOTATION,
        ORDER,
        GOOD_DELIVERY,
        INVOICE,
        HAVE,
        DEPOSITES,
        REGULATIONS
    }
}
