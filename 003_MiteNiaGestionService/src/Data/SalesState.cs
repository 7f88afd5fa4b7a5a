/*
 * Serializable per-customer sales statement carrying the customer's tax identifiers and several
 * amount pairs. Each pair gives a without-tax figure and a total, for current sales, older sales,
 * haves, older haves and advances.
 */
namespace MiteNia.Gestion.Service.Data
{
using System.Runtime.Serialization;

    [DataContract]
    public class SalesState
    {
        [DataMember]
        public int CustomerId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string TaxIdentifier { get; set; }

        [DataMember]
        public string ICE { get; set; }

        /// <summary>
        /// Spelt WithoutaxAmount, without the second t; a DataMember's serialized name defaults to
        /// the property name, so renaming it changes the contract.
        /// </summary>
        [DataMember]
        public double WithoutaxAmount { get; set; }

        [DataMember]
        public double Amount { get; set; }

        [DataMember]
        public double OldWithoutaxAmount { get; set; }

        [DataMember]
        public double OldAmount { get; set; }

        [DataMember]
        public double HaveWithoutaxAmount { get; set; }

        [DataMember]
        public double HaveAmount { get; set; }

		[DataMember]
		public double OldHaveWithoutaxAmount { get; set; }

		[DataMember]
		public double OldHaveAmount { get; set; }

		[DataMember]
		public double AdvanceWithoutaxAmount { get; set; }

		[DataMember]
		public double AdvanceAmount { get; set; }
	}
}
