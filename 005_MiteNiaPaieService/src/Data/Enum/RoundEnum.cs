using System.Runtime.Serialization;

namespace MiteNia.Paie.Service.Data.Enum
{
    /// <summary>
    /// Rounding choices for the data contract, each numbered with the digits in its name, e.g.
    /// Round050 = 50 and Round500 = 500; None is 0 and the default, and the gaps mean most integers
    /// cast to this type are unnamed.
    /// </summary>
    [DataContract]
    public enum RoundEnum
    {
        [EnumMember]
        None = 0,

        [EnumMember]
        Round005 = 5,

        [EnumMember]
        Round010 = 10,

        [EnumMember]
        Round020 = 20,

        [EnumMember]
        Round050 = 50,

        [EnumMember]
        Round100 = 100,

        [EnumMember]
        Round500 = 500
    }
}
