/*
 * Legal statuses for the data contract, numbered in declaration order from PERSONNEPHYSIQUE = 1 to
 * AUTRE = 8, each serialized by its name.
 */
using System.Runtime.Serialization;

namespace MiteNia.Paie.Service.Data.Enum
{
    [DataContract]
    public enum LegalStatusEnum
    {
        [EnumMember]
        PERSONNEPHYSIQUE = 1,

        [EnumMember]
        SARLAAU,

        [EnumMember]
        SARL,

        [EnumMember]
        GIE,

        [EnumMember]
        SNC,

        [EnumMember]
        SAS,

        [EnumMember]
        SA,

        [EnumMember]
        AUTRE
    }
}
