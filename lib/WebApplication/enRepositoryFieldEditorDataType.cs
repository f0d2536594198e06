namespace WebApplication
{
    /// <summary>
    /// The editor control of a repository field (CERepositoryField.EditorDataTypeID).
    /// </summary>
    public enum enRepositoryFieldEditorDataType
    {
        Text = 1,
        TextArea = 2,
        NumericIDLookupInt = 3
    }
}
