/*
 * A commission rule for a company. Its type, target item and calculation base are enums. It has an
 * optional validity period, an on/off flag and the list of scale rows in Items.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using MiteNia.Gestion.Service.Data.Enum;

namespace MiteNia.Gestion.Service.Data
{
    /// <summary>
    /// Commercial commission rule with its scale (Items).
    /// </summary>
    [DataContract]
    public class TradeCommission
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// TypeId, ItemId and BaseId are enum-typed, so DataContractSerializer fails on a received
        /// value that matches no member of the enum.
        /// </summary>
        [DataMember]
        public TradeCommissionTypeEnum TypeId { get; set; }

        [DataMember]
        public ItemsEnum ItemId { get; set; }

        [DataMember]
        public TradeCommissionBaseEnum BaseId { get; set; }

        [DataMember]
        public DateTime? StartDate { get; set; }

        [DataMember]
        public DateTime? EndDate { get; set; }

        [DataMember]
        public bool IsActivated { get; set; }

        [DataMember]
        public int CompanyId { get; set; }

        /// <summary>
        /// This has no initializer, so it is null until filled, for example when a rule is read
        /// without its scale.
        /// </summary>
        [DataMember]
        public List<TradeCommissionItem> Items { get; set; }
    }
}
