using System.Runtime.Serialization;

namespace MiteNia.Gestion.Service.Data
{
	/// <summary>
	/// Statut juridique
	/// </summary>
	[DataContract]
	public class LegalStatus
	{
		/// <summary>
		/// Id statut juridique
		/// </summary>
		[DataMember]
		public int Id { get; set; }

		/// <summary>
		/// Nom statut juridique
		/// </summary>
		[DataMember]
		public string Name { get; set; }
	}
}
