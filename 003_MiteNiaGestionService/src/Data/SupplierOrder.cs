/*
 * A SupplierOrderBase order with its own SupplierOrderItem list and a nullable ReceiptDate.
 */
namespace MiteNia.Gestion.Service.Data
{
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;

    [DataContract]
    public class SupplierOrder : SupplierOrderBase
    {
        [DataMember]
        public Nullable<System.DateTime> ReceiptDate { get; set; }
        [DataMember]
        public List<SupplierOrderItem> Items { get; set; }		
    }
}
