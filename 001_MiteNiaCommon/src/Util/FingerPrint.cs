using MiteNia.Common.Cryptography;

namespace MiteNia.Common.Util
{
    /// <summary>
    /// Identifier of this machine for the licence: a hash of the baseboard serial. Throws where the
    /// hardware cannot be read; Utility.GetUUIDV2 turns that into an empty identifier.
    /// </summary>
    public static class FingerPrint
    {
        public static string GetIdentifier()
        {
            return Hash.GenerateSHA256String(Utility.GetUUID());
        }
    }
}
