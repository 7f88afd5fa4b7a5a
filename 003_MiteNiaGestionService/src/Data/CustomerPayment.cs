using System.Runtime.Serialization;

namespace MiteNia.Gestion.Service.Data
{
	/// <inheritdoc />
	/// <summary>
	/// Les règlements clients
	/// </summary>
	[DataContract]
	public class CustomerPayment : PaymentBase
	{
		/// <summary>
		/// Id client
		/// </summary>
		[DataMember]
		public int CustomerId { get; set; }

		/// <summary>
		/// Client
		/// </summary>
		[DataMember]
		public Customer Customer { get; set; }
	}
}
