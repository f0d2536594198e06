using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Base.Service.Client;
using Project895.Business.Entities;

namespace Project895.Business.Entities
{
    /// <summary>
    /// Clinical end point results are measured for.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEEndPoint895
    {
        [DataMember]
        public int EndPointID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Note { get; set; }

        [DataMember]
        public int ChartTypeID { get; set; }

        [DataMember]
        public string BannerHex { get; set; }

        [DataMember]
        public int? DisplayOrder { get; set; }

        /// <summary>
        /// End points the code refers to.
        /// </summary>
        public enum enCEEndPoint
        {
            AbsoluteNeutrophilsGrade4 = 1
        }
    }

    /// <summary>
    /// CEEndPoint895 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEEndPoint895_JSON : CEEndPoint895
    {
    }

    /// <summary>
    /// List of CEEndPoint895.
    /// </summary>
    [Serializable]
    public class CEEndPoint895s : CEntityListBase<CEEndPoint895>
    {
    }

    /// <summary>
    /// Columns of CEEndPoint895, for sorting and filtering.
    /// </summary>
    public enum enColEndPoint895
    {
        None,
        EndPointID,
        Name,
        Note,
        ChartTypeID,
        BannerHex,
        DisplayOrder,
        AllMinus895Specific
    }
}

namespace Project895.Service.Client
{
    /// <summary>
    /// Client of the "EndPoint895" table.
    /// </summary>
    public class CSCEndPoint895 : CSCBase<CSCEndPoint895, CEEndPoint895, CEEndPoint895s, enColEndPoint895>
    {
        /// <summary>The row with this key, or null.</summary>
        public CEEndPoint895 GetByPrimaryKey(int EndPointID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(EndPointID, DeepLoad);
        }

        /// <summary>The end points of a chart type (0: any) and name (null: any), sorted and paged.</summary>
        public CEEndPoint895s GetByForeignKey(int ChartTypeID = 0, string Name = null, enColEndPoint895 SortColumn = enColEndPoint895.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "ChartTypeID", ChartTypeID, "Name", Name);
        }

        /// <summary>Inserts or updates the row; returns it with its key.</summary>
        public CEEndPoint895 Save(CEAppSettings appSettings, CEEndPoint895 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }

        /// <summary>Deletes the rows; refuses (InvalidOperationException) a end point that studies use.</summary>
        public void Delete(CEAppSettings appSettings, CEEndPoint895s items)
        {
            foreach (CEEndPoint895 item in items)
            {
                if (Convert.ToInt32(ScalarBase("SELECT (SELECT COUNT(*) FROM \"StudyEndPoint895\" WHERE \"EndPointID\" = @p0) + (SELECT COUNT(*) FROM \"StudyProductResult895\" WHERE \"EndPointID\" = @p0)", item.EndPointID)) > 0)
                {
                    throw new InvalidOperationException(string.Format("The end point \"{0}\" is used by one or more studies and cannot be deleted.", item.Name));
                }
                DeleteBase(item);
            }
        }
    }
}
