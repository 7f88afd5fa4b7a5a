/*
 * Two-valued action flag, with Add as 0 and Sub as 1.
 */
using System;

namespace MiteNia.Gestion.Dal.Dao.Enum
{
	public enum ActionEnumDao
	{
		Add = 0,
		Sub = 1
	} 

}
