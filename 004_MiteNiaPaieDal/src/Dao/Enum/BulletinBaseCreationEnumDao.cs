/*
 * Three bulletin creation bases; Void is zero, the default value of the type.
 */
using MiteNia.Paie.Dal.Interface;
using System;

namespace MiteNia.Paie.Dal.Dao.Enum
{
    public enum BulletinBaseCreationEnumDao
    {
        Void = 0,
        Last = 1,
        Profile = 2
    }
}
