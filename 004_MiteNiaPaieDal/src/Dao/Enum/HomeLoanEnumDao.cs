/*
 * Two home loan kinds, Main and Economic, numbered 1 and 2.
 */
using System;

namespace MiteNia.Paie.Dal.Dao.Enum
{
    public enum HomeLoanEnumDao
    {
        Main=1,
        Economic=2
    }
}
