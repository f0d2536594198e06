/*
 * A serializable data contract describing how one field is rendered: whether it shows, its display
 * order, a note that may be HTML, and an editor render field with its options.
 */
using System;
using System.Runtime.Serialization;
using System.Web;

[Serializable()]
[DataContract]
public class CFieldRenderDetail
{
    [DataMember]
    public bool IsVisible { get; set; }
    [DataMember]
    public int DisplayOrder { get; set; }
    [DataMember]
    public string Note { get; set; }
    [DataMember]
    public bool IsNoteHTML { get; set; }
    [DataMember]
    public object EditorRenderFieldOptions { get; set; }

    [DataMember]
    public Controller.CEditorRenderField EditorRenderField { get; set; }

    /// <summary>
    /// The defaults leave the field hidden, at order zero, with no note and no editor.
    /// </summary>
    public CFieldRenderDetail() {
        this.IsVisible = false;
        this.DisplayOrder = 0;
        this.Note = null;
        this.IsNoteHTML = false;
        this.EditorRenderField = null;
        this.EditorRenderFieldOptions = null;
    }
}
