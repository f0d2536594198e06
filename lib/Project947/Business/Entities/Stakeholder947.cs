/*
 * Carries a stakeholder together with its child lists, and reads, saves and filters stakeholders.
 * GetByPrimaryKey reads the bare row and fills the country and type names. With DeepLoad it also
 * attaches badges, maps and files, the full value message and tool lists, and the subsets of those
 * two lists linked to this stakeholder. Save writes the row first; with deepSave it then replaces
 * every non-null child set, using the saved key as the parent. GetByForeignKey fetches unpaged
 * rows that match the column filters, narrows them in memory by region countries, temporary
 * selections, maps and files, and only then pages.
 */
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
    /// Stakeholder947
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEStakeholder947 : IStakeholderChildFileHandler
    {
        /// <summary>
        /// Save uses the saved item's StakeholderID as the parent key of every badge, map and link
        /// row it writes.
        /// </summary>
        [DataMember]
        public int StakeholderID { get; set; }

        [DataMember]
        public int CountryID { get; set; }

        /// <summary>
        /// GetByPrimaryKey overwrites this with the name it looks up in the country list for
        /// CountryID.
        /// </summary>
        [DataMember]
        public string CountryIDName { get; set; }

        [DataMember]
        public int StakeholderTypeID { get; set; }

        /// <summary>
        /// GetByPrimaryKey sets this to the matching stakeholder type's Name, or to null when no
        /// type has StakeholderTypeID.
        /// </summary>
        [DataMember]
        public string StakeholderTypeIDName { get; set; }

        /// <summary>
        /// GetByForeignKey passes its ClassificationID argument, null included, to the base query
        /// as the filter for this column.
        /// </summary>
        [DataMember]
        public int? ClassificationID { get; set; }

        /// <summary>
        /// The region filter in GetByForeignKey never compares this field; it keeps stakeholders
        /// whose CountryID belongs to the region's countries.
        /// </summary>
        [DataMember]
        public int RegionID { get; set; }

        [DataMember]
        public string Role { get; set; }

        [DataMember]
        public bool? Engaging { get; set; }

        [DataMember]
        public bool? Ready { get; set; }

        [DataMember]
        public string StakeholderInterest { get; set; }

        [DataMember]
        public string ValueProposition { get; set; }

        [DataMember]
        public string Tools { get; set; }

        [DataMember]
        public bool HasEngagementPlan { get; set; }

        [DataMember]
        public string DelimitedCategoryBadgeID { get; set; }

        [DataMember]
        public DateTime? DateAdded { get; set; }

        /// <summary>
        /// A null array makes Save keep the stored badges; an empty array makes it delete them all.
        /// </summary>
        [DataMember]
        public CEStakeholderCategoryBadge947[] StakeholderCategoryBadges { get; set; }

        /// <summary>
        /// Follows the same rule as the badges: null keeps the stored maps, and any array replaces
        /// them.
        /// </summary>
        [DataMember]
        public CEStakeholderMap947[] StakeholderMaps { get; set; }

        /// <summary>
        /// Filled only by a deep load; Save leaves stored files as they are, whatever this holds.
        /// </summary>
        [DataMember]
        public CEStakeholderFile947s StakeholderFiles { get; set; }

        /// <summary>
        /// A deep load fills this with the ValueMessagesAll entries whose ValueMessageID is linked;
        /// Save reads only each entry's ValueMessageID.
        /// </summary>
        [DataMember]
        public CEValueMessage947[] StakeholderValueMessages { get; set; }

        [DataMember]
        public CEMarketAccessTool947[] StakeholderMarketAccessTools { get; set; }

        /// <summary>
        /// Every value message, not only the linked ones, so the front end can show the choices;
        /// the linked subset is taken from this list.
        /// </summary>
        [DataMember]
        public CEValueMessage947s ValueMessagesAll { get; set; }

        [DataMember]
        public CEMarketAccessTool947s MarketAccessToolsAll { get; set; }

        /// <summary>
        /// Excluded from the data contract, so it is not carried with a serialized stakeholder and
        /// must be set wherever it is used.
        /// </summary>
        [IgnoreDataMember]
        public string BaseFilePath { get; set; }

        /// <summary>
        /// A delegate supplied at run time; being excluded from the data contract, it is not part
        /// of the serialized stakeholder.
        /// </summary>
        [IgnoreDataMember]
        public Func<IStakeholderChildFileHandler,string> ConstructParentBaseFolderPath { get; set; }

        /// <summary>
        /// Takes the file handler and one of its maps, and returns that map's file path.
        /// </summary>
        [IgnoreDataMember]
        public Func<IStakeholderChildFileHandler,CEStakeholderMap947,string> ConstructChildFilePath { get; set; }

        [DataMember]
        public int EngagementTypeID { get; set; }

        [DataMember]
        public int EngagingID { get; set; }

        [DataMember]
        public int ShouldEngageID { get; set; }

        [DataMember]
        public string DemographicsRoleDescription { get; set; }

        [DataMember]
        public string DemographicsBrandImportance { get; set; }

        [DataMember]
        public string DemographicsValueMessage { get; set; }

        [DataMember]
        public string DemographicsValueMessageNeeds { get; set; }
    }

    /// <summary>
    /// CEStakeholder947 as the front end posts it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CEStakeholder947_JSON : CEStakeholder947
    {
    }

    /// <summary>
    /// List of CEStakeholder947.
    /// </summary>
    [Serializable]
    public class CEStakeholder947s : CEntityListBase<CEStakeholder947>
    {
    }

    /// <summary>
    /// Columns of CEStakeholder947, for sorting and filtering.
    /// </summary>
    public enum enColStakeholder947
    {
        /// <summary>
        /// Members have implicit values counted from 0, so inserting one renumbers everything after
        /// it; CountryIDName comes last.
        /// </summary>
        None,
        StakeholderID,
        CountryID,
        StakeholderTypeID,
        ClassificationID,
        RegionID,
        Role,
        Engaging,
        Ready,
        StakeholderInterest,
        ValueProposition,
        Tools,
        HasEngagementPlan,
        DelimitedCategoryBadgeID,
        DateAdded,
        EngagementTypeID,
        EngagingID,
        ShouldEngageID,
        DemographicsRoleDescription,
        DemographicsBrandImportance,
        DemographicsValueMessage,
        DemographicsValueMessageNeeds,
        CountryIDName
    }

    /// <summary>
    /// Extra (computed) columns of CEStakeholder947 lists.
    /// </summary>
    public enum enColStakeholder947Ext
    {

    }
}

