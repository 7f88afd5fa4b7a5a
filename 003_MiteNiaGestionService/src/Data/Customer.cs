using System.Runtime.Serialization;
using MiteNia.Gestion.Service.Data.Enum;

namespace MiteNia.Gestion.Service.Data
{
	/// <inheritdoc />
	/// <summary>
	/// Client professionnel
	/// </summary>
	[DataContract]
	public class Customer : Third
	{
		/// <summary>
		/// Type
		/// </summary>
		[DataMember]
		public ThirdTypeEnum? Type { get; set; }

		/// <summary>
		/// Parent Id du client
		/// </summary>
		[DataMember]
		public int? ParentId { get; set; }

		/// <summary>
		/// Nom du parent
		/// </summary>
		[IgnoreDataMember]
		public string ParentName { get; set; }

		/// <summary>
		/// Without a DataMember attribute this property is not serialized, so Parent arrives null
		/// on the far side even when ParentId is set.
		/// </summary>
		public Customer Parent { get; set; }

		/// <summary>
		/// Falls back to Name alone when Parent is null; with a parent named A and a name B it
		/// yields "A ➢ B".
		/// </summary>
		[IgnoreDataMember]
		public string PathName => Parent != null ? Parent?.Name + " ➢ " + Name : Name;

		[DataMember]
		public bool IsExempt { get; set; }

		[DataMember]
		public bool GrantCredit { get; set; }

		[DataMember]
		public double CreditGranted { get; set; }

		[DataMember]
		public double TotalDue { get; set; }

		[DataMember]
		public double CreditAvailable { get; set; }
	}
}
