/*
 * Holiday reasons numbered 0 to 5, then 7, 8 and 9. No member has the value 6, and Leave is the
 * zero default.
 */
using System;

namespace MiteNia.Paie.Dal.Dao.Enum
{
    public enum HolidayRaisonEnumDao
    {
        Leave = 0,
        UnLeave = 1,
        UnpaidLeave = 2,
        AbsenceAllowed = 3,
        Exceptional = 4,
        Malady = 5,
        Other = 9, Mariage = 7, Birth = 8
    }
}
