namespace MiteNia.Gestion.Dal.Dao
{
    /// <summary>
    /// Warehouse record with address and contact details; every field is a plain string except the
    /// numeric identifier.
    /// </summary>
    public class EntrepotDao
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public string Responsable { get; set; }
        public string Adresse { get; set; }
        public string City { get; set; }
        public string CodePostal { get; set; }
        public string Pays { get; set; }
        public string Tel { get; set; }
        public string Fax { get; set; }
    }
}
