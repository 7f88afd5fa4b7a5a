using System.Collections.Generic;
using System.Runtime.Serialization;

namespace MiteNia.Gestion.Service.Data
{
	/// <inheritdoc />
	/// <summary>
	/// Avoir client
	/// </summary>
	[DataContract]
	public class CustomerHave : CustomerOrderBase
	{
		/// <summary>
		/// Id facture
		/// </summary>
		[DataMember]
		public int? InvoiceId { get; set; }

		/// <summary>
		/// Facture 
		/// </summary>
		[DataMember]
		public CustomerInvoice Invoice { get; set; }

		/// <summary>
		/// Elements
		/// </summary>
		[DataMember]
		public List<CustomerHaveItem> Items { get; set; }
	}
}
