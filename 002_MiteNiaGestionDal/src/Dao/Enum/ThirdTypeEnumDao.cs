/*
 * Two-level type, with Root at 0 as default and Sub at 1.
 */
using System;

namespace MiteNia.Gestion.Dal.Dao.Enum
{
	public enum ThirdTypeEnumDao
	{
		Root = 0,
		Sub = 1
	} 
}
