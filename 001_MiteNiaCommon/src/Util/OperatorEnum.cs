/*
 * Comparison kinds: equal, greater than, less than, or between two bounds.
 */
namespace MiteNia.Common.Util
{
    public enum OperatorEnum
    {
        Equal,
        GreaterThan,
        LessThan,
        Between
    }
}
