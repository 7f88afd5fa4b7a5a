/*
 * Serializable set of four non-nullable Guids named First, Previous, Next and Last; each always
 * holds a value, none is optional.
 */
using System;
using System.Runtime.Serialization;

namespace MiteNia.Paie.Service.Data
{
    [DataContract]
    public class Navigation
    {
        [DataMember]
        public Guid First { get; set; }

        [DataMember]
        public Guid Previous { get; set; }

        [DataMember]
        public Guid Next { get; set; }

        [DataMember]
        public Guid Last { get; set; }
    }
}
