/*
 * Serializable project with a number, designation and description; From is a plain DateTime, while
 * To is nullable, so a project may carry no end date.
 */
namespace MiteNia.Gestion.Service.Data
{
	using System;
	using System.Runtime.Serialization;

	[DataContract]
	public class Project
	{
		[DataMember]
		public int Id { get; set; }
		
		[DataMember]
		public string Number { get; set; }
		
		[DataMember]
		public string Designation { get; set; }
		
		[DataMember]
		public string Description { get; set; }
		
		[DataMember]
		public DateTime From { get; set; }
		
		[DataMember]
		public Nullable<DateTime> To { get; set; }
		
		[DataMember]
		public int CompanyId { get; set; }
	}
}
