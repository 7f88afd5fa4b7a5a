using System.Runtime.Serialization;
using MiteNia.Gestion.Service.Data.Enum;

namespace MiteNia.Gestion.Service.Data
{
	/// <summary>
	/// Taxes autres
	/// </summary>
	[DataContract]
	public class OtherTaxe
	{
		/// <summary>
		/// Id du taxe
		/// </summary>
		[DataMember]
		public int Id { get; set; }

		/// <summary>
		/// Nom du taxe
		/// </summary>
		[DataMember]
		public string Name { get; set; }

		/// <summary>
		/// Type d'operations
		/// </summary>
		[DataMember]
		public TaxeTypeEnum TypeId { get; set; }

		/// <summary>
		/// Valeur du taxe
		/// </summary>
		[DataMember]
		public double Value { get; set; }
	}
}
