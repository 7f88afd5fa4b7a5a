using System;
using System.Runtime.Serialization;

namespace MiteNia.Gestion.Service.Data
{
	/// <summary>
	/// Les pièces jointes liées à un élement
	/// </summary>
	[DataContract]
	public class ItemAttach
	{
		/// <summary>
		/// Id
		/// </summary>
		[DataMember]
		public Guid Id { get; set; }

		/// <summary>
		/// Nom de pièce jointe
		/// </summary>
		[DataMember]
		public String Name { get; set; }

		/// <summary>
		/// Extension
		/// </summary>
		[DataMember]
		public String Extension { get; set; }

		/// <summary>
		/// Date d'ajout de la pièce jointe
		/// </summary>
		[DataMember]
		public DateTime Date { get; set; }

		/// <summary>
		/// Id Type item
		/// </summary>
		[DataMember]
		public Enum.ItemsEnum ItemTypeId { get; set; }

		/// <summary>
		/// Id Item
		/// </summary>
		[DataMember]
		public int ItemId { get; set; }
	}
}
