using System;
using System.Runtime.Serialization;
using Base.Business.Entities;

namespace Base.Business.Entities
{
    /// <summary>
    /// A property (input or result) of a model.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEModelProperty
    {
        [DataMember]
        public int ModelPropertyID { get; set; }

        [DataMember]
        public string ModelID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int? ReferenceRangeStart { get; set; }

        [DataMember]
        public int? ReferenceRangeEnd { get; set; }
    }

    /// <summary>
    /// List of CEModelProperty.
    /// </summary>
    [Serializable]
    public class CEModelPropertys : CEntityListBase<CEModelProperty>
    {
    }

    /// <summary>
    /// Columns of CEModelProperty, for sorting and filtering.
    /// </summary>
    public enum enColModelProperty
    {
        None,
        ModelPropertyID,
        ModelID,
        Name,
        ReferenceRangeStart,
        ReferenceRangeEnd
    }
}

namespace Base.Service.Client
{
    /// <summary>
    /// Client of the "ModelProperty" table.
    /// </summary>
    public class CSCModelProperty : CSCBase<CSCModelProperty, CEModelProperty, CEModelPropertys, enColModelProperty>
    {
        /// <summary>The properties of a model (null: any), sorted and paged.</summary>
        public CEModelPropertys GetByForeignKey(string ModelID = null, enColModelProperty SortColumn = enColModelProperty.ModelPropertyID, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "ModelID", ModelID);
        }
    }
}
