using System;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;
using Project969.Business.Entities;

namespace Project969.Business.Entities
{
    /// <summary>
    /// A model property (at a reference index) listed in a model section, with the property's display name.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEModelSectionProperty969
    {
        [DataMember]
        public int ModelSectionPropertyID { get; set; }

        [DataMember]
        public int SectionID { get; set; }

        [DataMember]
        public int ModelPropertyID { get; set; }

        [DataMember]
        public int ReferenceIndex { get; set; }

        /// <summary>Display name of the model property (looked up, not stored).</summary>
        [DataMember]
        public string ModelPropertyIDName { get; private set; }

        /// <summary>Sets the display name of the model property.</summary>
        public void SetModelPropertyIDName(string modelPropertyIDName)
        {
            ModelPropertyIDName = modelPropertyIDName;
        }

        /// <summary>A copy of this item.</summary>
        public CEModelSectionProperty969 CloneItem()
        {
            return (CEModelSectionProperty969)MemberwiseClone();
        }
    }

    /// <summary>
    /// List of CEModelSectionProperty969.
    /// </summary>
    [Serializable]
    public class CEModelSectionProperty969s : CEntityListBase<CEModelSectionProperty969>
    {
    }

    /// <summary>
    /// Columns of CEModelSectionProperty969, for sorting and filtering.
    /// </summary>
    public enum enColModelSectionProperty969
    {
        None,
        ModelSectionPropertyID,
        SectionID,
        ModelPropertyID,
        ReferenceIndex
    }

    /// <summary>
    /// Extra columns of CEModelSectionProperty969 lists.
    /// </summary>
    public enum enColModelSectionProperty969Ext
    {
        ModelPropertyIDName
    }
}

namespace Project969.Service.Client
{
    /// <summary>
    /// Client of the "ModelSectionProperty969" table.
    /// </summary>
    public class CSCModelSectionProperty969 : CSCBase<CSCModelSectionProperty969, CEModelSectionProperty969, CEModelSectionProperty969s, enColModelSectionProperty969>
    {
        /// <summary>The properties of the filters (0: any), in key order, paged.</summary>
        public CEModelSectionProperty969s GetByForeignKey(int SectionID = 0, int ModelPropertyID = 0, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(enColModelSectionProperty969.ModelSectionPropertyID, SortAscending, PageSize, PageNum, "SectionID", SectionID, "ModelPropertyID", ModelPropertyID);
        }
    }
}
