/*
 * Single-member item list where Employee is zero, the default value.
 */
using System;

namespace MiteNia.Paie.Dal.Dao.Enum
{
    public enum ItemsEnumDao
    {
        Employee = 0
    }
}
