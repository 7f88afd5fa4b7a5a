/*
 * Result contracts for a commission calculation: totals in CalculatedCommercialCommission and one
 * CalculatedDetails row per document in Details, each row repeating the same four amount fields.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace MiteNia.Gestion.Service.Data
{
    [DataContract]
    public class CalculatedCommercialCommission
    {
        [DataMember]
        public double AdvancePayment { get; set; }

        [DataMember]
        public double WithoutTaxAmount { get; set; }

        [DataMember]
        public double TTC { get; set; }

        [DataMember]
        public double HaveWithoutTaxAmount { get; set; }

        [DataMember]
        public List<CalculatedDetails> Details { get; set; }
    }

    /// <summary>
    /// Per-document row, identified by number, date and customer name, with amounts named like the
    /// totals' fields.
    /// </summary>
    public class CalculatedDetails
    {
        [DataMember]
        public string Number { get; set; }

        [DataMember]
        public System.DateTime Date { get; set; }

        [DataMember]
        public string Customer { get; set; }

        [DataMember]
        public double AdvancePayment { get; set; }

        [DataMember]
        public double WithoutTaxAmount { get; set; }

        [DataMember]
        public double TTC { get; set; }

        [DataMember]
        public double HaveWithoutTaxAmount { get; set; }

        /// <summary>
        /// A per-row boolean; nothing in this type derives it from the amounts.
        /// </summary>
        [DataMember]
        public bool Status { get; set; }
    }
}
