using System.Runtime.Serialization;

namespace MiteNia.Gestion.Service.Data
{
	/// <summary>
	/// Acompte Client
	/// </summary>
	[DataContract]
	public class CustomerAdvance : AdvanceBase
	{
		/// <summary>
		/// Id client
		/// </summary>
		[DataMember]
		public int CustomerId { get; set; }

		/// <summary>
		/// Id bon de livraison
		/// </summary>
		[DataMember]
		public int? DeliveryId { get; set; }

		/// <summary>
		/// Commande
		/// </summary>
		[DataMember]
		public CustomerOrder Order { get; set; }

		/// <summary>
		/// BL client
		/// </summary>
		[DataMember]
		public GoodDelivery Delivery { get; set; }

		/// <summary>
		/// Facture vente
		/// </summary>
		[DataMember]
		public CustomerInvoice Invoice { get; set; }
	}
}
