/*
 * Company or administration legal form, numbered 1 and 2, with no zero.
 */
using System;


namespace MiteNia.Paie.Dal.Dao.Enum
{
    public enum LegalFormEnumDao
    {
        COMPANY = 1,
        ADMINISTRATION = 2
    }
}
