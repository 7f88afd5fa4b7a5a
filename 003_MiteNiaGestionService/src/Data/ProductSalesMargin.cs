/*
 * Serializable row with a product's Id, number, designation, quantity, without-tax amount and
 * Cmup; it stores only these figures and computes no margin itself.
 */
namespace MiteNia.Gestion.Service.Data
{
using System.Runtime.Serialization;
using global::MiteNia.Gestion.Service.Data;

	[DataContract]
	public class ProductSalesMargin
	{
		[DataMember]
		public int ProductId { get; set; }
		
		[DataMember]
		public string Number { get; set; }
		
		[DataMember]
		public string Designation { get; set; }
		
		[DataMember]
		public double Quantity { get; set; }
		
		[DataMember]
		public double WithoutTaxAmount { get; set; }
		
		[DataMember]
		public double Cmup { get; set; }
	}
}
