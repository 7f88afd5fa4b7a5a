
/*
 * Holds one currency row with its name, code and symbol as strings.
 */
namespace MiteNia.Gestion.Dal.Dao
{
    public class CurrencyDao
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Code { get; set; }
        public string Symbol { get; set; }
    }
}