namespace Project947.Service.Client
{
    /// <summary>
    /// Client of the "Stakeholder947" table.
    /// </summary>
    public class CSCStakeholder947 : CSCBase<CSCStakeholder947, CEStakeholder947, CEStakeholder947s, enColStakeholder947>
    {
        /// <summary>The stakeholder with this key, or null; with its badges, maps, files, value messages and tools when DeepLoad.</summary>
        public CEStakeholder947 GetByPrimaryKey(int StakeholderID, bool DeepLoad = false)
        {
            // The base's deep load is bypassed with false, because this method attaches the
            // children itself below.
            CEStakeholder947 retVal = GetByPrimaryKeyBase(StakeholderID, false);
            if (retVal != null)
            {
                // Builds a dictionary of every country on each call; ToDictionary throws if two
                // countries share a CountryID.
                retVal.CountryIDName = CSCProject947.NameOf(CSCCountry947.Instance().GetAll().ToDictionary(o => o.CountryID, o => o.Name), retVal.CountryID);
                CEStakeholderType947 type = CSCStakeholderType947.Instance().GetByPrimaryKey(retVal.StakeholderTypeID);
                retVal.StakeholderTypeIDName = type == null ? null : type.Name;
            }
            // A missing stakeholder skips the deep load and returns null.
            if (retVal != null && DeepLoad)
            {
                // ToArray turns the returned lists into the array types these properties use.
                retVal.StakeholderCategoryBadges = CSCStakeholderCategoryBadge947.Instance().GetByForeignKey(StakeholderID).ToArray();
                retVal.StakeholderMaps = CSCStakeholderMap947.Instance().GetByForeignKey(StakeholderID).ToArray();
                retVal.StakeholderFiles = CSCStakeholderFile947.Instance().GetByForeignKey(StakeholderID);
                retVal.ValueMessagesAll = CSCValueMessage947.Instance().GetAll();
                retVal.MarketAccessToolsAll = CSCMarketAccessTool947.Instance().GetAll();
                // Reads the IDs linked to this stakeholder from the link tables, giving the table,
                // the key column and value, and the column to collect.
                HashSet<int> messages = CSCProject947.LinkedIDs("StakeholderValueMessage947", "StakeholderID", StakeholderID, "ValueMessageID");
                HashSet<int> tools = CSCProject947.LinkedIDs("StakeholderMarketAccessTool947", "StakeholderID", StakeholderID, "MarketAccessToolID");
                // The result keeps the order of ValueMessagesAll, and any linked ID with no
                // matching message is dropped.
                retVal.StakeholderValueMessages = retVal.ValueMessagesAll.Where(o => messages.Contains(o.ValueMessageID)).ToArray();
                retVal.StakeholderMarketAccessTools = retVal.MarketAccessToolsAll.Where(o => tools.Contains(o.MarketAccessToolID)).ToArray();
            }
            return retVal;
        }

