/*
 * Two bulletin creation modes for the data contract; Manual is 0 and so the default value.
 */
using System.Runtime.Serialization;

namespace MiteNia.Paie.Service.Data.Enum
{
    [DataContract]
    public enum BulletinModeCreationEnum
    {
        [EnumMember]
        Manual,

        [EnumMember]
        Excel
    }
}
