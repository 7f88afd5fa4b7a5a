using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace MiteNia.Gestion.Service.Data
{
	/// <inheritdoc />
	/// <summary>
	/// Commande client
	/// </summary>
	[DataContract]
	public class CustomerOrder : CustomerOrderBase
	{
		/// <summary>
		/// Date de livraison
		/// </summary>
		[DataMember] public DateTime? DeliveryDate { get; set; }

		/// <summary>
		/// Id devis
		/// </summary>
		[DataMember]
		public int? QuotationId { get; set; }

		/// <summary>
		/// Element de commande
		/// </summary>
		[DataMember]
		public List<CustomerOrderItem> Items { get; set; }
	}
}
