using System.Runtime.Serialization;

namespace MiteNia.Gestion.Service.Data
{
	/// <inheritdoc />
	/// <summary>
	/// La ligne d'avoir Client 
	/// </summary>
	[DataContract]
	public class CustomerHaveItem : OrderItemBase
	{
		/// <summary>
		/// Id avoir
		/// </summary>
		[DataMember]
		public int HaveId { get; set; }
	}
}
