/*
 * Distinguishes INDEMNITY (1) from BONUS (2) for the data contract; 0 has no named member.
 */
using System.Runtime.Serialization;

namespace MiteNia.Paie.Service.Data.Enum
{
    [DataContract]
    public enum IndemnityBonusTypeEnum
    {
        [EnumMember]
        INDEMNITY = 1,

        [EnumMember]
        BONUS
    }
}
