/*
 * Describes a commission rule, typing its kind, target item and base as enums rather than raw
 * integers.
 */
using MiteNia.Gestion.Dal.Dao.Enum;
using System;

namespace MiteNia.Gestion.Dal.Dao
{
    public class TradeCommissionDao
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public TradeCommissionTypeEnumDao TypeId { get; set; }
        public ItemsEnumDao ItemId { get; set; }
        public TradeCommissionBaseEnumDao BaseId { get; set; }
        /// <summary>
        /// Both dates are nullable, so either one may be absent.
        /// </summary>
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public bool IsActivated { get; set; }
        public int CompanyId { get; set; }
    }
}
