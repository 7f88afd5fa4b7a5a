using System.Runtime.Serialization;

namespace MiteNia.Gestion.Service.Data
{
	/// <inheritdoc />
	/// <summary>
	/// Les lignes de commande client 
	/// </summary>
	[DataContract]
	public class CustomerOrderItem : OrderItemBase
	{
		/// <summary>
		/// Id commande
		/// </summary>
		[DataMember]
		public int OrderId { get; set; }
	}
}
