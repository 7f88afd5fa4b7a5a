using System.Runtime.Serialization;

namespace MiteNia.Gestion.Service.Data
{
	/// <summary>
	/// Navigation d'une liste des éléments
	/// </summary>
	[DataContract]
	public class Navigation
	{
		/// <summary>
		/// Premier
		/// </summary>
		[DataMember]
		public int First { get; set; }

		/// <summary>
		/// Précédent
		/// </summary>
		[DataMember]
		public int Previous { get; set; }

		/// <summary>
		/// Suivant
		/// </summary>
		[DataMember]
		public int Next { get; set; }

		/// <summary>
		/// Dernier
		/// </summary>
		[DataMember]
		public int Last { get; set; }
	}
}
