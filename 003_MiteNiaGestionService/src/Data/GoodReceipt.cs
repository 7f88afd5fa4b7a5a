using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace MiteNia.Gestion.Service.Data
{
	/// <inheritdoc />
	/// <summary>
	/// Réception de marchandise
	/// </summary>
	[DataContract]
	public class GoodReceipt : SupplierOrderBase
	{
		/// <summary>
		/// Date reception
		/// </summary>
		[DataMember]
		public DateTime? ReceiptDate { get; set; }

		/// <summary>
		/// Id commande
		/// </summary>
		[DataMember]
		public int? OrderId { get; set; }

		/// <summary>
		/// Produits
		/// </summary>
		[DataMember]
		public List<GoodReceiptItem> Items { get; set; }
	}
}
