/*
 * Holds per-company display and pricing preferences; three of them are typed enums from the
 * Dao.Enum namespace, and CurrencyId is the only nullable key.
 */
using MiteNia.Gestion.Dal.Dao.Enum;

namespace MiteNia.Gestion.Dal.Dao
{
    public class CompanyPreferencesDao
    {
        public int Id { get; set; }
        public bool Header { get; set; }
        public bool Footer { get; set; }
        public ItemPriceTypeEnumDao PriceItemTypeId { get; set; }
        public int CompanyId { get; set; }
        public string FooterContent { get; set; }
        public PrecisionTypeEnumDao Precision { get; set; }
        public bool ShowItemDetails { get; set; }
        public bool ShowHeader { get; set; }
        public OrderModelEnumDao OrderModel { get; set; }
        /// <summary>
        /// CustomModelName and CustomModelPath are plain strings; nothing here checks them against
        /// OrderModel.
        /// </summary>
        public string CustomModelName { get; set; }
        public string CustomModelPath { get; set; }
        public int? CurrencyId { get; set; }
    }
}
