/*
 * Serializable refund of a loan, keyed by LoanId, with an optional BulletinId and an embedded
 * Loan.
 */
using System;
using System.Runtime.Serialization;

namespace MiteNia.Paie.Service.Data
{
    [DataContract]
    public class LoanRefund
    {
        [DataMember]
        public Guid Id { get; set; }
        [DataMember]
        public Guid LoanId { get; set; }
        [DataMember]
        public Guid? BulletinId { get; set; }
        [DataMember]
        public double Amount { get; set; }
        [DataMember]
        public DateTime Date { get; set; }

        [DataMember]
        public string Observation { get; set; }

        /// <summary>
        /// With Loan.LoanRefundList also set, this back-reference makes the object graph cyclic.
        /// </summary>
        [DataMember]
        public Loan Loan { get; set; }



    }
}
