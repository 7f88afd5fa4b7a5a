/*
 * An OrderItemBase line linked to its supplier invoice by InvoiceId.
 */
namespace MiteNia.Gestion.Service.Data
{
using System.Runtime.Serialization;

	[DataContract]
	public class SupplierInvoiceItem : OrderItemBase
	{
		[DataMember]
		public int InvoiceId { get; set; }
	}
}
