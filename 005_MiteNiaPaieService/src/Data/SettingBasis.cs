/*
 * Data-contract form of a profile's working-time basis: hours per day, days per week and month,
 * hours for each weekday, monthly holiday accrual and an increase switch. ProfileId ties it to a
 * SettingProfile.
 */
using System;
using System.Runtime.Serialization;
using MiteNia.Paie.Dal.Dao;
using MiteNia.Paie.Dal;

namespace MiteNia.Paie.Service.Data
{
    [DataContract]
    public class SettingBasis
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public Guid ProfileId { get; set; }

        [DataMember]
        public double HoursPerDay { get; set; }

        [DataMember]
        public double DaysPerWeek { get; set; }

        [DataMember]
        public double DaysPerMonths { get; set; }
        [DataMember]
        public double MondayHours { get; set; }
        [DataMember]
        public double TuesdayHours { get; set; }
        [DataMember]
        public double WednesdayHours { get; set; }
        [DataMember]
        public double ThursdayHours { get; set; }
        [DataMember]
        public double FridayHours { get; set; }
        [DataMember]
        public double SaturdayHours { get; set; }
        [DataMember]
        public double NumberOfHolidayPeerMounths { get; set; }
        [DataMember]
        public bool IcreaseActivated { get; set; }
        /// <summary>
        /// This field is an int, unlike the six other weekday fields, so it holds only whole hours.
        /// Monday to Saturday accept values such as 7.5.
        /// </summary>
        [DataMember]
        public int SundayHours { get; set; }
        
    }
}
