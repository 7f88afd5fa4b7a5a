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

		/// <summary>
		/// Position of the line in its invoice (1 for the first line).
		/// </summary>
		[DataMember]
		public int Rank { get; set; }

		/// <summary>
		/// Serial numbers of the products sold on this line, separated by ';'.
		/// </summary>
		[DataMember]
		public string SerialNumber { get; set; }
	}
}