        /// <summary>The stakeholder as GetByPrimaryKey gives it.</summary>
        public CEStakeholder947 GetByPrimaryKeyV2(int StakeholderID, bool DeepLoad = false)
        {
            // Same result as GetByPrimaryKey for the same arguments.
            return GetByPrimaryKey(StakeholderID, DeepLoad);
        }

        /// <summary>Inserts or updates the stakeholder; with deepSave also its badges, maps, value messages and tools (replacing the stored ones).</summary>
        public CEStakeholder947 Save(CEAppSettings appSettings, CEStakeholder947 item, string comment = "", bool deepSave = false)
        {
            // The row is saved without the base's deep save, so a new stakeholder has its key
            // before any child row needs it.
            CEStakeholder947 retVal = SaveBase(item, false);
            // If the save returns null, no child rows are written.
            if (retVal != null && deepSave)
            {
                // For example, an empty array deletes the stored badges and adds none, while null
                // leaves them untouched.
                if (item.StakeholderCategoryBadges != null)
                {
                    // Deleting the stored badges before saving the incoming ones means none of the
                    // new rows is removed, however the incoming keys were set.
                    CSCStakeholderCategoryBadge947.Instance().Delete(appSettings, CSCStakeholderCategoryBadge947.Instance().GetByForeignKey(retVal.StakeholderID));
                    foreach (CEStakeholderCategoryBadge947 badge in item.StakeholderCategoryBadges)
                    {
                        // This changes the caller's badge objects: the key is cleared and the
                        // parent key is replaced by the saved stakeholder's key.
                        badge.StakeholderCategoryBadgeID = 0;
                        badge.StakeholderID = retVal.StakeholderID;
                        CSCStakeholderCategoryBadge947.Instance().Save(appSettings, badge, comment);
                    }
                }
                if (item.StakeholderMaps != null)
                {
                    // Maps follow the same delete-then-insert pattern as badges, deleted one at a
                    // time.
                    CSCStakeholderMap947.Instance().GetByForeignKey(retVal.StakeholderID).ForEach(o => CSCStakeholderMap947.Instance().Delete(appSettings, o));
                    foreach (CEStakeholderMap947 map in item.StakeholderMaps)
                    {
                        map.StakeholderMapID = 0;
                        map.StakeholderID = retVal.StakeholderID;
                        CSCStakeholderMap947.Instance().Save(appSettings, map, comment);
                    }
                }
                // Only the ValueMessageID of each message is used, so any other fields the front
                // end sent are ignored.
                if (item.StakeholderValueMessages != null)
                {
                    CSCProject947.SetLinks("StakeholderValueMessage947", "StakeholderID", retVal.StakeholderID, "ValueMessageID", item.StakeholderValueMessages.Select(o => o.ValueMessageID));
                }
                if (item.StakeholderMarketAccessTools != null)
                {
                    CSCProject947.SetLinks("StakeholderMarketAccessTool947", "StakeholderID", retVal.StakeholderID, "MarketAccessToolID", item.StakeholderMarketAccessTools.Select(o => o.MarketAccessToolID));
                }
            }
            return retVal;
        }

