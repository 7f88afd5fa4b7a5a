using System.Runtime.Serialization;

namespace MiteNia.Gestion.Service.Data
{
	/// <summary>
	/// Mode de paiements
	/// </summary>
	[DataContract]
	public class PaymentMode
	{
		/// <summary>
		/// Id mode de paiement
		/// </summary>
		[DataMember]
		public int Id { get; set; }

		/// <summary>
		/// Nom mode de paiement
		/// </summary>
		[DataMember]
		public string Name { get; set; }
	}
}
