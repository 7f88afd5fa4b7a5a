/*
 * Address kinds; ALL is 0, so an unset field reads ALL.
 */
using System;

namespace MiteNia.Gestion.Dal.Dao.Enum
{
	public enum AddressTypeEnumDao
	{
        ALL = 0,
        BILLING = 1,
        SHIPPING = 2
	} 
}
