using System.Runtime.Serialization;

namespace MiteNia.Gestion.Service.Data
{
	/// <inheritdoc />
	/// <summary>
	/// La ligne bon de livraison client 
	/// </summary>
	[DataContract]
	public class GoodDeliveryItem : OrderItemBase
	{
		/// <summary>
		/// Id bon de livraison
		/// </summary>
		[DataMember]
		public int DeliveryId { get; set; }
	}
}
