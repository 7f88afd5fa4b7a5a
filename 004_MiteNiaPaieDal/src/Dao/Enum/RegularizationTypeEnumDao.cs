/*
 * Annual regularization is zero and so the default; Monthly is 1.
 */
using MiteNia.Paie.Dal.Interface;
using System;

namespace MiteNia.Paie.Dal.Dao.Enum
{
    public enum RegularizationTypeEnumDao
    {
        Annual=0,
        Monthly=1
    }
}
