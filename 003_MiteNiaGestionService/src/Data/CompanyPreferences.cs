/*
 * Per-company print and pricing settings sent as a data contract: header and footer toggles and
 * footer text, price type and numeric precision as enums, an order layout model with optional
 * custom model name and path, and an optional currency.
 */
using MiteNia.Gestion.Service.Data.Enum;
using System.Runtime.Serialization;

namespace MiteNia.Gestion.Service.Data
{
    [DataContract]
    public class CompanyPreferences
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public bool Header { get; set; }

        [DataMember]
        public bool Footer { get; set; }

        [DataMember]
        public ItemPriceTypeEnum PriceItemTypeId { get; set; }

        [DataMember]
        public int CompanyId { get; set; }

        [DataMember]
        public string FooterContent { get; set; }

        [DataMember]
        public PrecisionTypeEnum Precision { get; set; }

        [DataMember]
        public bool ShowItemDetails { get; set; }

        [DataMember]
        public bool ShowHeader { get; set; }

        [DataMember]
        public OrderModelEnum OrderModel { get; set; }

        [DataMember]
        public bool AddEmptyItems { get; set; }

        /// <summary>
        /// CustomModelName and CustomModelPath are plain strings; nothing in this type checks them
        /// against OrderModel.
        /// </summary>
        [DataMember]
        public string CustomModelName { get; set; }

        [DataMember]
        public string CustomModelPath { get; set; }

        [DataMember]
        public int? CurrencyId { get; set; }
    }
}
