using System;
using System.Runtime.Serialization;
using MiteNia.Gestion.Service.Data.Enum;

namespace MiteNia.Gestion.Service.Data
{
	/// <summary>
	/// Délai de paiement
	/// </summary>
	[DataContract]
	public class PaymentDeadline
	{
		/// <summary>
		/// Id délai de paiement
		/// </summary>
		[DataMember]
		public int Id { get; set; }

		/// <summary>
		/// Id facture
		/// </summary>
		[DataMember]
		public int InvoiceId { get; set; }

		/// <summary>
		/// Date constatation
		/// </summary>
		[DataMember]
		public DateTime? DateConstatation { get; set; }

		/// <summary>
		/// Date jugement definitif
		/// </summary>
		[DataMember]
		public DateTime? DateJugementDefinitif { get; set; }

		/// <summary>
		/// Date paiement hors délai
		/// </summary>
		[DataMember]
		public DateTime? DatePaiementHorsDelai { get; set; }

		/// <summary>
		/// Date recours judiciaire
		/// </summary>
		[DataMember]
		public DateTime? DateRecoursJudiciaire { get; set; }

		/// <summary>
		/// Montant après jugement
		/// </summary>
		[DataMember]
		public double? MontantApresJugement { get; set; }

		/// <summary>
		/// Montant objet du litige
		/// </summary>
		[DataMember]
		public double? MontantObjetDeLitige { get; set; }

		/// <summary>
		/// Nature marchandise
		/// </summary>
		[DataMember]
		public string NatureMarchandise { get; set; }

		/// <summary>
		/// Délai paiement secteur activité
		/// </summary>
		[DataMember]
		public int? DelaiPaiementSecteurActivite { get; set; }
	}
}
