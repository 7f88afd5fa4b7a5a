/*
 * Data contract naming a bank by Guid Id, with Alias and Name strings.
 */
namespace MiteNia.Paie.Service.Data
{
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    public class Bank
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public string Alias { get; set; }

        [DataMember]
        public string Name { get; set; }
    }
}
