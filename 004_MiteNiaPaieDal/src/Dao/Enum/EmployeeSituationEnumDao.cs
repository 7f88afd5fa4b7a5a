/*
 * Ten employee situation codes numbered 1 to 10. The default value zero names no member, so
 * nullable fields use null for unset.
 */
using MiteNia.Paie.Dal.Interface;
using System;

namespace MiteNia.Paie.Dal.Dao.Enum
{
    public enum EmployeeSituationEnumDao
    {
        INCOMING=1,
        OUTGOING =2,
        DECEASED=3,
        MATERNITY=4,
        DISEASE=5,
        WORK_ACCIDENT=6,
        OCCUPATIONAL_DISEASE=7,
        OTHER=8,
        WORKING=9, MaintainedWithoutPay=10
    }
}
