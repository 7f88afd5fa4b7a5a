using System.Runtime.Serialization;

namespace MiteNia.Gestion.Service.Data
{
	/// <summary>
	/// Taxes supplémentaires dans les factures clients.
	/// </summary>
	[DataContract]
	public class CustomerInvoiceOtherTaxe
	{
		/// <summary>
		/// Id
		/// </summary>
		[DataMember]
		public int Id { get; set; }

		/// <summary>
		/// Id element
		/// </summary>
		[DataMember]
		public int? ItemId { get; set; }

		/// <summary>
		/// Id de la facture
		/// </summary>
		[DataMember]
		public int InvoiceId { get; set; }

		/// <summary>
		/// Id Taxe
		/// </summary>
		[DataMember]
		public int TaxeId { get; set; }

		/// <summary>
		/// Valeur
		/// </summary>
		[DataMember]
		public double Value { get; set; }

		/// <summary>
		/// Taxes supplémentaires
		/// </summary>
		[DataMember]
		public OtherTaxe Taxe { get; set; }

		/// <summary>
		/// Element de facture
		/// </summary>
		[DataMember]
		public CustomerInvoiceItem Item { get; set; }

		/// <summary>
		/// Id utilisateur
		/// </summary>
		[DataMember]
		public int? UserId { get; set; }
	}
}
