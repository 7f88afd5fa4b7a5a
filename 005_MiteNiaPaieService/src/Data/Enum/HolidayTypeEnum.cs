/*
 * Whole-day, morning or afternoon holiday types numbered 1 to 3, without data contract attributes.
 */
namespace MiteNia.Paie.Service.Data.Enum
{
    public enum HolidayTypeEnum
    {
        WholeDay = 1,

        Morning = 2,

        Afternoon = 3
    }
}
