/*
 * Order model choice; UP_WT_TAV is 0 and so is the default.
 */
using System;

namespace MiteNia.Gestion.Dal.Dao.Enum
{
    public enum OrderModelEnumDao
    {
        UP_WT_TAV = 0,
        UP_WT_TAV_TTC = 1,
        CUSTOM = 2,
       
    }

}
