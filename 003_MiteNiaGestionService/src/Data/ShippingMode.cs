/*
 * Serializable shipping mode reduced to an Id and a Name.
 */
namespace MiteNia.Gestion.Service.Data
{
	using System.Runtime.Serialization;

	[DataContract]
	public class ShippingMode
	{
		[DataMember]
		public int Id { get; set; }
		[DataMember]
		public string Name { get; set; }
	}
}
