namespace Project947.Business.Entities
{
    /// <summary>
    /// Keys of the product types.
    /// </summary>
    public enum enCEProductType947
    {
        None = 0
    }
}
