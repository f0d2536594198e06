namespace Welravia.Library.Utils
{
    /// <summary>
    /// The control a property is edited with in quick edit, where its data format alone does not choose it.
    /// </summary>
    public enum enCDataQuickEditControlType
    {
        ColorPicker
    }
}
