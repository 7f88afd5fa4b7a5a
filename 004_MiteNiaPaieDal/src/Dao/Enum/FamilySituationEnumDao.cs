/*
 * Four family situation codes from 1 to 4, with none at zero.
 */
using System;

namespace MiteNia.Paie.Dal.Dao.Enum
{
    public enum FamilySituationEnumDao
    {
        SINGLE=1,
        MARRIED=2,
        DIVORCED =3,
        WIDOWER=4
    }
}
