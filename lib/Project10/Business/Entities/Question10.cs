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
    /// Question of an access plan project (project 10).
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEQuestion10
    {
        [DataMember]
        public int QuestionID { get; set; }

        [DataMember]
        public string LogoFilePath { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int SectionID { get; set; }

        [DataMember]
        public int GeneralCountryID { get; set; }

        [DataMember]
        public int AnswerID { get; set; }

        [DataMember]
        public string FileExt { get; set; }

        [DataMember]
        public int AccessPlanID { get; set; }

        [DataMember]
        public int UserID { get; set; }

        [DataMember]
        public bool IsFAQ { get; set; }
    }

    /// <summary>
    /// CEQuestion10 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEQuestion10_JSON : CEQuestion10
    {
    }

    /// <summary>
    /// List of CEQuestion10.
    /// </summary>
    [Serializable]
    public class CEQuestion10s : CEntityListBase<CEQuestion10>
    {
    }

    /// <summary>
    /// Columns of CEQuestion10, for sorting and filtering.
    /// </summary>
    public enum enColQuestion10
    {
        None,
        QuestionID,
        LogoFilePath,
        Name,
        SectionID,
        GeneralCountryID,
        AnswerID,
        FileExt,
        AccessPlanID,
        UserID,
        IsFAQ
    }

    /// <summary>
    /// Extra columns of CEQuestion10 lists (none so far).
    /// </summary>
    public enum enColQuestion10Ext
    {
    }
}

namespace Project10.Service.Client
{
    /// <summary>
    /// Client of the "Question10" table.
    /// </summary>
    public class CSCQuestion10 : CSCBase<CSCQuestion10, CEQuestion10, CEQuestion10s, enColQuestion10>
    {
        /// <summary>The questions that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEQuestion10s GetByForeignKey(int AccessPlanID = 0, int? SectionID = null, int UserID = 0, int? GeneralCountryID = null, int IsFAQ = -1, enColQuestion10 SortColumn = enColQuestion10.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "AccessPlanID", AccessPlanID, "SectionID", SectionID, "UserID", UserID, "GeneralCountryID", GeneralCountryID, "IsFAQ", IsFAQ < 0 ? null : (object)(IsFAQ == 1));
        }

        /// <summary>The question with this key, or null.</summary>
        public CEQuestion10 GetByPrimaryKey(int QuestionID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(QuestionID, DeepLoad);
        }

        /// <summary>Inserts or updates the question; returns it with its key.</summary>
        public CEQuestion10 Save(CEAppSettings appSettings, CEQuestion10 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }

        /// <summary>Deletes the questions.</summary>
        public void Delete(CEAppSettings appSettings, CEQuestion10s items)
        {
            foreach (CEQuestion10 item in items)
            {
                DeleteBase(item);
            }
        }


        /// <summary>The questions; with IsFilterUser 1 only those the user (FilterUserID) asked and the FAQs.</summary>
        public CEQuestion10s GetAllByUserFilter(int FilterUserID, int IsFilterUser)
        {
            CEQuestion10s all = GetAll();
            return IsFilterUser == 1 ? PageBase(all.Where(o => o.IsFAQ || o.UserID == FilterUserID), 0, 0) : all;
        }
    }
}
