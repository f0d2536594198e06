namespace Welravia.Web.Base
{
    /// <summary>
    /// A yes/no value of a grid filter, as the int the filters take (-1 there means "any").
    /// </summary>
    public enum enegridboolean
    {
        False = 0,
        True = 1
    }
}
