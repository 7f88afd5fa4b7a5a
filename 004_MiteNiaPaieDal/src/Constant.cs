/*
 * Shared data-layer values: a mutable static nullable id that starts null, and two string
 * constants.
 */
namespace MiteNia.Paie.Dal
{
    public static class Constant
    {
        public static int? DefaultId;
        public const string MiteNia_Paie_CNX_String = "MITENIA_PAIE";
        internal const string RegistrySubKeyPath = "Software\\MiteNia\\G-Suite";
    }
}
