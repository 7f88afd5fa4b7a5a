/*
 * A SupplierOrderBase document with its own SupplierHaveItem lines and an optional link to a
 * supplier invoice, held both as a nullable Id and as a nested object.
 */
namespace MiteNia.Gestion.Service.Data
{
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;

    [DataContract]
    public class SupplierHave : SupplierOrderBase
    {
        [DataMember]
        public Nullable<int> InvoiceId { get; set; }
        [DataMember]
        public SupplierInvoice Invoice { get; set; }
        [DataMember]
        public List<SupplierHaveItem> Items { get; set; }
    }
}
