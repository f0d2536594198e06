using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;
using Project10.Business.Entities;

namespace Project10.Business.Entities
{
    /// <summary>
    /// Answer of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEAnswer10
    {
        [DataMember]
        public int AnswerID { get; set; }

        [DataMember]
        public string Answer { get; set; }

        [DataMember]
        public string AttachmentFilePath { get; set; }

        [DataMember]
        public string FileExt { get; set; }

        [DataMember]
        public string FileOriginalName { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int CategoryID { get; set; }

        [DataMember]
        public string QuestionIDName { get; set; }

        [DataMember]
        public int QuestionID { get; set; }

        [DataMember]
        public int UserID { get; set; }

        [DataMember]
        public int CategorySectionID { get; set; }

        [DataMember]
        public bool IsNoCategory { get; set; }
    }

    /// <summary>
    /// CEAnswer10 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEAnswer10_JSON : CEAnswer10
    {
    }

    /// <summary>
    /// List of CEAnswer10.
    /// </summary>
    [Serializable]
    public class CEAnswer10s : CEntityListBase<CEAnswer10>
    {
    }

    /// <summary>
    /// Columns of CEAnswer10, for sorting and filtering.
    /// </summary>
    public enum enColAnswer10
    {
        None,
        AnswerID,
        Answer,
        AttachmentFilePath,
        FileExt,
        FileOriginalName,
        Name,
        CategoryID,
        QuestionIDName,
        QuestionID,
        UserID,
        CategorySectionID,
        IsNoCategory
    }

    /// <summary>
    /// Extra columns of CEAnswer10 lists (none so far).
    /// </summary>
    public enum enColAnswer10Ext
    {
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "Answer10" table.
    /// </summary>
    public class CSCAnswer10 : CSCBase<CSCAnswer10, CEAnswer10, CEAnswer10s, enColAnswer10>
    {
        /// <summary>The answers that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEAnswer10s GetByForeignKey(int QuestionID = 0, int? CategoryID = null, int UserID = 0, int CategorySectionID = 0, int IsIncludeFAQ = -1, int IsNoCategory = -1, enColAnswer10 SortColumn = enColAnswer10.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "QuestionID", QuestionID, "CategoryID", CategoryID, "UserID", UserID, "CategorySectionID", CategorySectionID, "IsNoCategory", IsNoCategory < 0 ? null : (object)(IsNoCategory == 1));
        }

        /// <summary>The answer with this key, or null.</summary>
        public CEAnswer10 GetByPrimaryKey(int AnswerID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(AnswerID, DeepLoad);
        }

        /// <summary>Inserts or updates the answer; returns it with its key.</summary>
        public CEAnswer10 Save(CEAppSettings appSettings, CEAnswer10 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }

        /// <summary>Deletes the answers.</summary>
        public void Delete(CEAppSettings appSettings, CEAnswer10s items)
        {
            foreach (CEAnswer10 item in items)
            {
                DeleteBase(item);
            }
        }
    }
}
