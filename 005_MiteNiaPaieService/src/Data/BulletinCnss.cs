/*
 * Data contract of per-bulletin contribution figures, linked to a bulletin by BulletinId and
 * carrying the Employee object and a validation flag.
 */
namespace MiteNia.Paie.Service.Data
{
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    public class BulletinCnss
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public Guid BulletinId { get; set; }

        [DataMember]
        public double ShortTermSalaryBenefit { get; set; }

        [DataMember]
        public double LongTermSalaryBenefit { get; set; }

        [DataMember]
        public double ShortTermEmployeeBenefit { get; set; }

        [DataMember]
        public double LongTermEmployeeBenefit { get; set; }

        [DataMember]
        public double FamilyAllowances { get; set; }

        [DataMember]
        public double ProfessionalTraining { get; set; }

        /// <summary>
        /// SalaryWithOutCeiling and Ceiling are stored side by side; this class never computes one
        /// from the other or caps any amount.
        /// </summary>
        [DataMember]
        public double SalaryWithOutCeiling { get; set; }

        [DataMember]
        public double Ceiling { get; set; }

        [DataMember]
        public double JobLostSalaryTax { get; set; }

        [DataMember]
        public double JobLostEmployerTax { get; set; }

        [DataMember]
        public double AmoSolidarity { get; set; }

        [DataMember]
        public double AmoWage { get; set; }

        [DataMember]
        public double AmoEmployer { get; set; }

        [DataMember]
        public double NumberOfDays { get; set; }
        
        /// <summary>
        /// Employee is serialized inline with the bulletin figures, so that type must also be
        /// serializable by the data contract serializer.
        /// </summary>
        [DataMember]
        public Employee Employee { get; set; }

        /// <summary>
        /// IsValidated is a plain settable flag; nothing here blocks edits to a validated bulletin.
        /// </summary>
        [DataMember]
        public bool IsValidated { get; set; }
    }
}
