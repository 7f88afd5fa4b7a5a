/*
 * Tells a loan (1) from an advance (2); zero is undefined.
 */
using System;

namespace MiteNia.Paie.Dal.Dao.Enum
{
    public enum LoanEnumDao
    {
        Loan = 1,
        Advance = 2
    }
}
