/*
 * Serializable without-tax totals, one each for quotations, orders, deliveries, receipts, invoices
 * and haves; the first is spelt QutationWithoutTaxAmount, and that spelling is its serialized
 * name.
 */
namespace MiteNia.Gestion.Service.Data
{
	using System.Runtime.Serialization;

	[DataContract]
	public class StaticsResume
	{
		[DataMember]
		public double QutationWithoutTaxAmount { get; set; }

		[DataMember]
		public double OrderWithoutTaxAmount { get; set; }

		[DataMember]
		public double DeliveryWithoutTaxAmount { get; set; }

		[DataMember]
		public double ReceiptWithoutTaxAmount { get; set; }

		[DataMember]
		public double InvoiceWithoutTaxAmount { get; set; }

		[DataMember]
		public double HaveWithoutTaxAmount { get; set; }
	}
}
