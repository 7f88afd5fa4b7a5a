/*
 * Two values for the data contract, MALE as 1 and FEMALE as 2, leaving 0 unnamed.
 */
using System.Runtime.Serialization;

namespace MiteNia.Paie.Service.Data.Enum
{
    [DataContract]
    public enum EmployeeSexeEnum
    {
        [EnumMember]
        MALE = 1,

        [EnumMember]
        FEMALE
    }
}
