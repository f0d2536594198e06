namespace Project932.Business.Service
{
    /// <summary>
    /// Business service of project 932, the entity layer handler of its application settings; it handles no entity
    /// layer event of its own.
    /// </summary>
    public class CSProject932
    {
    }
}
