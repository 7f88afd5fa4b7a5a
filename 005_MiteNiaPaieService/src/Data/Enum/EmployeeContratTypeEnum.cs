/*
 * Employee contract types published through the data contract, whose serializer writes each member
 * by its name, so renaming a member changes what clients receive. Numbers run in declaration order
 * from PERMANENT = 1 to ContratStageFin = 21, so inserting a member anywhere but the end shifts
 * every later stored number.
 */
using System.Runtime.Serialization;

namespace MiteNia.Paie.Service.Data.Enum
{
    [DataContract]
    public enum EmployeeContratTypeEnum
    {
        /// <summary>
        /// Starting at 1 leaves 0, the default of an unset field, without a named member.
        /// </summary>
        [EnumMember]
        PERMANENT = 1,

        [EnumMember]
        TRAINEE  ,

        [EnumMember]
        OCCASIONAL,

        [EnumMember]
        EXEMPT,

        [EnumMember]
        ANAPEC_I,

        [EnumMember]
        ANAPEC_II,

        [EnumMember]
        ANAPEC_III,

        [EnumMember]
        TAHFIZ,

        [EnumMember]
        IDMAJ,


        [EnumMember]
        IncomeTaxeExempt,

        [EnumMember]
        TemporaryTeacher,

        [EnumMember]
        PhdStudent,

        [EnumMember]
        Bénévole,

        [EnumMember]
        Interim,

        [EnumMember]
        Subcontractor,

        [EnumMember]
        Projapiter,

        [EnumMember]
        Ordre,

        [EnumMember]
        InternRemunerated,

        [EnumMember]
        SalarieOccasionnelApprentisOuvrierSimple,

        [EnumMember]
        SalarieOccasionnelTouristique,

        /// <summary>
        /// A new member needs its own EnumMember attribute, because the data contract serializer
        /// throws on enum values not marked that way.
        /// </summary>
        [EnumMember]
        ContratStageFin,
    }
}
