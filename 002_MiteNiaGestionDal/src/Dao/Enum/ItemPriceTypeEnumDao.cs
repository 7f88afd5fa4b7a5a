/*
 * Price type choice; WithoutTaxAmount is 0 and so is the default value.
 */
using System;

namespace MiteNia.Gestion.Dal.Dao.Enum
{
    public enum ItemPriceTypeEnumDao
    {
        WithoutTaxAmount = 0,
        Amount = 1
    }

}
