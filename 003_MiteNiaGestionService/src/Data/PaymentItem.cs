using System.Runtime.Serialization;
using MiteNia.Gestion.Service.Data.Enum;

namespace MiteNia.Gestion.Service.Data
{
	/// <summary>
	/// Un element de règlement
	/// </summary>
	[DataContract]
	public class PaymentItem
	{
		/// <summary>
		/// Id règlement
		/// </summary>
		[DataMember]
		public int PaymentId { get; set; }

		/// <summary>
		/// Type element objet
		/// </summary>
		[DataMember]
		public ItemsEnum ItemTypeId { get; set; }

		/// <summary>
		/// Id element objet
		/// </summary>
		[DataMember]
		public int ItemId { get; set; }

		/// <summary>
		/// Numero du document
		/// </summary>
		[DataMember]
		public string Number { get; set; }

		/// <summary>
		/// Montant
		/// </summary>
		[DataMember]
		public double Amount { get; set; }

		/// <summary>
		/// Avance
		/// </summary>
		[DataMember]
		public double Advance { get; set; }

		/// <summary>
		/// Taux RAS sur TAV
		/// </summary>
		[DataMember]
		public double TavRasRate { get; set; }
		
		/// <summary>
		/// Montant TVA
		/// </summary>
		[DataMember]
		public double TavAmount { get; set; }

	}
}
