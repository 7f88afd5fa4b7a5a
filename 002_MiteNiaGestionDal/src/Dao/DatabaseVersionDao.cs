
/*
 * Holds one database version row: a number string, a backup path and an IsCurrent flag.
 */
namespace MiteNia.Gestion.Dal.Dao
{
    public class DatabaseVersionDao
    {
        public int Id { get; set; }
        public string Number { get; set; }
        public string BackupPath { get; set; }
        public bool IsCurrent { get; set; }
    }
}
