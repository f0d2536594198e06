using System;
using System.Runtime.Serialization;
using Base.Business.Entities;

namespace Base.Business.Entities
{
    /// <summary>
    /// Badge of a claim.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEBadge
    {
        [DataMember]
        public int BadgeID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public bool IsClaimGroup { get; set; }
    }

    /// <summary>
    /// List of CEBadge.
    /// </summary>
    [Serializable]
    public class CEBadges : CEntityListBase<CEBadge>
    {
    }

    /// <summary>
    /// Columns of CEBadge.
    /// </summary>
    public enum enColBadge
    {
        None,
        BadgeID,
        Name,
        IsClaimGroup,
        NameASC
    }
}

namespace Base.Service.Client
{
    /// <summary>
    /// Client of the "Badge" table.
    /// </summary>
    public class CSCBadge : CSCBase<CSCBadge, CEBadge, CEBadges, enColBadge>
    {
        /// <summary>The rows that match the filters (0, -1 or null: any), sorted and paged.</summary>
        public CEBadges GetByForeignKey(int IsClaimGroup = -1, enColBadge SortColumn = enColBadge.NameASC, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            return GetByForeignKeyBase(SortColumn, SortAscending, PageSize, PageNum, "IsClaimGroup", IsClaimGroup < 0 ? null : (object)(IsClaimGroup == 1));
        }
    }
}
