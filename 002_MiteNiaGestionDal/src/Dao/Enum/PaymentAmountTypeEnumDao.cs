/*
 * Payment amount mode; Auto is 0, so unset values default to Auto.
 */
using System;

namespace MiteNia.Gestion.Dal.Dao.Enum
{
	public enum PaymentAmountTypeEnumDao
	{
		Auto = 0,
		Custom = 1
	} 

}
