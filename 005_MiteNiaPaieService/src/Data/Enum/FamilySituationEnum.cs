/*
 * Family situations for the data contract, numbered from SINGLE = 1 through WIDOWER = 4, so 0 has
 * no named member.
 */
using System.Runtime.Serialization;

namespace MiteNia.Paie.Service.Data.Enum
{
    [DataContract]
    public enum FamilySituationEnum
    {
        [EnumMember]
        SINGLE = 1,

        [EnumMember]
        MARRIED,

        [EnumMember]
        DIVORCED,

        [EnumMember]
        WIDOWER
    }
}
