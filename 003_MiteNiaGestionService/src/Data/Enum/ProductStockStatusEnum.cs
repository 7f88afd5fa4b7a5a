namespace MiteNia.Gestion.Service.Data.Enum
{
    /// <summary>
    /// Stock state filter of the product search (ProductSearchCriteria.StockState), as the
    /// program's stock state list numbers them; GeneratedByUI selects every product whose stock
    /// is managed, for the recalculation the program starts.
    /// </summary>
    public enum ProductStockStatusEnum
    {
        Normal = 0,
        Alert = 1,
        UnderMin = 2,
        NotManaged = 3,
        GeneratedByUI = 4
    }
}
