/*
 * Tells an indemnity (1) from a bonus (2); zero is undefined.
 */
using System;

namespace MiteNia.Paie.Dal.Dao.Enum
{
    public enum IndemnityBonusTypeEnumDao
    {
        INDEMNITY = 1,
        BONUS = 2
    }
}
