/*
 * Holiday reasons for the data contract with no explicit numbers, so Leave is 0 and the default
 * and Maternity is 9; the serializer writes each member by name, so renaming one changes the
 * serialized value.
 */
using System.Runtime.Serialization;

namespace MiteNia.Paie.Service.Data.Enum
{
    [DataContract]
    public enum HolidayRaisonEnum
    {
        [EnumMember]
        Leave,

        [EnumMember]
        UnLeave,

        [EnumMember]
        UnpaidLeave,

        [EnumMember]
        AbsenceAllowed,

        [EnumMember]
        Exceptional,

        [EnumMember]
        Malady,

        [EnumMember]
        Other,

        [EnumMember]
        Mariage,

        [EnumMember]
        Birth,

        [EnumMember]
        Maternity
    }
}
