using System.Collections.Generic;
using System.Runtime.Serialization;

namespace MiteNia.Gestion.Service.Data
{
	/// <summary>
	/// Tableau de board 
	/// </summary>
	[DataContract]
	public class Dashboard
	{
		/// <summary>
		/// This is the only serialized member. It has no initializer, so clients must treat a null
		/// list the same as an empty one.
		/// </summary>
		[DataMember]
		public List<Statics> TurnoverEvolutionList { get; set; }
	}

	/// <summary>
	/// Tableau de board 
	/// </summary>
	[DataContract]
	public class DashboardResume
	{
		/// <summary>
		/// Resume ventes
		/// </summary>
		[DataMember]
		public StaticsResume SalesStaticsResume { get; set; }
		/// <summary>
		/// Resume achats
		/// </summary>
		[DataMember]
		public StaticsResume PurchasesStaticsResume { get; set; }
	}
}
