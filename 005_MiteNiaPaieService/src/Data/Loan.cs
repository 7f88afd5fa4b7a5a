/*
 * Serializable loan record for one employee, with its amount, remaining balance, type and optional
 * instalment settings, plus the refunds made against it. Rest and IsRefunded are stored, not
 * derived from LoanRefundList, so they change only when code assigns them.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using MiteNia.Paie.Service.Data.Enum;

namespace MiteNia.Paie.Service.Data
{
    [DataContract]
    public class Loan
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public Guid EmployeeId { get; set; }

        [DataMember]
        public DateTime Date { get; set; }

        [DataMember]
        public double Amount { get; set; }

        [DataMember]
        public double Rest { get; set; }

        [DataMember]
        public bool IsRefunded { get; set; }

        [DataMember]
        public LoanEnum TypeId { get; set; }

        /// <summary>
        /// Nombre des mois si type = ECHELONNE
        /// </summary>
        [DataMember]
        public int? NumberOfMonths { get; set; }

        /// <summary>
        /// Retenue mensuel si type = ECHELONNE
        /// </summary>
        [DataMember]
        public double? Monthly { get; set; }

        /// <summary>
        /// Date de début de remboursement
        /// </summary>
        [DataMember]
        public DateTime? StartDate { get; set; }

        [DataMember]
        public bool IsAutomatic { get; set; }

        [DataMember]
        public bool ExcludeThisMonths { get; set; }

        /// <summary>
        /// Each LoanRefund carries its own LoanId and Loan; the list is null until assigned.
        /// </summary>
        [DataMember]
        public List<LoanRefund> LoanRefundList { get; set; }
    }
}
