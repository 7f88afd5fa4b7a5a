
/*
 * Flat property holder for a commercial's contact data, with the address kept inline as five
 * string fields rather than as a separate address object.
 */
namespace MiteNia.Gestion.Dal.Dao
{
    public class CommercialDao
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Phone { get; set; }
        public string Mobile { get; set; }
        public string Fax { get; set; }
        public string Email { get; set; }
        public string Observation { get; set; }
        public int CompanyId { get; set; }
        public string AdresseLine1 { get; set; }
        public string AdresseLine2 { get; set; }
        public string Zip { get; set; }
        public string City { get; set; }
        public string Country { get; set; }
        /// <summary>
        /// Nullable, unlike CompanyId, so a commercial may carry no commission key.
        /// </summary>
        public int? CommissionId { get; set; }
    }
}
