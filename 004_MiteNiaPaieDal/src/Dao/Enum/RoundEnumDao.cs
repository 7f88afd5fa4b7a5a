/*
 * Rounding choices whose numeric values match the numbers in their names, from 5 to 500. None is
 * zero.
 */
using MiteNia.Paie.Dal.Interface;
using System;


namespace MiteNia.Paie.Dal.Dao.Enum
{
    public enum RoundEnumDao
    {
        None = 0,
        Round005 =5,
        Round010=10,
        Round020=20,
        Round050=50,
        Round100=100,
        Round500=500
    }
}
