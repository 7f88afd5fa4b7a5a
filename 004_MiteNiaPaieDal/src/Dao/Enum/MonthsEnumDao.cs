namespace MiteNia.Paie.Dal.Dao.Enum
{
    /// <summary>
    /// Months of the year, January = 1; names match MonthsEnum of the service.
    /// </summary>
    public enum MonthsEnumDao
    {
        January = 1,
        February,
        March,
        April,
        May,
        June,
        July,
        August,
        September,
        October,
        November,
        December
    }
}
