/*
 * Serializable charge of one extra tax on a supplier invoice, holding its Value and the nested
 * OtherTaxe; ItemId is nullable, so a charge may name one invoice line or none.
 */
namespace MiteNia.Gestion.Service.Data
{
	using System;
	using System.Runtime.Serialization;

	[DataContract]
	public class SupplierInvoiceOtherTaxe
	{
		[DataMember]
		public int Id { get; set; }
		
		[DataMember]
		public int InvoiceId { get; set; }
		
		[DataMember]
		public int TaxeId { get; set; }
		
		[DataMember]
		public Nullable<int> ItemId { get; set; }
		
		[DataMember]
		public double Value { get; set; }
		
		[DataMember]
		public OtherTaxe Taxe { get; set; }
		
		[DataMember]
		public SupplierInvoiceItem Item { get; set; }
		
		[DataMember]
		public Nullable<int> UserId { get; set; }
	}
}
