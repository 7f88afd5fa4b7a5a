/*
 * Serializable row pairing an invoice's number, date, without-tax amount and tav amount with the
 * third party's number and name, a payment date and a TavRasRate.
 */
namespace MiteNia.Gestion.Service.Data
{
	using System;
	using System.Runtime.Serialization;

	[DataContract]
	public class TavRasState
	{
		[DataMember]
		public string InvoiceNumber { get; set; }

		[DataMember]
		public DateTime InvoiceDate { get; set; }

		[DataMember]
		public double InvoiceWithoutTaxAmount { get; set; }

		[DataMember]
		public double InvoiceTavAmount { get; set; }

		[DataMember]
		public string ThirdNumber { get; set; }

		[DataMember]
		public string ThirdName { get; set; }

		[DataMember]
		public DateTime PaymentDate { get; set; }

		[DataMember]
		public double TavRasRate { get; set; }
	}
}
