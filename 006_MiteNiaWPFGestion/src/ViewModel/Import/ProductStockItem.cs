namespace MiteNia.WPF.Gestion.ViewModel.Import
{
    /// <summary>
    /// One line of a stock-count sheet: the product found by its reference (Exist), the stock the
    /// system holds (PermanentStock) and the stock counted (ReelStock).
    /// </summary>
    public class ProductStockItem
    {
        public bool Exist { get; set; }
        public int Id { get; set; }
        public string InternalReference { get; set; }
        public string Designation { get; set; }
        public string FamilyName { get; set; }
        public string Observation { get; set; }
        public double Cmup { get; set; }
        public double WithoutTaxUnitPrice { get; set; }
        public double PermanentStock { get; set; }
        public double ReelStock { get; set; }
    }
}
