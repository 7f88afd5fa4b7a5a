using System.Runtime.Serialization;

namespace MiteNia.Gestion.Service.Data
{
	/// <summary>
	/// Droit sur les fonctions 
	/// </summary>
	[DataContract]
	public class FeatureRight
	{
		/// <summary>
		/// Id droit sur la fonction 
		/// </summary>
		[DataMember]
		public int Id { get; set; }

		/// <summary>
		/// Id fonction
		/// </summary>
		[DataMember]
		public int FeatureId { get; set; }

		/// <summary>
		/// id de l'utilisateur
		/// </summary>
		[DataMember]
		public int UserId { get; set; }

		/// <summary>
		/// Indcateur lecture
		/// </summary>
		[DataMember]
		public bool Read { get; set; }

		/// <summary>
		/// Indcateur modification
		/// </summary>
		[DataMember]
		public bool Edit { get; set; }

		/// <summary>
		/// Indcateur suppression
		/// </summary>
		[DataMember]
		public bool Delete { get; set; }

		/// <summary>
		/// Indcateur validation
		/// </summary>
		[DataMember]
		public bool Validate { get; set; }

		/// <summary>
		/// Indcateur impression
		/// </summary>
		[DataMember]
		public bool Print { get; set; }

		/// <summary>
		/// Indcateur Détails
		/// </summary>
		[DataMember]
		public bool Details { get; set; }
	}
}
