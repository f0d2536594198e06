namespace Project947.Business.Entities
{
    /// <summary>
    /// Keys of the 947 Platform rows whose editor groups start with the short tab set (Value Messages, Claims).
    /// </summary>
    public enum enPlatform
    {
        CPPP = 1,
        CPPS = 2
    }
}
