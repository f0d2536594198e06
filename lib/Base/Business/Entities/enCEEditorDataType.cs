namespace Base.Business.Entities
{
    /// <summary>
    /// The editor control of a field (CEditorRenderField.EditorDataTypeID). Second names are aliases that callers use.
    /// </summary>
    public enum enCEEditorDataType
    {
        TextBox = 0,
        TextField = TextBox,
        Text = TextBox,
        String = TextBox,
        entChar = TextBox,
        Html = 1,
        RichTextEditor = Html,
        Editor = Html,
        entEditorProgramming = Html,
        MultilineTextBox = 2,
        Date = 3,
        entDate = Date,
        entCheckbox = 4,
        Dropdown = 5,
        DropDownList = Dropdown,
        DropdownField = Dropdown,
        Select = Dropdown,
        entLookup = Dropdown,
        MultiPickList = 6,
        m2m = MultiPickList,
        ListBoxPopup = MultiPickList,
        DateTime = 7,
        DateTimeOffset = DateTime,
        /// <summary>A date time shown as a label.</summary>
        DateTimeDate = 8,
        /// <summary>A read-only label.</summary>
        RedOnlyLabel = 9,
        HtmlSummary = 10,
        Search = 11,
        TEXT_BUBBLE = 12,
        Button = 13,
        CheckBoxLabel = 14,
        entNumber = 15,
        entLinked = 16,
        entConstant = 17,
        entUserProfile = 18,
        entLanguage = 19,
        ExportOnlyFieldLabel = 20,
        /// <summary>A section rendered by a user control, in the editor and the export.</summary>
        ExportSection = 100,
        /// <summary>A section rendered by a user control in the export only.</summary>
        ExportOnlySection = 101
    }
}
