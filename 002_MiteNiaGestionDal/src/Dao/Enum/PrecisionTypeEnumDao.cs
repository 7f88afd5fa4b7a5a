/*
 * Precision choice; member Two has value 0 and Three has 1.
 */
using System;

namespace MiteNia.Gestion.Dal.Dao.Enum
{
	public enum PrecisionTypeEnumDao
	{
		Two = 0,
		Three = 1
	} 
}
