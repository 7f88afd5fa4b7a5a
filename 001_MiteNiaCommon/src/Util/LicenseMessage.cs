/*
 * Carries two settable strings, PUKey and License, as a pair.
 */
namespace MiteNia.Common.Util
{
    public class LicenseMessage
    {
        public string PUKey { get; set; }

        public string License { get; set; }
    }
}
