using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using MiteNia.Gestion.Service.Data.Enum;

namespace MiteNia.Gestion.Service.Data
{
	/// <summary>
	/// les règlements
	/// </summary>
	[DataContract]
	public abstract class PaymentBase
	{
		/// <summary>
		/// Id règlement
		/// </summary>
		[DataMember]
		public int Id { get; set; }

		/// <summary>
		/// Type montant
		/// </summary>
		[DataMember]
		public PaymentAmountTypeEnum AmountType { get; set; }

		/// <summary>
		/// NUMERO de réglement
		/// </summary>
		[DataMember]
		public string Number { get; set; }

		/// <summary>
		/// Date règlement
		/// </summary>
		[DataMember]
		public DateTime Date { get; set; }

		/// <summary>
		/// Date échéance
		/// </summary>
		[DataMember]
		public DateTime? DeadLineDate { get; set; }

		/// <summary>
		/// Mode paiement
		/// </summary>
		[DataMember]
		public int PaymentModeId { get; set; }

		/// <summary>
		/// Facture
		/// </summary>
		[DataMember]
		public int? InvoiceId { get; set; }

		/// <summary>
		/// Avoir
		/// </summary>
		[DataMember]
        public int? HaveId { get; set; }

		/// <summary>
		/// Réference règlement
		/// </summary>
		[DataMember]
		public string Reference { get; set; }

		/// <summary>
		/// Montant en monnaie saisie
		/// </summary>
		[DataMember]
		public double Amount { get; set; }

		/// <summary>
		/// Montant HT en monnaie saisie
		/// </summary>
		[DataMember]
		public double WithoutTaxAmount { get; set; }

		/// <summary>
		/// Mode de paiement
		/// </summary>
		[DataMember]
		public PaymentMode PaymentMode { get; set; }

		/// <summary>
		/// Exercice
		/// </summary>
		[DataMember]
		public int? ExerciceId { get; set; }

		/// <summary>
		/// Impayé
		/// </summary>
		[DataMember]
		public bool Unpaid { get; set; }

		/// <summary>
		/// Liste des elements de paiement
		/// </summary>
		[DataMember]
		public List<PaymentItem> Items { get; set; }

		/// <summary>
		/// RAS Tav
		/// </summary>
		[DataMember]
		public bool ApplyTavRas { get; set; }

		/// <summary>
		/// Taux RAS sur TAV
		/// </summary>
		[DataMember]
		public double TavRasRate { get; set; }
	}
}
