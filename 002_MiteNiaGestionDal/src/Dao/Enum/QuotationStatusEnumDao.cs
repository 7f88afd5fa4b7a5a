/*
 * Quotation status; Edited is 0, so default values start as Edited.
 */
using System;

namespace MiteNia.Gestion.Dal.Dao.Enum
{
	public enum QuotationStatusEnumDao
	{
		Edited = 0,
		Accepted = 1,
		Rejected = 2
	} 

}
