using System;
using System.Runtime.Serialization;

namespace MiteNia.Gestion.Service.Data
{
	/// <summary>
	/// Les lignes de commande 
	/// </summary>
	[DataContract]
	public abstract class OrderItemBase
	{
		/// <summary>
		/// Id 
		/// </summary>
		[DataMember]
		public int Id { get; set; }

		/// <summary>
		/// Réference
		/// </summary>
		[DataMember]
		public string Reference { get; set; }

		/// <summary>
		/// Produit Id
		/// </summary>
		[DataMember]
		public int ProductId { get; set; }

		/// <summary>
		/// Quantité
		/// </summary>
		[DataMember]
		public double Quantity { get; set; }

		/// <summary>
		/// Prix unitaire HT
		/// </summary>
		[DataMember]
		public double WithoutTaxUnitPrice { get; set; }

		/// <summary>
		/// Prix unitaire 
		/// </summary>
		[DataMember]
		public double UnitPrice { get; set; }

		/// <summary>
		/// Total HT
		/// </summary>
		[DataMember]
		public double WithoutTaxAmount { get; set; }

		/// <summary>
		/// Montant
		/// </summary>
		[DataMember]
		public double Amount { get; set; }

		/// <summary>
		/// Id TAV
		/// </summary>
		[DataMember]
		public int? TavId { get; set; }

		/// <summary>
		/// Montant TAV
		/// </summary>
		[DataMember]
		public double TavAmount { get; set; }

		/// <summary>
		/// remise
		/// </summary>
		[DataMember]
		public double Discount { get; set; }

		/// <summary>
		/// Montant remise
		/// </summary>
		[DataMember]
		public double DiscountAmount { get; set; }

		/// <summary>
		/// Produit
		/// </summary>
		[DataMember]
		public Product Product { get; set; }

		/// <summary>
		/// Identifiant de l'utilisateur
		/// </summary>
		[DataMember]
		public int? UserId { get; set; }

		/// <summary>
		/// Date du debut
		/// </summary>
		[DataMember]
		public DateTime? Start { get; set; }

		/// <summary>
		/// Date du fin
		/// </summary>
		[DataMember]
		public DateTime? End { get; set; }

		/// <summary>
		/// Description du produit
		/// </summary>
		[DataMember]
		public string Description { get; set; }
	}
}
