/*
 * Serializable municipality with a name, a code and its city, carried both as the required CityId
 * and as an embedded City object.
 */
using System;
using System.Runtime.Serialization;

namespace MiteNia.Paie.Service.Data
{
	[DataContract]
	public class Municipality
	{
		[DataMember]
		public Guid Id { get; set; }
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Code { get; set; }

        [DataMember]
        public Guid CityId { get; set; }

		[DataMember]
		public City City { get; set; }
	}
}
