using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace MiteNia.Gestion.Service.Data
{
	/// <inheritdoc />
	/// <summary>
	/// Facture client
	/// </summary>
	[DataContract]
	public class CustomerInvoice : CustomerOrderBase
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
		/// Id commande
		/// </summary>
		[DataMember]
		public int? OrderId { get; set; }

		/// <summary>
		/// Id bon de livraison
		/// </summary>
		[DataMember]
		public int? DeliveryId { get; set; }

		/// <summary>
		/// Autres taxes
		/// </summary>
		[DataMember]
		public double OtherTaxes { get; set; }

		/// <summary>
		/// Autres dépenses
		/// </summary>
		[DataMember]
		public double OtherExpense { get; set; }

		/// <summary>
		/// TAV RAS Rate
		/// </summary>
		[DataMember]
		public double RetentionRate { get; set; }

		/// <summary>
		/// Liste des produits
		/// </summary>
		[DataMember]
		public List<CustomerInvoiceItem> Items { get; set; }

		/// <summary>
		/// Liste des autres taxes
		/// </summary>
		[DataMember]
		public List<CustomerInvoiceOtherTaxe> Taxes { get; set; }

		/// <summary>
		/// Depense suppementaires
		/// </summary>
		[DataMember]
		public List<CustomerInvoiceOtherExpense> Expenses { get; set; }
	}
}
