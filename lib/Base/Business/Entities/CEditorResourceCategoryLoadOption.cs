using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Base.Business.Entities
{
    /// <summary>
    /// How a resource category is deep-loaded: filters and sorting of its children, and the methods a project may
    /// supply to load its resources and files (null = the standard query).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEditorResourceCategoryLoadOption
    {
        /// <summary>Platform of the children; 0 = any.</summary>
        [DataMember]
        public int FilterPlatformID { get; set; }

        /// <summary>Whether to filter the children by the user's roles; -1 = no filter.</summary>
        [DataMember]
        public int IsFilterRoleID { get; set; }

        [DataMember]
        public enColEditorResourceCategoryFile SortResourceCategoryFile { get; set; }

        [DataMember]
        public bool SortResourceCategoryFileASC { get; set; }

        [XmlIgnore]
        public CMethodAction<CEEditorResources> MethodEditorResourceList { get; set; }

        [XmlIgnore]
        public CMethodAction<CEEditorResourceCategoryFiles> MethodEditorResourceCategoryFileList { get; set; }

        public CEditorResourceCategoryLoadOption()
        {
            this.FilterPlatformID = 0;
            this.IsFilterRoleID = -1;
            this.SortResourceCategoryFileASC = true;
        }
    }
}
