/*
 * Quotation built on CustomerOrderBase, adding a nullable status enum, a delivery time stored as a
 * double and its own list of QuotationItem lines, all serialized.
 */
namespace MiteNia.Gestion.Service.Data
{
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
using global::MiteNia.Gestion.Service.Data;
using global::MiteNia.Gestion.Service.Data.Enum;

    [DataContract]
    public class Quotation : CustomerOrderBase
    {
        [DataMember]
        public Nullable<QuotationStatusEnum> StatusId { get; set; }
        [DataMember]
        public double DeliveryTime { get; set; }
        [DataMember]
        public List<QuotationItem> Items { get; set; }
    }
}
