using System;
using System.Runtime.Serialization;

namespace MiteNia.Gestion.Service.Data
{
	/// <summary>
	/// Entetes des documents
	/// </summary>
	[DataContract]
	public abstract class OrderBase
	{
		/// <summary>
		/// Id
		/// </summary>
		[DataMember]
		public int Id { get; set; }

		/// <summary>
		/// Numero du document
		/// </summary>
		[DataMember]
		public string Number { get; set; }

		/// <summary>
		/// Reference du document
		/// </summary>
		[DataMember]
		public string Reference { get; set; }

		/// <summary>
		/// Date
		/// </summary>
		[DataMember]
		public DateTime Date { get; set; }

		/// <summary>
		/// Validé
		/// </summary>
		[DataMember]
		public bool IsValidated { get; set; }

		/// <summary>
		/// Status
		/// </summary>
		[DataMember]
		public bool Status { get; set; }

		/// <summary>
		/// Avance sur commandes
		/// </summary>
		[DataMember]
		public double AdvancePayment { get; set; }

		/// <summary>
		/// Conditions de règlement
		/// </summary>
		[DataMember]
		public int? ConditionId { get; set; }

		/// <summary>
		/// Taux de reduction
		/// </summary>
		[DataMember]
		public double Discount { get; set; }

		/// <summary>
		/// Sous total
		/// </summary>
		[DataMember]
		public double WithoutTaxAmount { get; set; }

		/// <summary>
		/// Total Taxes
		/// </summary>
		[DataMember]
		public double TavAmount { get; set; }

		/// <summary>
		/// Total
		/// </summary>
		[DataMember]
		public double TTC { get; set; }

		/// <summary>
		/// Observation
		/// </summary>
		[DataMember]
		public string Observation { get; set; }

		/// <summary>
		/// Exercice
		/// </summary>
		[DataMember]
		public int ExerciceId { get; set; }

		/// <summary>
		/// Id commercial
		/// </summary>
		[DataMember]
		public int? CommercialId { get; set; }

		/// <summary>
		/// Mode expéditions
		/// </summary>
		[DataMember]
		public int? ShippingModeId { get; set; }

		/// <summary>
		/// Transféré comptablement
		/// </summary>
		[DataMember]
		public bool IsTransferred { get; set; }

		/// <summary>
		/// Utilisateur
		/// </summary>
		[DataMember]
		public int? UserId { get; set; }

		/// <summary>
		/// ETAG
		/// </summary>
		[DataMember]
		public Guid? Etag { get; set; }
		/// <summary>
		/// ID Project
		/// </summary>
		[DataMember]
		public int? ProjectId { get; set; }
	}

	/// <summary>
	/// Entetes des documents client
	/// </summary>
	[DataContract]
	public abstract class CustomerOrderBase : OrderBase
	{
		/// <summary>
		/// Id client
		/// </summary>
		[DataMember]
		public int CustomerId { get; set; }

		/// <summary>
		/// Client
		/// </summary>
		[DataMember]
		public Customer Customer { get; set; }
	}

	/// <summary>
	/// Entetes des documents fournisseur
	/// </summary>
	[DataContract]
	public abstract class SupplierOrderBase : OrderBase
	{
		/// <summary>
		/// Id fournissseur
		/// </summary>
		[DataMember]
		public int SupplierId { get; set; }

		/// <summary>
		/// Fournisseur
		/// </summary>
		[DataMember]
		public Supplier Supplier { get; set; }
	}
}
