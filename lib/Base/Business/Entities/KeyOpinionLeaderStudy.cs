/*
 * Serializable link between a KOL and a study, plus a client that lists such links. The rows come
 * either from the base query or, when a FilterID is given, from a direct SQL query limited to a
 * stored filter. In both cases the KOL name is then filled in from the full KOL list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;

namespace Base.Business.Entities
{
    /// <summary>
    /// Link of a KOL to a study.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEKeyOpinionLeaderStudy
    {
        [DataMember]
        public int KeyOpinionLeaderStudyID { get; set; }

        [DataMember]
        public int KeyOpinionLeaderID { get; set; }

        [DataMember]
        public int StudyID { get; set; }

        /// <summary>The KOL's name.</summary>
        [DataMember]
        public string KeyOpinionLeaderIDName { get; set; }
    }

    /// <summary>
    /// List of CEKeyOpinionLeaderStudy.
    /// </summary>
    [Serializable]
    public class CEKeyOpinionLeaderStudys : CEntityListBase<CEKeyOpinionLeaderStudy>
    {
    }

    /// <summary>
    /// Columns of CEKeyOpinionLeaderStudy.
    /// </summary>
    public enum enColKeyOpinionLeaderStudy
    {
        None,
        KeyOpinionLeaderStudyID,
        KeyOpinionLeaderID,
        StudyID,
        _All
    }
}

namespace Base.Service.Client
{
    /// <summary>
    /// Client of the "KeyOpinionLeaderStudy" table.
    /// </summary>
    public class CSCKeyOpinionLeaderStudy : CSCBase<CSCKeyOpinionLeaderStudy, CEKeyOpinionLeaderStudy, CEKeyOpinionLeaderStudys, enColKeyOpinionLeaderStudy>
    {
        /// <summary>The links of the KOL and study (0: any); with a FilterID only the studies saved under that temporary user filter.</summary>
        public CEKeyOpinionLeaderStudys GetByForeignKey(int KeyOpinionLeaderID = 0, int StudyID = 0, string FilterID = null, enColKeyOpinionLeaderStudy SortColumn = enColKeyOpinionLeaderStudy.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            CEKeyOpinionLeaderStudys retVal;
            // Without a FilterID, sorting and paging follow the arguments as usual.
            if (string.IsNullOrEmpty(FilterID))
            {
                retVal = GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "KeyOpinionLeaderID", KeyOpinionLeaderID, "StudyID", StudyID);
            }
            else
            {
                // The parameters @p0, @p1 and @p2 take KOLID, StudyID and FilterID; a zero ID
                // disables its test. Only studies whose ID appears as FilterValueNumeric for that
                // FilterID pass. This branch always orders by KeyOpinionLeaderStudyID, and
                // SortColumn, SortAscending, PageSize and PageNum have no effect.
                retVal = QueryBase("SELECT * FROM \"KeyOpinionLeaderStudy\" WHERE (@p0 = 0 OR \"KeyOpinionLeaderID\" = @p0) AND (@p1 = 0 OR \"StudyID\" = @p1)"
                    + " AND \"StudyID\" IN (SELECT \"FilterValueNumeric\" FROM \"EditorTempUserFilterValue\" WHERE \"FilterID\" = @p2) ORDER BY \"KeyOpinionLeaderStudyID\"",
                    KeyOpinionLeaderID, StudyID, FilterID);
            }

            // Loads every KOL once and maps ID to name, so each row is a dictionary lookup rather
            // than a query. ToDictionary throws if two KOLs share an ID.
            Dictionary<int, string> kolNames = CSCKeyOpinionLeader.Instance().GetAll().ToDictionary(o => o.KeyOpinionLeaderID, o => o.Name);
            foreach (CEKeyOpinionLeaderStudy item in retVal)
            {
                string name;
                // A row whose KOL is not in the list gets a null name.
                item.KeyOpinionLeaderIDName = kolNames.TryGetValue(item.KeyOpinionLeaderID, out name) ? name : null;
            }
            return retVal;
        }
    }
}
