/*
 * Describes one file attached to a product as a data contract: a Guid identity, its name and
 * extension kept apart, a date, and the owning product's Id.
 */
namespace MiteNia.Gestion.Service.Data
{
using System;
using System.Runtime.Serialization;
using global::MiteNia.Gestion.Service.Data;

    [DataContract]
    public class ProductAttach
    {
        [DataMember]
        public System.Guid Id { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Extension { get; set; }
        [DataMember]
        public System.DateTime Date { get; set; }
        [DataMember]
        public int ProductId { get; set; }
    }
}
