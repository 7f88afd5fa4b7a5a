/*
 * Data contract holding dates, flags and amounts that are tied to one bulletin through BulletinId;
 * it has no logic of its own.
 */
namespace MiteNia.Paie.Service.Data
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// The data contract serializer writes only members marked DataMember, so a new property needs
    /// that attribute to be sent.
    /// </summary>
    [DataContract]
    public class AccountBalance
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public Guid BulletinId { get; set; }

        [DataMember]
        public DateTime EndDate { get; set; }

        [DataMember]
        public bool IsFired { get; set; }

        [DataMember]
        public bool IsHard { get; set; }

        [DataMember]
        public bool IsAmicably { get; set; }

        /// <summary>
        /// NoticeMounths and NoticeDays are separate doubles, so either can hold fractions; nothing
        /// here derives NoticeAmount from them.
        /// </summary>
        [DataMember]
        public double NoticeMounths { get; set; }

        [DataMember]
        public double NoticeDays { get; set; }

        [DataMember]
        public double IndemnityAmount { get; set; }

        [DataMember]
        public double DamageAmount { get; set; }

        [DataMember]
        public double HolidaysAmount { get; set; }

        [DataMember]
        public double NoticeAmount { get; set; }
        
        [DataMember]
        public double Salary { get; set; }
    }
}
