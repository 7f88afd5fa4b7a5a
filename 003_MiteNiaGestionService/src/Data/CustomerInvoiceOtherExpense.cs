using System.Runtime.Serialization;

namespace MiteNia.Gestion.Service.Data
{
	/// <summary>
	/// Dépenses supplémentaires dans les factures clients.
	/// </summary>
	[DataContract]
	public class CustomerInvoiceOtherExpense
	{
		/// <summary>
		/// Id
		/// </summary>
		[DataMember]
		public int Id { get; set; }

		/// <summary>
		/// Id de la facture
		/// </summary>
		[DataMember]
		public int InvoiceId { get; set; }

		/// <summary>
		/// Dépense
		/// </summary>
		[DataMember]
		public int OtherId { get; set; }

		/// <summary>
		/// Dépense supplémentaire
		/// </summary>
		[DataMember]
		public OtherExpense Other { get; set; }

		/// <summary>
		/// Valeur
		/// </summary>
		[DataMember]
		public double Value { get; set; }

		/// <summary>
		/// Montant
		/// </summary>
		[DataMember]
		public double Amount { get; set; }

		/// <summary>
		/// Montant HT
		/// </summary>
		[DataMember]
		public double WithoutTaxAmount { get; set; }

		/// <summary>
		/// Montant TVA
		/// </summary>
		[DataMember]
		public double TvaAmount { get; set; }

		/// <summary>
		/// Id utilisateur
		/// </summary>
		[DataMember]
		public int? UserId { get; set; }
	}
}
