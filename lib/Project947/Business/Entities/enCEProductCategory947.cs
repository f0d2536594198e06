namespace Project947.Business.Entities
{
    /// <summary>
    /// Keys of the product categories.
    /// </summary>
    public enum enCEProductCategory947
    {
        None = 0
    }
}
