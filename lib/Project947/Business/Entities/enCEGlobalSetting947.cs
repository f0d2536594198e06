namespace Project947.Business.Entities
{
    /// <summary>
    /// Keys of the global settings.
    /// </summary>
    public enum enCEGlobalSetting947
    {
        None = 0
    }
}
