/*
 * Product category; Standard is 0 and the default, while Customized is 1.
 */
using System;

namespace MiteNia.Gestion.Dal.Dao.Enum
{
	public enum ProductCategoryEnumDao
	{
		Standard = 0,
		Customized = 1
	} 

}
