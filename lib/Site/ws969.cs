/*
 * Serves the scenario report's model sections, property values and scenario summaries as web
 * methods that each return a CServiceResult. Every method gets the result first, returns it at
 * once when it already reports an error, and otherwise catches any exception into it.
 * getPropertyDetails is the shared source of values: it filters by section and marks each value as
 * deviating against the base comparison scenario. getScenarioSummaries uses it to find the
 * scenarios with deviations before it applies its filters. ModelScenarioPropertyDetailSummaryAll
 * combines both to count deviations per section property.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Services;
using Welravia.Library.Utils;
using Welravia.Web.Utils;
using Base.Business.Entities;
using Base.Service.Client;
using Project969.Business.Entities;
using Project969.Service.Client;

/// <summary>
/// Web service of project 969: the model sections and the scenario summaries of the user scenario report. A value
/// deviates when it differs from the base comparison scenario's value, or, without one, when the user modified it.
/// </summary>
[WebService(Namespace = "http://tempuri.org/")]
[WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
[System.Web.Script.Services.ScriptService]
public class ws969 : CBaseWebService
{
    /// <summary>The model sections (CServiceDataEnumerable of CEModelSection969s).</summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult ModelSectionGetByForeignKey(EnModelID SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        // Data is read only when the result does not already report an error.
        CServiceResult retVal = GetServiceResult();
        if (IsServiceResultError(retVal))
            return retVal;

        try
        {
            CServiceDataEnumerable data = new CServiceDataEnumerable();
            data.SetValue(CSCModelSection969.Instance().GetByForeignKey(SortAscending, PageSize, PageNum));
            retVal.Data = data;
        }
        catch (Exception ex)
        {
            // The exception is stored in the result rather than thrown, so the caller still gets a
            // CServiceResult back.
            ConfigureExceptionResult(ex, retVal);
        }

        return retVal;
    }

    /// <summary>The properties of the model sections (0: any), with the model property names (CServiceDataEnumerable of CEModelSectionProperty969s).</summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult ModelSectionPropertyGetByForeignKey(int SectionID, int ModelPropertyID, EnModelID SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        CServiceResult retVal = GetServiceResult();
        if (IsServiceResultError(retVal))
            return retVal;

        try
        {
            CEModelSectionProperty969s list = CSCModelSectionProperty969.Instance().GetByForeignKey(SectionID, ModelPropertyID, SortAscending, PageSize, PageNum);
            // Name lookup by ModelPropertyID for the model that ForceModelID(null) gives.
            // ToDictionary throws on a repeated ID, and the catch below then reports that as the
            // result's error.
            Dictionary<int, string> names = CSCModelProperty.Instance().GetByForeignKey(CProjectHandler969.ForceModelID(null)).ToDictionary(o => o.ModelPropertyID, o => o.Name);
            foreach (CEModelSectionProperty969 item in list)
            {
                // A section property whose ID is not among the model's properties gets an empty
                // name instead of failing.
                item.SetModelPropertyIDName(names.ContainsKey(item.ModelPropertyID) ? names[item.ModelPropertyID] : "");
            }

            CServiceDataEnumerable data = new CServiceDataEnumerable();
            data.SetValue(list);
            retVal.Data = data;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, retVal);
        }

        return retVal;
    }

    /// <summary>
    /// The property values of the filters (0 or null: any), restricted to a model's properties and a section's
    /// properties when given, with IsUserModified meaning "deviates" (CServiceDataEnumerable of CEModelScenarioPropertyDetails).
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult ModelPropertyDetailGetByForeignKey(int ScenarioID, int ModelPropertyID, string ModelID, int ReferenceIndex, string Value, int SectionID, int BaseComparisonScenarioID, enColModelScenarioPropertyDetail SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        CServiceResult retVal = GetServiceResult();
        if (IsServiceResultError(retVal))
            return retVal;

        try
        {
            // No paging is asked of the source, because the ModelID filter below can still drop
            // items after the source pages them.
            IEnumerable<CEModelScenarioPropertyDetail> items = getPropertyDetails(ScenarioID, ModelPropertyID, ReferenceIndex, Value, SectionID, BaseComparisonScenarioID, SortColumn, SortAscending);
            if (CLibraryUtils.ForceString(ModelID) != "")
            {
                HashSet<int> modelPropertyIDs = new HashSet<int>(CSCModelProperty.Instance().GetByForeignKey(ModelID).Select(o => o.ModelPropertyID));
                items = items.Where(o => modelPropertyIDs.Contains(o.ModelPropertyID));
            }

            // Enumerates once, which also runs the deviation marking in getPropertyDetails. The
            // total count and the page then come from the same items.
            List<CEModelScenarioPropertyDetail> all = items.ToList();
            CEModelScenarioPropertyDetails list = new CEModelScenarioPropertyDetails();
            // In-memory paging. For example, PageSize 20 and PageNum 3 skip 40 items and take 20.
            // A PageNum of 0 or less is read as page 1, and a PageSize of 0 or less returns
            // everything.
            list.AddRange(PageSize > 0 ? all.Skip((Math.Max(PageNum, 1) - 1) * PageSize).Take(PageSize) : all);
            // NumItems is the count before paging, so the client can work out the number of pages.
            list.NumItems = all.Count;

            CServiceDataEnumerable data = new CServiceDataEnumerable();
            data.SetValue(list);
            retVal.Data = data;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, retVal);
        }

        return retVal;
    }

    /// <summary>
    /// The scenarios of the model (null: the online model) of the country (0: any) whose name or owner contains
    /// CompanyName ("": any), restricted by IsRestrictUserModified (enCETriState: with / without deviating values);
    /// the base comparison scenario comes first whatever the filters (Data: CModelScenarioSummary969s).
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult ModelScenarioSummaryAll(string ModelID, int CountryID, string CompanyName, int BaseComparisonScenarioID, int IsRestrictUserModified)
    {
        CServiceResult retVal = GetServiceResult();
        if (IsServiceResultError(retVal))
            return retVal;

        try
        {
            // ScenarioID 0 means no single scenario is picked.
            retVal.Data = getScenarioSummaries(ModelID, CountryID, CompanyName, 0, BaseComparisonScenarioID, IsRestrictUserModified);
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, retVal);
        }

        return retVal;
    }

    /// <summary>
    /// For each section property (SectionID, ModelPropertyID, ReferenceIndex; 0: any), the number of the summary's
    /// scenarios (ScenarioID 0: all) whose value (of Value, null: any) deviates (Data: CModelScenarioPropertyDetailSummary969s).
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult ModelScenarioPropertyDetailSummaryAll(string ModelID, int CountryID, string CompanyName, int ScenarioID, int ModelPropertyID, int ReferenceIndex, string Value, int SectionID, int BaseComparisonScenarioID, int IsRestrictUserModified)
    {
        CServiceResult retVal = GetServiceResult();
        if (IsServiceResultError(retVal))
            return retVal;

        try
        {
            // The base scenario is left out of the count, because getScenarioSummaries puts it
            // first even when it fails the filters.
            HashSet<int> scenarioIDs = new HashSet<int>(getScenarioSummaries(ModelID, CountryID, CompanyName, ScenarioID, BaseComparisonScenarioID, IsRestrictUserModified)
                .Where(o => o.ScenarioID != BaseComparisonScenarioID).Select(o => o.ScenarioID));
            // ScenarioID 0 reads the values of all scenarios. Only values marked as deviating that
            // belong to the scenarios kept above are counted.
            List<CEModelScenarioPropertyDetail> deviations = getPropertyDetails(0, ModelPropertyID, ReferenceIndex, Value, SectionID, BaseComparisonScenarioID, enColModelScenarioPropertyDetail.None, true)
                .Where(o => o.IsUserModified && scenarioIDs.Contains(o.ScenarioID)).ToList();

            CModelScenarioPropertyDetailSummary969s list = new CModelScenarioPropertyDetailSummary969s();
            // A ReferenceIndex of 0 keeps every reference index of the matching section
            // properties.
            foreach (CEModelSectionProperty969 property in CSCModelSectionProperty969.Instance().GetByForeignKey(SectionID, ModelPropertyID)
                .Where(o => ReferenceIndex == 0 || o.ReferenceIndex == ReferenceIndex))
            {
                // For example, if three kept scenarios each deviate on property 7 at reference
                // index 1, that row gets NumDeviations 3. A property with no deviations still gets
                // a row with 0.
                list.Add(new CModelScenarioPropertyDetailSummary969
                {
                    ModelPropertyID = property.ModelPropertyID,
                    ReferenceIndex = property.ReferenceIndex,
                    NumDeviations = deviations.Count(o => o.ModelPropertyID == property.ModelPropertyID && o.ReferenceIndex == property.ReferenceIndex)
                });
            }
            list.NumItems = list.Count;

            retVal.Data = list;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, retVal);
        }

        return retVal;
    }

    /// <summary>The scenario summaries of ModelScenarioSummaryAll (ScenarioID 0: all).</summary>
    private CModelScenarioSummary969s getScenarioSummaries(string modelID, int countryID, string companyName, int scenarioID, int baseComparisonScenarioID, int isRestrictUserModified)
    {
        // Turns the int tri-state into enCETriState. None, which applies no deviation filter, is
        // given as the fallback.
        enCETriState restrictUserModified = CUtils.ForceTriState(isRestrictUserModified, enCETriState.None);
        companyName = CLibraryUtils.ForceString(companyName).Trim();
        // Works out the deviating scenarios once, over all scenarios and properties, so each
        // scenario below only needs a set lookup.
        HashSet<int> deviatingScenarioIDs = new HashSet<int>(getPropertyDetails(0, 0, 0, null, 0, baseComparisonScenarioID, enColModelScenarioPropertyDetail.None, true)
            .Where(o => o.IsUserModified).Select(o => o.ScenarioID));
        // Caches owners by UserID, so each owner is fetched once. A missing user becomes an empty
        // CEUser, so GetFullDisplayName can still be called.
        Dictionary<int, CEUser> users = new Dictionary<int, CEUser>();

        CModelScenarioSummary969s retVal = new CModelScenarioSummary969s();
        foreach (CEModelScenario scenario in CSCModelScenario.Instance().GetByForeignKey(ModelID: CProjectHandler969.ForceModelID(modelID), SortColumn: enColModelScenario.Name))
        {
            if (!users.ContainsKey(scenario.UserID))
            {
                users[scenario.UserID] = CSCUser.Instance().GetByPrimaryKey(scenario.UserID) ?? new CEUser();
            }

            // A scenario without a detail row gets a null country, and a null country never equals
            // a non-zero countryID.
            CEModelScenarioDetail969 detail = CSCModelScenarioDetail969.Instance().GetByPrimaryKey(scenario.ScenarioID);
            CModelScenarioSummary969 item = new CModelScenarioSummary969
            {
                ScenarioID = scenario.ScenarioID,
                ScenarioName = scenario.Name,
                UserDisplayName = users[scenario.UserID].GetFullDisplayName(),
                ScenarioDetailCountryID = detail != null ? (int?)detail.CountryID : null
            };

            // The base scenario is placed at index 0 before the filters are checked, so it is
            // listed even when it does not match them.
            bool isBase = baseComparisonScenarioID != 0 && item.ScenarioID == baseComparisonScenarioID;
            // The company text matches case-insensitively against either the scenario name or the
            // owner's display name. With Yes, only scenarios in deviatingScenarioIDs pass. With
            // any other value except None, only scenarios outside that set pass.
            bool isMatch = (scenarioID == 0 || item.ScenarioID == scenarioID)
                && (countryID == 0 || item.ScenarioDetailCountryID == countryID)
                && (companyName == "" || CLibraryUtils.ForceString(item.ScenarioName).IndexOf(companyName, StringComparison.OrdinalIgnoreCase) >= 0
                    || CLibraryUtils.ForceString(item.UserDisplayName).IndexOf(companyName, StringComparison.OrdinalIgnoreCase) >= 0)
                && (restrictUserModified == enCETriState.None || deviatingScenarioIDs.Contains(item.ScenarioID) == (restrictUserModified == enCETriState.Yes));

            if (isBase)
            {
                retVal.Insert(0, item);
            }
            else if (isMatch)
            {
                retVal.Add(item);
            }
        }
        // NumItems includes the base scenario when it is listed.
        retVal.NumItems = retVal.Count;

        return retVal;
    }

    /// <summary>
    /// The property values of the filters (0 or null: any), of the section's properties when SectionID is given, with
    /// IsUserModified set to whether the value deviates from the base comparison scenario's value (when one is given).
    /// </summary>
    private IEnumerable<CEModelScenarioPropertyDetail> getPropertyDetails(int scenarioID, int modelPropertyID, int referenceIndex, string value, int sectionID, int baseComparisonScenarioID, enColModelScenarioPropertyDetail sortColumn, bool sortAscending)
    {
        // 0 is this method's "any" reference index, and it is passed to the source as -1.
        IEnumerable<CEModelScenarioPropertyDetail> retVal = CSCModelScenarioPropertyDetail.Instance().GetByForeignKey(scenarioID, modelPropertyID, referenceIndex == 0 ? -1 : referenceIndex, value, sortColumn, sortAscending);

        if (sectionID != 0)
        {
            // Section properties are keyed as "ModelPropertyID_ReferenceIndex", for example
            // "12_3". The same key is built for each value so the two can be compared.
            HashSet<string> sectionKeys = new HashSet<string>(CSCModelSectionProperty969.Instance().GetByForeignKey(sectionID).Select(o => o.ModelPropertyID + "_" + o.ReferenceIndex));
            retVal = retVal.Where(o => sectionKeys.Contains(o.ModelPropertyID + "_" + o.ReferenceIndex));
        }

        if (baseComparisonScenarioID != 0)
        {
            // Maps each key to the base scenario's value, with null read as "". When the base has
            // several values for one key, the first one is kept.
            Dictionary<string, string> baseValues = CSCModelScenarioPropertyDetail.Instance().GetByForeignKey(baseComparisonScenarioID)
                .GroupBy(o => o.ModelPropertyID + "_" + o.ReferenceIndex).ToDictionary(o => o.Key, o => CLibraryUtils.ForceString(o.First().Value));
            // The Select changes IsUserModified on the items themselves, and it does so each time
            // the returned sequence is enumerated. Without a base scenario, IsUserModified keeps
            // whatever value the source gave it.
            retVal = retVal.Select(o =>
            {
                string key = o.ModelPropertyID + "_" + o.ReferenceIndex;
                // The base scenario's own values never deviate. A key the base lacks compares
                // against "", so for example an empty value deviates only when the base has a
                // non-empty one.
                o.IsUserModified = o.ScenarioID != baseComparisonScenarioID && CLibraryUtils.ForceString(o.Value) != (baseValues.ContainsKey(key) ? baseValues[key] : "");
                return o;
            });
        }

        // The section filter and the deviation marking are both deferred, so they run only when
        // the caller enumerates the sequence.
        return retVal;
    }
}
