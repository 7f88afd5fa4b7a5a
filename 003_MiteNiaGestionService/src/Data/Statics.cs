/*
 * Serializable period summary for one Month label and From–To range, with sales and purchase
 * totals, each broken into without-tax, total, discount and tav amounts; it has the same members
 * as ProductStatics minus ProductId and Product.
 */
namespace MiteNia.Gestion.Service.Data
{
	using System;
	using System.Runtime.Serialization;

	[DataContract]
	public class Statics
	{
		[DataMember]
		public string Month { get; set; }

		[DataMember]
		public DateTime From { get; set; }

		[DataMember]
		public DateTime To { get; set; }

		[DataMember]
		public double Sales { get; set; }

		[DataMember]
		public double Purchases { get; set; }

		[DataMember]
		public double SalesWithoutTaxAmount { get; set; }

		[DataMember]
		public double SalesAmount { get; set; }

		[DataMember]
		public double SalesDiscountAmount { get; set; }

		[DataMember]
		public double SalesTavAmount { get; set; }

		[DataMember]
		public double PurchasesWithoutTaxAmount { get; set; }

		[DataMember]
		public double PurchasesAmount { get; set; }

		[DataMember]
		public double PurchasesDiscountAmount { get; set; }

		[DataMember]
		public double PurchasesTavAmount { get; set; }
	}
}
