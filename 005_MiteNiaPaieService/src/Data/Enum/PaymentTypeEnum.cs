/*
 * Payment periods with explicit numbers 0 to 3 for the data contract, so DAILY is the default of
 * an unset value.
 */
using System.Runtime.Serialization;

namespace MiteNia.Paie.Service.Data.Enum
{
    [DataContract]
    public enum PaymentTypeEnum
    {
        [EnumMember]
        DAILY = 0,

        [EnumMember]
        WEEK = 1,

        [EnumMember]
        FORTNIGHT = 2,

        [EnumMember]
        MONTHLY = 3
    }
}
