/*
 * Three access levels; None is zero, so an uninitialised value equals None.
 */
using System;

namespace MiteNia.Paie.Dal.Dao.Enum
{
    public enum AccessTypeEnumDao
    {
        None = 0,
        Read = 1,
        Full = 2
    }
}
