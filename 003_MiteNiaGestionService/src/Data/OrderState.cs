using System;
using System.Runtime.Serialization;

namespace MiteNia.Gestion.Service.Data
{
	/// <summary>
	/// Etat des commande
	/// </summary>
	public class OrderState
	{

		/// <summary>
		/// Nom tiers
		/// </summary>
		[DataMember]
		public string ThirdName { get; set; }

		/// <summary>
		/// Code tiers
		/// </summary>
		[DataMember]
		public string ThirdNumber { get; set; }

		/// <summary>
		/// Numero du document
		/// </summary>
		[DataMember]
		public string Number { get; set; }

		/// <summary>
		/// Code produit
		/// </summary>
		[DataMember]
		public string ProductNumber { get; set; }

		/// <summary>
		/// Désignation
		/// </summary>
		[DataMember]
		public string ProductDesignation { get; set; }

		/// <summary>
		/// Date du document
		/// </summary>
		[DataMember]
		public DateTime? Date { get; set; }

		/// <summary>
		/// Date de livraison
		/// </summary>
		[DataMember]
		public DateTime? DeliveryDate { get; set; }

		/// <summary>
		/// Quantité
		/// </summary>
		[DataMember]
		public int Quantity { get; set; }

		/// <summary>
		/// Quantité livré
		/// </summary>
		[DataMember]
		public int DeliveredQuantity { get; set; }

		/// <summary>
		/// Total CA unité HT
		/// </summary>
		[DataMember]
		public double WithoutTaxAmount { get; set; }

	}
}
