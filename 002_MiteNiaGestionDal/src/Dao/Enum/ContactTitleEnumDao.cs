/*
 * Contact titles; NONE is 0, which is the value an unset field holds.
 */
using System;

namespace MiteNia.Gestion.Dal.Dao.Enum
{
	public enum ContactTitleEnumDao
	{
        NONE = 0,
        Mr = 1,
        Ms = 2,
        PROFFESOR = 3,
        DOCTOR = 4,
        DIRECTOR = 5
	} 

}
