/*
 * Serializable counter record keyed by item type, optionally scoped by exercice and company,
 * holding a current value and a prefix.
 */
using System.Runtime.Serialization;
using MiteNia.Gestion.Service.Data.Enum;

namespace MiteNia.Gestion.Service.Data
{
	/// <summary>
	/// compteur
	/// </summary>
	[DataContract]
	public class Counter
	{
		/// <summary>
		/// Id compteur
		/// </summary>
		[DataMember]
		public int Id { get; set; }

		[DataMember]
		public ItemsEnum TypeId { get; set; }
		[DataMember]
		public int Current { get; set; }
		/// <summary>
		/// Nullable, so a counter can exist without an exercice.
		/// </summary>
		[DataMember]
		public int? ExerciceId { get; set; }
		[DataMember]
		public int? CompanyId { get; set; }
		[DataMember]
		public string Prefix { get; set; }
	}
}
