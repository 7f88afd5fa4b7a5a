/*
 * Serializable tax entry: an Id, a Name and its Value as a double.
 */
namespace MiteNia.Gestion.Service.Data
{
	using System.Runtime.Serialization;

	[DataContract]
	public class TavTax
	{
		[DataMember]
		public int Id { get; set; }
		[DataMember]
		public string Name { get; set; }
		[DataMember]
		public double Value { get; set; }
	}
}
