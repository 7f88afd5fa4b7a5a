/*
 * Employee situations for the data contract, with explicit numbers 1 to 9 on the first nine
 * members.
 */
using System.Runtime.Serialization;

namespace MiteNia.Paie.Service.Data.Enum
{
    [DataContract]
    public enum EmployeeSituationEnum
    {
        [EnumMember]
        INCOMING = 1,
        [EnumMember]
        OUTGOING = 2,
        [EnumMember]
        DECEASED = 3,
        [EnumMember]
        MATERNITY = 4,
        [EnumMember]
        DISEASE = 5,
        [EnumMember]
        WORK_ACCIDENT = 6,
        [EnumMember]
        OCCUPATIONAL_DISEASE = 7,
        [EnumMember]
        OTHER = 8,
        [EnumMember]
        WORKING = 9,

        /// <summary>
        /// Members from here on take implicit numbers after WORKING = 9: MaintainedWithoutPay is
        /// 10, RetourSuspendu 11 and HS 12, so adding a member before them renumbers them.
        /// </summary>
        [EnumMember]
        MaintainedWithoutPay,

        [EnumMember]
        RetourSuspendu,

        [EnumMember]
        HS
    }
}
