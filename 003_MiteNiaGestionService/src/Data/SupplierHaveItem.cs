/*
 * An OrderItemBase line tied to a have by HaveId, with nullable creation and modification dates.
 */
namespace MiteNia.Gestion.Service.Data
{
	using System.Runtime.Serialization;

	[DataContract]
	public class SupplierHaveItem : OrderItemBase
	{
		[DataMember]
		public int HaveId { get; set; }

		[DataMember]
		public System.DateTime? DateCreation { get; set; }

		[DataMember]
		public System.DateTime? DateModification { get; set; }
	}
}
