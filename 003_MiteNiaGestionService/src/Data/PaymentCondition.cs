using System.Runtime.Serialization;

namespace MiteNia.Gestion.Service.Data
{
	/// <summary>
	/// Condition de paiements
	/// </summary>
	[DataContract]
	public class PaymentCondition
	{
		/// <summary>
		/// Id condition de paiement
		/// </summary>
		[DataMember]
		public int Id { get; set; }

		/// <summary>
		/// Nom condition de paiement
		/// </summary>
		[DataMember]
		public string Name { get; set; }
	}
}
