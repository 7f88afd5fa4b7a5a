/*
 * Movement directions start at 1, so a default zero matches no member.
 */
using System;

namespace MiteNia.Gestion.Dal.Dao.Enum
{
    public enum MovementTypeEnumDao
    {
        In = 1,
        Out = 2,
        Internal = 3,
    }


    
}
