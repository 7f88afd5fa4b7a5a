/*
 * Version comparison result whose values 1, 0 and -1 follow the sign convention of CompareTo.
 */
namespace MiteNia.Common.Util
{
    public enum VersionEnum
    {
        Later = 1,
        Same = 0,
        Earlier = -1
    }
}
