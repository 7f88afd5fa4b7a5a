using System.Runtime.Serialization;

namespace MiteNia.Gestion.Service.Data
{
	/// <inheritdoc />
	/// <summary>
	/// La ligne facture Client 
	/// </summary>
	[DataContract]
	public class CustomerInvoiceItem : OrderItemBase
	{
		/// <summary>
		/// Id Facture
		/// </summary>
		[DataMember]
		public int InvoiceId { get; set; }
	}
}
