using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Base.Business.Entities;
using Project947.Business.Entities;
using Base.Service.Client;

namespace Project947.Business.Entities
{
    /// <summary>
    /// StakeholderType947
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEStakeholderType947
    {
        [DataMember]
        public int StakeholderTypeID { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public bool IsPredefined { get; set; }

        [DataMember]
        public string StakeholderTypeDisplayOrdinal { get; set; }
    }

    /// <summary>
    /// List of CEStakeholderType947.
    /// </summary>
    [Serializable]
    public class CEStakeholderType947s : CEntityListBase<CEStakeholderType947>
    {
    }

    /// <summary>
    /// Columns of CEStakeholderType947, for sorting and filtering.
    /// </summary>
    public enum enColStakeholderType947
    {
        None,
        StakeholderTypeID,
        Name,
        IsPredefined,
        StakeholderTypeDisplayOrdinal
    }
}

namespace Project947.Service.Client
{
    /// <summary>
    /// Client of the "StakeholderType947" table.
    /// </summary>
    public class CSCStakeholderType947 : CSCBase<CSCStakeholderType947, CEStakeholderType947, CEStakeholderType947s, enColStakeholderType947>
    {
        /// <summary>The row with this key, or null.</summary>
        public CEStakeholderType947 GetByPrimaryKey(int StakeholderTypeID, bool DeepLoad = false)
        {
            return GetByPrimaryKeyBase(StakeholderTypeID, DeepLoad);
        }
        /// <summary>Inserts or updates the item; returns it with its key.</summary>
        public CEStakeholderType947 Save(CEAppSettings appSettings, CEStakeholderType947 item, string comment = "", bool deepSave = false)
        {
            return SaveBase(item, deepSave);
        }
        /// <summary>Deletes the item; true when it was there.</summary>
        public bool Delete(CEAppSettings appSettings, CEStakeholderType947 item)
        {
            return DeleteBase(item);
        }
        /// <summary>
        /// The stakeholder types (-1 or null: any): used by stakeholders with maps or engagement plans, used in the country
        /// (0: any), predefined ones included (1) or not (0), name holding the search; sorted and paged.
        /// </summary>
        public CEStakeholderType947s GetByForeignKey(int IsFilterHasStakeholderMap = -1, int IsFilterHasEngagementPlan = -1, int FilterStakeholderCountry = 0, int IncludePredefinedOptions = -1, string Search = null, enColStakeholderType947 SortColumn = enColStakeholderType947.Name, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            CEStakeholderType947s all = GetByForeignKeyBase(SortColumn, SortAscending, 0, 0);
            CEStakeholder947s stakeholders = CSCStakeholder947.Instance().GetByForeignKey(FilterStakeholderCountry);
            return PageBase(all.Where(o => (string.IsNullOrEmpty(Search) || Contains(o.Name, Search))
                && (IncludePredefinedOptions != 0 || !o.IsPredefined)
                && (IsFilterHasEngagementPlan != 1 || stakeholders.Any(s => s.StakeholderTypeID == o.StakeholderTypeID && s.HasEngagementPlan))
                && (IsFilterHasStakeholderMap != 1 || stakeholders.Any(s => s.StakeholderTypeID == o.StakeholderTypeID && CSCStakeholderMap947.Instance().GetByForeignKey(s.StakeholderID).Count > 0))
                && (FilterStakeholderCountry == 0 || (o.IsPredefined && IncludePredefinedOptions == 1) || stakeholders.Any(s => s.StakeholderTypeID == o.StakeholderTypeID))), PageSize, PageNum);
        }
    }
}
