/*
 * Product search filters sent to the service, adding barcode, category, family, customer, company
 * and stock-state filters to the shared keyword and paging fields.
 */
using System.Runtime.Serialization;

namespace MiteNia.Gestion.Service.Inputs
{
    [DataContract]
    public class ProductSearchCriteria : SearchCriteriaBase
    {
        [DataMember]
        public string Barcode { get; set; }

        public ProductSearchCriteria() 
        {
        }

        [DataMember]
        public int? CategoryId { get; set; }

        [DataMember]
        public int? CustomerId { get; set; }

        [DataMember]
        public int? FamilyId { get; set; }

        /// <summary>
        /// Not nullable, so it is always sent and defaults to false.
        /// </summary>
        [DataMember]
        public bool OnlyCustomers { get; set; }

        [DataMember]
        public int? CompanyId { get; set; }

        [DataMember]
        public int? StockState { get; set; }

    }
}
