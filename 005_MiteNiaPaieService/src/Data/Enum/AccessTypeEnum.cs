/*
 * Three access levels, serialized by member name through the data contract; None is 0 and so the
 * default.
 */
using System.Runtime.Serialization;

namespace MiteNia.Paie.Service.Data.Enum
{
    [DataContract]
    public enum AccessTypeEnum
    {
        [EnumMember]
        None,

        [EnumMember]
        Read,

        [EnumMember]
        Full
    }
}
