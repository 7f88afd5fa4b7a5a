using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace MiteNia.Gestion.Service.Data
{
	/// <inheritdoc />
	/// <summary>
	/// Bon de livraison client
	/// </summary>
	[DataContract]
	public class GoodDelivery : CustomerOrderBase
	{
		/// <summary>
		/// Date de livraison
		/// </summary>
		[DataMember]
		public DateTime? DeliveryDate { get; set; }

		/// <summary>
		/// Id commande
		/// </summary>
		[DataMember]
		public int? OrderId { get; set; }

		/// <summary>
		/// Id devis
		/// </summary>
		[DataMember]
		public int? QuotationId { get; set; }

		/// <summary>
		/// Liste des produits
		/// </summary>
		[DataMember]
		public List<GoodDeliveryItem> Items { get; set; }
	}
}
