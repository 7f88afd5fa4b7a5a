/*
 * Annual is 0 and the default here, not None, which is 2; no data contract attributes.
 */
namespace MiteNia.Paie.Service.Data.Enum
{
    public enum RegularizationTypeEnum
    {
        Annual,

        Monthly,

        None
    }
}
