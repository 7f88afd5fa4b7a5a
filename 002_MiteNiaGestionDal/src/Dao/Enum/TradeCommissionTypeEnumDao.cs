using System;

namespace MiteNia.Gestion.Dal.Dao.Enum
{
    public enum TradeCommissionTypeEnumDao
    {
        /// <summary>
        /// Stored by number, so adding a type must not shift these.
        /// </summary>
        Permanence = 0, //date de fermer null
        Period = 1 //date de fin saisie
    } 
}
