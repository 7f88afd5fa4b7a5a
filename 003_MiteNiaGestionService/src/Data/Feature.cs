using System.Runtime.Serialization;

namespace MiteNia.Gestion.Service.Data
{
	/// <summary>
	/// Fonctionalité
	/// </summary>
	[DataContract]
	public class Feature
	{
		/// <summary>
		/// Id fonctionalité
		/// </summary>
		[DataMember]
		public int Id { get; set; }

		/// <summary>
		/// Nom fonctionalité
		/// </summary>
		[DataMember]
		public string Name { get; set; }

		/// <summary>
		/// Désignation fonctionalité
		/// </summary>
		[DataMember]
		public string Designation { get; set; }
	}
}
