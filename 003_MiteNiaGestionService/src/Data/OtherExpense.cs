using System.Runtime.Serialization;
using MiteNia.Gestion.Service.Data.Enum;

namespace MiteNia.Gestion.Service.Data
{
	/// <summary>
	/// Depenses supplémentaires
	/// </summary>
	[DataContract]
	public class OtherExpense
	{
		/// <summary>
		/// Id de la dépense
		/// </summary>
		[DataMember]
		public int Id { get; set; }

		/// <summary>
		/// Nom de la dépense
		/// </summary>
		[DataMember]
		public string Name { get; set; }

		/// <summary>
		/// Type d'operations
		/// </summary>
		[DataMember]
		public TaxeTypeEnum TypeId { get; set; }

		/// <summary>
		/// Type d'actions
		/// </summary>
		[DataMember]
		public ActionEnum ActionId { get; set; }

		/// <summary>
		/// Id taxe associe
		/// </summary>
		[DataMember]
		public int? TavId { get; set; }

		/// <summary>
		/// Valeur de la dépense
		/// </summary>
		[DataMember]
		public double Value { get; set; }
	}
}
