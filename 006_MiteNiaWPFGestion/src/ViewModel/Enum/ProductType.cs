namespace MiteNia.WPF.Gestion.ViewModel.Enum
{
    /// <summary>
    /// Product kind searched by category: merchandise is the standard category
    /// (ProductCategoryEnum.Standard).
    /// </summary>
    public enum ProductType
    {
        Merchendise = 0
    }
}
