namespace Project947.Business.Entities
{
    /// <summary>
    /// Outcomes of adding a product.
    /// </summary>
    public enum enCProductAddResultType947
    {
        None,
        ExistingProduct,
        NewProduct,
        AddNewTemopraryProduct
    }
}
