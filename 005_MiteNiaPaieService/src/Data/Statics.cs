/*
 * One row of month-keyed figures: a Month string with gross salary, social charges, number of days
 * and income tax as doubles. It carries no Id and no link to a company or employee.
 */
using System.Runtime.Serialization;
using MiteNia.Paie.Dal.Dao;
using MiteNia.Paie.Dal;

namespace MiteNia.Paie.Service.Data
{
    [DataContract]
    public class Statics
    {
        [DataMember]
        public string Month { get; set; }
        [DataMember]
        public double GrossSalary { get; set; }
        [DataMember]
        public double SocialCharges { get; set; }
        [DataMember]
        public double NumberOfDays { get; set; }
        [DataMember]
        public double IncomeTax { get; set; }
    }
}
