/*
 * Holds per-period figures for one product over a Month label and a From–To range. They are split
 * into sales and purchase totals, and each of these is broken down into without-tax, total,
 * discount and tav amounts.
 */
namespace MiteNia.Gestion.Service.Data
{
	using System;
	using System.Runtime.Serialization;

	[DataContract]
	public class ProductStatics
	{
		[DataMember]
		public int ProductId { get; set; }

		/// <summary>
		/// Product has no DataMember attribute, so DataContractSerializer leaves it out and only
		/// ProductId reaches the other side.
		/// </summary>
		public Product Product { get; set; }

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
