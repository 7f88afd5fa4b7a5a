using System.Runtime.Serialization;

namespace MiteNia.Gestion.Service.Data
{
	/// <inheritdoc />
	/// <summary>
	/// La ligne bon de réception 
	/// </summary>
	[DataContract]
	public class GoodReceiptItem : OrderItemBase
	{
		/// <summary>
		/// Id bon de réception
		/// </summary>
		[DataMember]
		public int ReceiptId { get; set; }
	}
}
