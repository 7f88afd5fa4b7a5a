using System.Runtime.Serialization;

namespace MiteNia.Gestion.Service.Data
{
	/// <summary>
	/// Conditionnement des produits
	/// </summary>
	[DataContract]
	public class Packaging
	{
		/// <summary>
		/// Id conditionnement
		/// </summary>
		[DataMember]
		public int Id { get; set; }

		/// <summary>
		/// Nom conditionnement
		/// </summary>
		[DataMember]
		public string Name { get; set; }

		/// <summary>
		/// Alias conditionnement
		/// </summary>
		[DataMember]
		public string Alias { get; set; }
	}
}
