/*
 * Two legal forms for the data contract, COMPANY as 1 and ADMINISTRATION as 2.
 */
using System.Runtime.Serialization;

namespace MiteNia.Paie.Service.Data.Enum
{
    [DataContract]
    public enum LegalFormEnum
    {
        [EnumMember]
        COMPANY = 1,
        [EnumMember]
        ADMINISTRATION
    }
}
