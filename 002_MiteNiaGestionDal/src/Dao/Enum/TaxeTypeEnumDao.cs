/*
 * Tax kind, Rate at 0 or Amount at 1; Rate is the default.
 */
using System;

namespace MiteNia.Gestion.Dal.Dao.Enum
{
	public enum TaxeTypeEnumDao
	{
		Rate = 0,
		Amount = 1
	} 

}
