/*
 * Whole-day, morning or afternoon holiday span, numbered 1 to 3.
 */
using System;

namespace MiteNia.Paie.Dal.Dao.Enum
{
    public enum HolidayTypeEnumDao
    {
        WholeDay=1,
        Morning =2,
        Afternoon=3
    }
}
