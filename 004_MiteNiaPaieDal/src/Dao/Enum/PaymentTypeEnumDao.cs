/*
 * Pay periods from DAILY at zero, the default, to MONTHLY at 3.
 */
using MiteNia.Paie.Dal.Interface;
using System;

namespace MiteNia.Paie.Dal.Dao.Enum
{
    public enum PaymentTypeEnumDao
    {
        DAILY=0,
        WEEK=1,
        FORTNIGHT=2,
        MONTHLY=3

    }
}
