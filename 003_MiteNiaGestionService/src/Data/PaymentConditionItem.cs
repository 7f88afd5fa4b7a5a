using System.Runtime.Serialization;

namespace MiteNia.Gestion.Service.Data
{
	/// <summary>
	/// Détail condition de paiements
	/// </summary>
	[DataContract]
	public class PaymentConditionItem
	{
		/// <summary>
		/// Id détail condition de paiement
		/// </summary>
		[DataMember]
		public int Id { get; set; }

		/// <summary>
		/// Valeur
		/// </summary>
		[DataMember]
		public double Value { get; set; }

		/// <summary>
		/// Nombre de jours
		/// </summary>
		[DataMember]
		public int NumberOfDays { get; set; }

		/// <summary>
		/// Mode de paiement
		/// </summary>
		[DataMember]
		public int PaymentModeId { get; set; }

		/// <summary>
		/// Id conditions paiements
		/// </summary>
		[DataMember]
		public int ConditionId { get; set; }
	}
}
