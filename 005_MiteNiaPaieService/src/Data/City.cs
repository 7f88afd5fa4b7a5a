/*
 * Serializable contract pairing a city's Guid key with its name; Municipality.City embeds it.
 */
using System;
using System.Runtime.Serialization;

namespace MiteNia.Paie.Service.Data
{
    /// <summary>
    /// City type 
    /// </summary>
    [DataContract]
    public class City
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public string Name { get; set; }
    }
}
