namespace Welravia.Library.Utils
{
    /// <summary>
    /// The data mode actions passed to a save; the member name is the action text.
    /// </summary>
    public enum DataModeAction
    {
        save
    }
}
