/*
 * Result codes for a license check, with None as the first value.
 */
namespace MiteNia.Common.Util
{
    public enum  LicenseError
    {
        None,
        Disabled,
        UnValid,
        Connection,
        Expired,
        UUID,
        FromTime
    }
}
