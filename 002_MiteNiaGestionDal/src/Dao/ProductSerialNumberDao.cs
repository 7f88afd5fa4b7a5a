namespace MiteNia.Gestion.Dal.Dao
{
    /// <summary>
    /// A serial number registered for a product; Number is the one looked up, NumberReference the
    /// reference it was entered under.
    /// </summary>
    public class ProductSerialNumberDao
    {
        public int Id { get; set; }
        public string Number { get; set; }
        public string NumberReference { get; set; }
        public int ProductId { get; set; }
    }
}
