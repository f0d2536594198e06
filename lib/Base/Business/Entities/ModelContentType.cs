using System;
using System.Runtime.Serialization;
using Base.Business.Entities;

namespace Base.Business.Entities
{
    /// <summary>
    /// A kind of model scenario content.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEModelContentType
    {
        [DataMember]
        public int ModelContentTypeID { get; set; }

        [DataMember]
        public string Name { get; set; }
    }

    /// <summary>
    /// List of CEModelContentType.
    /// </summary>
    [Serializable]
    public class CEModelContentTypes : CEntityListBase<CEModelContentType>
    {
    }

    /// <summary>
    /// Columns of CEModelContentType, for sorting and filtering.
    /// </summary>
    public enum enColModelContentType
    {
        ModelContentTypeID,
        Name
    }

    /// <summary>
    /// Kinds of model scenario content, for the front end.
    /// </summary>
    public enum enCEModelContentType
    {
        None = 0,
        Text = 1,
        JSON = 2
    }
}

namespace Base.Service.Client
{
    /// <summary>
    /// Client of the "ModelContentType" table.
    /// </summary>
    public class CSCModelContentType : CSCBase<CSCModelContentType, CEModelContentType, CEModelContentTypes, enColModelContentType>
    {
        /// <summary>All rows, sorted and paged.</summary>
        public CEModelContentTypes GetByForeignKey(enColModelContentType SortColumn = enColModelContentType.ModelContentTypeID, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum);
        }
    }
}
