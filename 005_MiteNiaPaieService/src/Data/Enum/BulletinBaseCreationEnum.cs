/*
 * Three bulletin creation bases, Void, Last and Profile, numbered 0 to 2 and exposed through the
 * data contract.
 */
using System.Runtime.Serialization;

namespace MiteNia.Paie.Service.Data.Enum
{
    [DataContract]
    public enum BulletinBaseCreationEnum
    {
        [EnumMember]
        Void,

        [EnumMember]
        Last,

        [EnumMember]
        Profile
    }
}
