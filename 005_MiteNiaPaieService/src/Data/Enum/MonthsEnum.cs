/*
 * Calendar months numbered January = 1 to December = 12, matching DateTime.Month, plus All,
 * exposed through the data contract.
 */
using System.Runtime.Serialization;

namespace MiteNia.Paie.Service.Data.Enum
{
    [DataContract]
    public enum MonthsEnum
    {
        [EnumMember]
        January = 1,

        [EnumMember]
        February,

        [EnumMember]
        March,

        [EnumMember]
        April,

        [EnumMember]
        May,

        [EnumMember]
        June,

        [EnumMember]
        July,

        [EnumMember]
        August,

        [EnumMember]
        September,

        [EnumMember]
        October,

        [EnumMember]
        November,

        [EnumMember]
        December,

        /// <summary>
        /// All takes 13, outside the 1 to 12 month range, so a DateTime built with it as the month
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        [EnumMember]
        All
    }
}