        /// <summary>Saves the stakeholder as Save does.</summary>
        public CEStakeholder947 SaveV2(CEAppSettings appSettings, CEStakeholder947 item, string comment = "", bool deepSave = false)
        {
            // Behaves as Save does for the same arguments.
            return Save(appSettings, item, comment, deepSave);
        }
        /// <summary>Deletes the item; true when it was there.</summary>
        public bool Delete(CEAppSettings appSettings, CEStakeholder947 item)
        {
            // Removes the stakeholder row only; this method does not touch its badges, maps, files
            // or link rows.
            return DeleteBase(item);
        }
        /// <summary>
        /// The stakeholders that match the filters (0, -1 or null: any): country, type, franchise, engagement plan, maps, files,
        /// region (its countries, publicity, the user's primary country), the selections saved under the temporary filter
        /// (entity type 1 a category badge, any other the stakeholder, as StakeholderGetByForeignKey saves them); sorted and paged.
        /// </summary>
        public CEStakeholder947s GetByForeignKey(int CountryID = 0, int StakeholderTypeID = 0, int? ClassificationID = 0, int IsFilterHasEngagementPlan = -1, int IsFilterHasStakeholderMap = -1, int IsPublicRegion = -1, int IsFilterPrimaryCountry = -1, int RegionID = 0, string FilterID = null, int IsFilterHasFile = -1, int IsIncludeExtFilterBadgeID = -1, int IsIncludeExtFilterItemID = -1, int IsInclusiveModeCategoryBadgeFilter = -1, enColStakeholder947 SortColumn = enColStakeholder947.None, bool SortAscending = true, int PageSize = 0, int PageNum = 0)
        {
            // Fetches unpaged, with page size and number 0, because the in-memory filters below
            // must run before paging. If the base query paged ten rows and three survived the
            // filters, the page would show three. The plan flag maps -1 to no filter, 1 to true
            // and any other value to false.
            CEStakeholder947s all = GetByForeignKeyBase(SortColumn, SortAscending, 0, 0, "CountryID", CountryID, "StakeholderTypeID", StakeholderTypeID, "ClassificationID", ClassificationID, "HasEngagementPlan", IsFilterHasEngagementPlan < 0 ? null : (object)(IsFilterHasEngagementPlan == 1));
            // A null set means no region restriction, and then every row passes that test.
            HashSet<int> allowed = CSCProject947.RegionCountryIDs(RegionID, IsPublicRegion, IsFilterPrimaryCountry);
            // The test runs a query for each stakeholder: each type 1 selection reads that
            // stakeholder's badges, and each of the two HasRow checks looks at a table, so the
            // cost grows with the number of rows.
            return PageBase(all.Where(o => (allowed == null || allowed.Contains(o.CountryID))
                && CSCProject947.IsInFilter(FilterID, (type, value, text) => type == 1 ? CSCStakeholderCategoryBadge947.Instance().GetByForeignKey(o.StakeholderID).Any(b => b.CategoryBadgeID == value) : value == o.StakeholderID)
                && CSCProject947.HasRow(IsFilterHasStakeholderMap, "StakeholderMap947", "StakeholderID", o.StakeholderID)
                && CSCProject947.HasRow(IsFilterHasFile, "StakeholderFile947", "StakeholderID", o.StakeholderID)), PageSize, PageNum);
        }
    }
}
