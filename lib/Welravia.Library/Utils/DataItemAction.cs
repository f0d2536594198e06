namespace Welravia.Library.Utils
{
    /// <summary>
    /// The actions an editor sends for a data item; the member name is the action text.
    /// </summary>
    public enum DataItemAction
    {
        load,
        add_new,
        edit_field_data,
        list_item_dismiss,
        list_item_restore,
        list_item_delete
    }
}
