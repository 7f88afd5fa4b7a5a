/*
 * Serializable product family; ParentId is nullable, so it may point to another family or be null,
 * and CompanyId may likewise be absent.
 */
namespace MiteNia.Gestion.Service.Data
{
	using System.Runtime.Serialization;

	[DataContract]
	public class ProductFamily
	{
		[DataMember]
		public int Id { get; set; }
		
		[DataMember]
		public string Name { get; set; }
		
		[DataMember]
		public int? ParentId { get; set; }
		
		[DataMember]
		public int? CompanyId { get; set; }
		
		[DataMember]
		public bool StockTracking { get; set; }
		
		[DataMember]
		public int Warranty { get; set; }
	}
}
