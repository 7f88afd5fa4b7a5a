/*
 * Third-party family starts at 1, so a zero default names no member.
 */
using System;

namespace MiteNia.Gestion.Dal.Dao.Enum
{
	public enum ThirdPartyFamilyTypeEnumDao
	{
		CUSTOMER = 1,
		SUPPLIER = 2
	} 

}
