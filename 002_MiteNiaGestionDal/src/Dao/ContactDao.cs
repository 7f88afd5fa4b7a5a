
/*
 * Holds one contact person row; TitleId, CustomerId and SupplierId are nullable keys, and each may
 * be left null.
 */
namespace MiteNia.Gestion.Dal.Dao
{
    public class ContactDao
    {
        public int Id { get; set; }
        public int? TitleId { get; set; }
        public string Name { get; set; }
        public string Function { get; set; }
        public string Mobile { get; set; }
        public string Email { get; set; }
        public int? CustomerId { get; set; }
        public int? SupplierId { get; set; }
        public string Fax { get; set; }

        public string Phone { get; set; }
    }
}
