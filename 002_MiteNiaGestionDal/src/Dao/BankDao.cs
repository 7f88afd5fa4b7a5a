
/*
 * Plain settable holder for a bank row: key, name and alias.
 */
namespace MiteNia.Gestion.Dal.Dao
{
    public class BankDao
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Alias { get; set; }
    }
}
