using System.Runtime.Serialization;

namespace MiteNia.Gestion.Service.Data
{
	/// <summary>
	/// Monnaie
	/// </summary>
	[DataContract]
	public class Currency
	{
		/// <summary>
		/// Id monnaie
		/// </summary>
		[DataMember]
		public int Id { get; set; }

		/// <summary>
		/// Nom monnaie
		/// </summary>
		[DataMember]
		public string Name { get; set; }

		/// <summary>
		/// Code monnaie
		/// </summary>
		[DataMember]
		public string Code { get; set; }

		/// <summary>
		/// Symbole
		/// </summary>
		[DataMember]
		public string Symbol { get; set; }

		/// <summary>
		/// Réference
		/// </summary>
		public string Reference => Name + " (" + Code + ")";
	}
}
