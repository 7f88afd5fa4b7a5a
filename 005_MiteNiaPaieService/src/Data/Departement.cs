/*
 * Serializable department record with an optional CompanyId; BackupId has no DataMember, so it
 * stays server-side and is left out of the contract.
 */
using System;
using System.Runtime.Serialization;

namespace MiteNia.Paie.Service.Data
{
	[DataContract]
	public class Departement
	{
		[DataMember]
		public Guid Id { get; set; }

		[DataMember]
		public string Name { get; set; }

		[DataMember]
		public string Description { get; set; }

		[DataMember]
		public Guid? CompanyId { get; set; }
		
		internal Guid BackupId { get; set; }
	}
}
