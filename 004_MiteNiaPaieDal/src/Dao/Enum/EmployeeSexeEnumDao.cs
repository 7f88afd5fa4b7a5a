/*
 * Two sex codes starting at 1; the default zero names no member.
 */
using MiteNia.Paie.Dal.Interface;
using System;

namespace MiteNia.Paie.Dal.Dao.Enum
{
    public enum EmployeeSexeEnumDao
    {
        MALE =1,
        FEMALE=2
    }
}
