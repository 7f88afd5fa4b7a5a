/*
 * Holds a constant name string and a mutable nullable default id that starts null.
 */
namespace MiteNia.Gestion.Dal
{
    internal static class Constant
    {
        public const string DorriVia_Gestion_CNX_String = "MITENIA_GESTION";
        internal static int? Default_Id = null;

    }
}
