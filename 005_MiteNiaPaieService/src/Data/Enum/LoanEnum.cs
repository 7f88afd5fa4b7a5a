/*
 * Two kinds for the data contract, Loan as 1 and Advance as 2.
 */
using System;
using System.Runtime.Serialization;

namespace MiteNia.Paie.Service.Data.Enum
{
    [DataContract]
    public enum LoanEnum
    {
        [EnumMember]
        Loan = 1,

        [EnumMember]
        Advance
    }
}
