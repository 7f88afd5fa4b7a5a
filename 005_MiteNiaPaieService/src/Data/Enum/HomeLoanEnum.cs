/*
 * Two home loan kinds for the data contract: Main as 1 and Economic as 2.
 */
using System.Runtime.Serialization;

namespace MiteNia.Paie.Service.Data.Enum
{
    [DataContract]
    public enum HomeLoanEnum
    {
        [EnumMember]
        Main = 1,

        [EnumMember]
        Economic
    }
}
