/*
 * Serializable counts of transferred and not transferred quotations for one Month label and its
 * From–To date range.
 */
namespace MiteNia.Gestion.Service.Data
{
	using System;
	using System.Runtime.Serialization;

	[DataContract]
	public class QuotationStatics
	{
		[DataMember]
		public int Transferred { get; set; }

		[DataMember]
		public int NotTransferred { get; set; }

		[DataMember]
		public string	Month { get; set; }

		[DataMember]
		public DateTime From { get; set; }

		[DataMember]
		public DateTime To { get; set; }
	}
}
