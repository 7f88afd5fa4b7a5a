/*
 * Serializable stock line for one product in one warehouse, holding the quantity as a double and a
 * free-text location within that warehouse; UserId may be null.
 */
namespace MiteNia.Gestion.Service.Data
{
using System;
using System.Runtime.Serialization;

    [DataContract]
    public class ProductWarehouse
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public int ProductId { get; set; }
        
        [DataMember]
        public int WarehouseId { get; set; }

        [DataMember]
        public double Stock { get; set; }

        [DataMember]
        public string ArticleLocation { get; set; }

		[DataMember]
		public Nullable<int> UserId { get; set; }
	}
}
