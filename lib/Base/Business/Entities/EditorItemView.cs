namespace Base.Business.Entities
{
    /// <summary>
    /// A view (tab) of an editor item as the client renders it: its fields, the model it edits and that model's key.
    /// </summary>
    public class EditorItemView
    {
        /// <summary>Name of the view.</summary>
        public string Name { get; set; }

        /// <summary>Title shown for the view.</summary>
        public string Title { get; set; }

        /// <summary>The fields to render (CEditorRenderFields).</summary>
        public object Fields { get; set; }

        /// <summary>Name of the entity type the view edits.</summary>
        public string Model { get; set; }

        /// <summary>Property path of the entity's key.</summary>
        public string PK { get; set; }

        /// <summary>Settings of the view's rows (commands, confirmation text, ...).</summary>
        public object RowContentSetting { get; set; }

        public EditorItemView(string Name, string Title, object Fields = null, string Model = null, string PK = null, object RowContentSetting = null)
        {
            this.Name = Name;
            this.Title = Title;
            this.Fields = Fields;
            this.Model = Model;
            this.PK = PK;
            this.RowContentSetting = RowContentSetting;
        }
    }
}
