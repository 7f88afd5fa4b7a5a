using System;

namespace MiteNia.Gestion.Dal.Dao.Enum
{
    public enum TradeCommissionBaseEnumDao
    {
        /// <summary>
        /// Tier bounds are amounts when this is selected and counts when Article is selected.
        /// </summary>
        WithoutTaxeAmount = 0, //montant sans taxe
        Article = 1 //quantité vendue
    }
}
