namespace MiteNia.Gestion.Dal.Dao
{
    /// <summary>
    /// Warehouse record with address and contact details; every field is a plain string except the
    /// numeric identifiers and the default flag.
    /// </summary>
    public class WarehouseDao
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Responsable { get; set; }
        public string AddressLine1 { get; set; }
        public string AddressLine2 { get; set; }
        public string City { get; set; }
        public string Zip { get; set; }
        public string Country { get; set; }
        public string Phone { get; set; }
        public string Mobile { get; set; }
        public string Fax { get; set; }
        public string Email { get; set; }
        public bool IsDefault { get; set; }
        public int CompanyId { get; set; }
    }
}
