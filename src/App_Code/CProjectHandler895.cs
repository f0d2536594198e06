/*
 * Acts as this project's handler over the shared base handler. It serves the browser a script of
 * column enums and constants, metadata for edit forms keyed by a parameter string, and cached
 * lookup lists for the analysis tab (product groups, end points, study types) and the site
 * revision. Each user's default scenario is cached per user, and the cache-clear methods drop the
 * shared lists and every user's cached default scenario together. Downloads for welcome videos,
 * slides and splash images are resolved from query-string values, and splash downloads skip login.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Text;
using System.Linq;
using Welravia.Library.Utils;
using Welravia.Web.Utils;
using Base.Business.Entities;
using Base.Service.Client;
using Project895.Business.Entities;
using Project895.Service.Client;
using Project969.Business.Service;
using Project1010.Business.Service;
using Project1024.Business.Service;

/// <summary>
/// methods specific to this project
/// </summary>
public class CProjectHandler895 : CProjectHandlerBase
{

	/// <summary>
	/// Key for the product-group list built by AnalysisProductGroups and removed by
	/// CacheClearProductGroups; the other analysis keys pair the same way with their properties and
	/// clear methods.
	/// </summary>
	public const string CACHE_KEY_ANALYSIS_PRODUCT_GROUPS = "PRIVATE_ANALYSIS_PRODUCT_GROUPS";
    public const string CACHE_KEY_ANALYSIS_END_POINTS = "PRIVATE_ANALYSIS_END_POINTS";
    public const string CACHE_KEY_ANALYSIS_STUDY_TYPES = "PRIVATE_ANALYSIS_STUDY_TYPES";
    /// <summary>
    /// Key for the metadata row read by SiteRevision; no method in this class clears it.
    /// </summary>
    public const string CACHE_KEY_METADATA_SITE_REVISION = "METADATA_SITE_REVISION";

    /// <summary>
    /// Number of welcome slides; GetEntitiesRenderer sends it to the browser and
    /// GetDownloadFileDetail uses it to bound SlideIndex, so both sides share one limit.
    /// </summary>
    public const int WELCOME_SLIDESHOW_MAX_SLIDES = 7;

    public CProjectHandler895() { }

    /// <summary>
    /// get the site revision to use with CSS, JS, to bust caching after an update
    /// </summary>
    public CEMetadata895 SiteRevision
    {
        get
        {
            // Absolute cache item, so the row is read once and kept until the cache drops it.
            var md = CCacheManager.GetCacheItem(CACHE_KEY_METADATA_SITE_REVISION) as CEMetadata895;
            if (md == null)
            {
                // Only the metadata row with primary key 1 is used.
                md = CSCMetadata895.Instance().GetByPrimaryKey(1);
                if (md == null)
                    md = new CEMetadata895();
                // A placeholder is cached when no row exists, so later reads return it without
                // querying again.
                CCacheManager.SetAbsoluteCacheItem(CACHE_KEY_METADATA_SITE_REVISION, md as object);
            }
            return md;
        }
    }

    /// <summary>
    /// get enums, methods, variables to send down to the browser
    /// </summary>
    /// <returns></returns>
    public override string GetEntitiesRenderer()
    {

        var sb = new StringBuilder();
        // Base output goes first, so the project enums are appended after the shared ones in the
        // same script.
        sb.AppendLine(base.GetEntitiesRenderer());

        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColProduct895>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColProduct895Ext>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColStudyType895>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColChartType895>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColEndPoint895>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColComparatorType895>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColStudy895>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColStudy895Ext>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColStudyProduct895>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColStudyProduct895Ext>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColStudyProductResult895>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColStudyProductResult895Ext>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColStudyEndPoint895>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColStudyLabel895>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColScenario895>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColScenario895Ext>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColScenarioProduct895>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColScenarioEndPoint895>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColScenarioStudyType895>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColScenarioComparisonStudy895>());
		sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColScenarioComparisonStudyType895>());
		sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColScenarioComparisonProduct895>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColScenarioFilter895>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColMetadata895>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColUserDetail895>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColComparisonProduct895>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColComparisonRule895>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColComparisonProduct895Ext>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColComparisonProductResult895>());

        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColCProductGroup895>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColCProductGroupItem895>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColCProjectExtra895>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColCRegistrationProcessResult895>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColCRegistrationUserDetail895>());

        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enCEProduct895>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enCEChartType895>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enCEComparatorType895>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enCViewGroup895>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enCComparisonResultFilter895>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enCComparisonViewType895>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enCStudyProductResultCalcErrorType895>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enCEMetadata895>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enCRegistrationResult895>());
        sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enCEComparisonRule895>());

        // Exposes the slide limit as a script variable, so the client offers the same slide range
        // that the download handler accepts.
        sb.AppendLine(CEntitiesRenderer.GetVariableJS("WELCOME_SLIDESHOW_MAX_SLIDES", WELCOME_SLIDESHOW_MAX_SLIDES));

        return sb.ToString();
    }

    /// <summary>
    /// pass back any extended metadata, like PropertyInfo to different instances - strParams may be used for different instances of getting metadata
    /// </summary>
    /// <param name="moduleID"></param>
    /// <param name="strParams"></param>
    public override CPropertyDetails GetEntityMetadata(int moduleID, string strParams)
    {
        // Returned unchanged, with no property details, when strParams matches none of the cases
        // below.
        CPropertyDetails pds = new CPropertyDetails();

        //not moduleID specific, uses strParams
        strParams = CLibraryUtils.ForceString(strParams);
        // Matching is an exact, case-sensitive string comparison, so callers must send these keys
        // exactly as spelled.
        switch (strParams)
        {
            case "ProductEdit":
                //example of getting basic metadata
                pds = CUtils.GetPropertyDetailListForType(typeof(CEProduct895));

                //example of overriding datatype
                setPropertyDataType(ref pds, CUtils.GetPropertyName<CEProduct895>(
                    (o) => o.Note), enCDataFormat.FormattedText);

                break;

            case "StudyTypeEdit":
                //example of getting basic metadata
                pds = CUtils.GetPropertyDetailListForType(typeof(CEStudyType895));

                //example of overriding datatype
                setPropertyDataType(ref pds, CUtils.GetPropertyName<CEStudyType895>(
                    (o) => o.Note), enCDataFormat.FormattedText);

                break;

            case "EndPointEdit":
                //example of getting basic metadata
                pds = CUtils.GetPropertyDetailListForType(typeof(CEEndPoint895));

                //example of overriding datatype
                setPropertyDataType(ref pds, CUtils.GetPropertyName<CEEndPoint895>(
                    (o) => o.Note), enCDataFormat.FormattedText);

                // ChartTypeID is cast to int? so the lambda gives a nullable value for
                // GetPropertyName; the field is then marked as an enum for the editor.
                setPropertyDataType(ref pds, CUtils.GetPropertyName<CEEndPoint895>(
                    (o) => (int?)o.ChartTypeID), enCDataFormat.Enum);

                // BannerHex stays a string but is edited with a color picker control.
                setPropertyDataType(ref pds, CUtils.GetPropertyName<CEEndPoint895>(
                    (o) => (string)o.BannerHex), enCDataFormat.String, enCDataQuickEditControlType.ColorPicker);

                break;

            case "StudyEdit":
                //example of getting basic metadata
                pds = CUtils.GetPropertyDetailListForType(typeof(CEStudy895));

                //example of overriding datatype
                setPropertyDataType(ref pds, CUtils.GetPropertyName<CEStudy895>(
                    (o) => o.Note), enCDataFormat.FormattedText);

                setPropertyDataType(ref pds, CUtils.GetPropertyName<CEStudy895>(
                    (o) => (int?)o.StudyTypeID), enCDataFormat.Enum);

                setPropertyDataType(ref pds, CUtils.GetPropertyName<CEStudy895>(
                    (o) => (int?)o.ComparatorTypeID), enCDataFormat.Enum);

                break;

            case "StudyCriteriaEdit":
                //example of getting basic metadata
                pds = CUtils.GetPropertyDetailListForType(typeof(CEStudyLabel895));

                //example of overriding datatype
                setPropertyDataType(ref pds, CUtils.GetPropertyName<CEStudyLabel895>(
                    (o) => o.Note), enCDataFormat.FormattedText);

                break;

            case "AnalysisFilter":
                //example of getting basic metadata
                pds = CUtils.GetPropertyDetailListForType(typeof(CEScenarioFilter895));

                //example of overriding datatype
                setPropertyDataType(ref pds, CUtils.GetPropertyName<CEScenarioFilter895>(
                    (o) => (int?)o.StudyTypeID), enCDataFormat.Enum);

                setPropertyDataType(ref pds, CUtils.GetPropertyName<CEScenarioFilter895>(
                    (o) => (int?)o.ComparatorTypeID), enCDataFormat.Enum);

                break;

        }


        // Each case replaces pds with the full property list for one entity type and then changes
        // only the properties it names.
        return pds;
    }

    /// <summary>
    /// provide handler for running reports
    /// </summary>
    /// <returns></returns>
    public override CReportHandlerBase GetReportHandlerInstance()
    {
        return new CReportHandler895();
    }

	/// <summary>
    /// get any product groups/lists for the analysis tab
    /// </summary>
    public CProductGroup895s AnalysisProductGroups
    {
        get
        {
            // Every caller shares one group list until CacheClearProductGroups removes it.
            var ps = CCacheManager.GetCacheItem(CACHE_KEY_ANALYSIS_PRODUCT_GROUPS) as CProductGroup895s;
            if (ps == null)
            {
                ps = new CProductGroup895s();

                // get all products
                var productGroups = new Dictionary<string, CEProduct895s>();

                // A null result is replaced by an empty list, so the property then caches an empty
                // group list.
                var products = CSCProduct895.Instance().GetByForeignKey(null, null, null, 0, 0, -1, enColProduct895.AllMinus895Specific);
                if (products == null)
                    products = new CEProduct895s();
                // group the items
                foreach (var product in products)
                {
                    // The AllProducts entry is skipped, so it never shows up as a group.
                    if (product.ProductID == (int)CEProduct895.enCEProduct.AllProducts)
                        continue;

                    // Products are grouped by exact Name, so products with the same name and
                    // different strengths become items of one group.
                    if (!productGroups.ContainsKey(product.Name))
                        productGroups[product.Name] = new CEProduct895s();
                    productGroups[product.Name].Add(product);
                }
                // format into CProductGroup
                foreach (var groupName in productGroups.Keys)
                {
                    CEProduct895s productGroup = productGroups[groupName];
                    CProductGroup895 productGroupList = new CProductGroup895();
                    productGroupList.Name = groupName;
                    
                    if (productGroup != null && productGroup.Any())
                    {
                        List<CProductGroupItem895> items = new List<CProductGroupItem895>();

                        // The numeric sort keeps strengths in value order: "5 mg" parses to 5 and
                        // "10 mg" to 10, so 5 comes first, whereas a plain text sort would put "10
                        // mg" first.
                        var orderedGroup = productGroup.OrderBy(x => GetProductStrengthNumeric(x)).ThenBy(x2 => GetProductStrengthSuffix(x2));
 
                        foreach (var product in orderedGroup)
                        {
                            
                                items.Add(new CProductGroupItem895()
                                {
                                    ProductID = product.ProductID,
                                    Strength = product.Strength,
                                    Abbreviation = product.Abbreviation
                                });
                        }
                        // Each item keeps only ID, strength and abbreviation; the group name
                        // stands for the product name.
                        productGroupList.Products = items.ToArray();
                    }
                    ps.Add(productGroupList);
                }

                // Stored as an absolute item, so new or renamed products show up only after
                // CacheClearProductGroups runs.
                CCacheManager.SetAbsoluteCacheItem(CACHE_KEY_ANALYSIS_PRODUCT_GROUPS, ps as object);
            }
            return ps;
        }
    }


    public CEEndPoint895s AnalysisEndPoints
    {
        get
        {
            var ep = CCacheManager.GetCacheItem(CACHE_KEY_ANALYSIS_END_POINTS) as CEEndPoint895s;
            if (ep == null)
            {
                // A null result is replaced by an empty list, and the sorted copy is cached as it
                // is.
                var eps = CSCEndPoint895.Instance().GetByForeignKey(0, null, enColEndPoint895.AllMinus895Specific, true, 0, 0);
                if (eps == null)
                    eps = new CEEndPoint895s();
                //get sorted endpoints, by display order, Name
                ep = new CEEndPoint895s();
                // End points without a DisplayOrder get int.MaxValue, so they sort after all
                // ordered ones; ties are broken by Name.
                ep.AddRange(eps.OrderBy(o => (o.DisplayOrder != null && o.DisplayOrder != null) ? o.DisplayOrder.Value : int.MaxValue).ThenBy(o2 => o2.Name));


                CCacheManager.SetAbsoluteCacheItem(CACHE_KEY_ANALYSIS_END_POINTS, ep as object);

            }
            return ep;
        }
    }

    /// <summary>
    /// get any study types for the analysis tab
    /// </summary>
    public CEStudyType895s AnalysisStudyTypes
    {
        get
        {
            // The list is cached as the service returns it, with no extra sorting, until
            // CacheClearStudyTypes removes it.
            var sts = CCacheManager.GetCacheItem(CACHE_KEY_ANALYSIS_STUDY_TYPES) as CEStudyType895s;
            if (sts == null)
            {
                sts = CSCStudyType895.Instance().GetByForeignKey(null, enColStudyType895.AllMinus895Specific, true, 0, 0);
                if (sts == null)
                    sts = new CEStudyType895s();
                CCacheManager.SetAbsoluteCacheItem(CACHE_KEY_ANALYSIS_STUDY_TYPES, sts as object);
            }
            return sts;
        }
    }

    /// <summary>
    /// static function to get the double value from the beginning of a product - use it and public property AnalysisProductGroups 
    /// </summary>
    /// <param name="prod"></param>
    /// <returns></returns>
    public static double GetProductStrengthNumeric(CEProduct895 prod)
    {
        // Stays double.MinValue for a null product, and is passed to ForceDouble as its fallback
        // for text that isn't numeric.
        double tempStrength = double.MinValue;

        if (prod != null)
        {
            // Splitting on spaces with empty entries removed makes "  2.5 mg" give "2.5" as the
            // first part.
            var parts = prod.Strength.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts != null && parts.Any())
            {
                // Only the first token is parsed; the unit after it is used by the suffix sort as
                // a tie-breaker.
                tempStrength = parts.First().ForceDouble(tempStrength);
            }

        }

        return tempStrength;
    }

    /// <summary>
    /// static function to get the numeric suffix portion from the end of a product - use it and public property AnalysisProductGroups 
    /// </summary>
    /// <param name="prod"></param>
    /// <returns></returns>
    public static string GetProductStrengthSuffix(CEProduct895 prod)
    {
        // An empty string is returned for a null product.
        string suffixPortion = "";

        if (prod != null)
        {
            var parts = prod.Strength.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts != null && parts.Any())
            {
                suffixPortion = String.Join("", parts.ToArray().Skip(0));
            }

        }

        return suffixPortion;
    }
    


    /// <summary>
    /// get the user's default scenario from session or db, set it in session
    /// </summary>
    /// <returns></returns>
    public CEScenario895 ScenarioUserDefault()
    {
        // Each user's cached scenario is stored separately, under that user's ID.
        var cs = CCacheManager.GetCacheItemByCacheTypeForUser(enCECacheType.UserDefaultScenario, AuthUserID) as CEScenario895;
        // A user who isn't logged in (ID 0) gets neither a database lookup nor a cache entry, and
        // falls through to a new empty scenario.
        if ( cs == null && AuthUserID != 0)
        {
			// Looks for this user's scenarios of the UserDefault type and only uses the first
			// result.
			var scenarios = CSCScenario895.Instance().GetByForeignKey(AuthUserID, (int)CEScenario895.enCEScenarioType.UserDefault, enColScenario895.Name, false, 1, 1);

			// When none is found, one is created, saved and given defaults; otherwise the full
			// entity is reloaded by primary key, since the list result is only used for its ID.
			if (scenarios == null || !scenarios.Any())
            {
				CEScenario895 scenario1 = new CEScenario895();
				scenario1.Name = "User Default";
				scenario1.UserID = AuthUserID;
				scenario1.IsDefault = true;
				cs = scenario1;
				// Saving first gives the new scenario its ScenarioID, which
				// ConfigureDefaultScenario needs for the child rows it adds.
				cs = CSCScenario895.Instance().Save(CAppManager.AppSettings, cs, "save - user default scenario");
				// The cast goes through CAppManager.ProjectHandler, so the call relies on the
				// app's configured handler being this class.
				cs = (CAppManager.ProjectHandler as CProjectHandler895).ConfigureDefaultScenario(cs);
			}
			else
				cs = CSCScenario895.Instance().GetByPrimaryKey(scenarios.First().ScenarioID);

			// A failed save or reload leaves a scenario that exists only in memory, with
			// ScenarioID 0, so the filter lookup below is skipped.
			if (cs == null)
			{
				CEScenario895 scenario2 = new CEScenario895();
				scenario2.Name = "User Default";
				scenario2.UserID = AuthUserID;
				scenario2.IsDefault = true;
				cs = scenario2;
			}

			// The filter is stored under the scenario's own ID as its primary key, so saved
			// scenarios take HasActiveFilter from that row.
			if (cs.ScenarioID != 0)
			{
				// HasActiveFilter is true only when a filter row exists and is enabled; a missing
				// row counts as no filter.
				var sf = CSCScenarioFilter895.Instance().GetByPrimaryKey(cs.ScenarioID);
				if (sf != null && sf.ScenarioID != 0)
				{
					cs.HasActiveFilter = sf.IsEnabled ? true : false;
				}
				else
				{
					cs.HasActiveFilter = false;
				}
			}

            // Cached even when it is only the in-memory fallback, so the next call won't query
            // again until the cache entry is cleared.
            CCacheManager.SetAbsoluteCacheItemForUser(enCECacheType.UserDefaultScenario, AuthUserID, cs);
        }
        // Gives a logged-out caller a non-null empty scenario.
        if (cs == null)
            cs = new CEScenario895();
        return cs;
    }


    bool hasValue(int? item)
    {
        return item != null && item.HasValue;
    }
    bool hasValue(double? item)
    {
        return item != null && item.HasValue;
    }

    /// <summary>
    /// clear cache (when saving)
    /// </summary>
    /// <param name="scenario"></param>
    /// <returns></returns>
    public CEScenario895 ScenarioSave(CEScenario895 scenario, bool deepSave)
    {
        // The save runs before the cache check, so the scenario it returns is the one compared
        // against the default.
        scenario = CSCScenario895.Instance().Save(CAppManager.AppSettings, scenario, "scenario - save", deepSave);
        // Saving the current user's default scenario drops that user's cached copy, so the next
        // ScenarioUserDefault call reloads it with its filter state.
        if (AuthUserID != 0 && scenario.ScenarioID == ScenarioUserDefault().ScenarioID)
            CCacheManager.ClearCacheTypeForUser(enCECacheType.UserDefaultScenario, AuthUserID);
        return scenario;
    }

    /// <summary>
    /// Gives a saved scenario its default settings: it empties every comparison, end point, product
    /// and study type list, saves deeply, and adds one end point row if that end point exists. A
    /// second deep save then stores that row.
    /// </summary>
    public CEScenario895 ConfigureDefaultScenario(CEScenario895 scenario)
    {
        // clear any defaults
        scenario.ScenarioComparisonProducts = new CEScenarioComparisonProduct895[] { };
        scenario.ScenarioComparisonStudies = new CEScenarioComparisonStudy895[] { };
        scenario.ScenarioComparisonStudyTypes = new CEScenarioComparisonStudyType895[] { };
        scenario.ScenarioEndPoints = new CEScenarioEndPoint895[] { };
        scenario.ScenarioProducts = new CEScenarioProduct895[] { };
        scenario.ScenarioStudyTypes = new CEScenarioStudyType895[] { };
        // save it (without extra settings)
        scenario = (CAppManager.ProjectHandler as CProjectHandler895).ScenarioSave(scenario, true);

        // Starts from a fresh defaults object, so EndPointID stays 0 unless the lookup below
        // succeeds.
        var scenarioDefaults = new CScenarioDefault895();
        // The end point is assigned only if its row exists and the returned ID matches the enum
        // value.
        var endPoint = CSCEndPoint895.Instance().GetByPrimaryKey((int)CEEndPoint895.enCEEndPoint.AbsoluteNeutrophilsGrade4);
        if (endPoint != null && endPoint.EndPointID == (int)CEEndPoint895.enCEEndPoint.AbsoluteNeutrophilsGrade4)
            scenarioDefaults.EndPointID = endPoint.EndPointID;

        // When the end point isn't found, the scenario keeps an empty end point list.
        if (scenarioDefaults.EndPointID != 0)
        {
            // assign them to the scenario
            scenario.ScenarioEndPoints = new CEScenarioEndPoint895s()
                {
                    new CEScenarioEndPoint895()
                    {
                        ScenarioID = scenario.ScenarioID,
                        EndPointID = scenarioDefaults.EndPointID
                    }
                }.ToArray();
        }

        // Saves a second time so the end point row can use the ScenarioID from the first save.
        scenario = (CAppManager.ProjectHandler as CProjectHandler895).ScenarioSave(scenario, true);

        return scenario;
    }

    /// <summary>
    /// close the hashing for product groups
    /// </summary>
    public void CacheClearProductGroups()
    {
        // Clearing one shared list also drops all users' cached default scenarios.
        CCacheManager.ClearCacheByKey(CACHE_KEY_ANALYSIS_PRODUCT_GROUPS);
        ClearAllUsersCache();
    }

    /// <summary>
    /// close the hashing for end points
    /// </summary>
    public void CacheClearEndPoints()
    {
        // Also drops every user's cached default scenario, through ClearAllUsersCache.
        CCacheManager.ClearCacheByKey(CACHE_KEY_ANALYSIS_END_POINTS);
        ClearAllUsersCache();
    }

    /// <summary>
    /// close the hashing for study types
    /// </summary>
    public void CacheClearStudyTypes()
    {
        // Also drops every user's cached default scenario, through ClearAllUsersCache.
        CCacheManager.ClearCacheByKey(CACHE_KEY_ANALYSIS_STUDY_TYPES);
        ClearAllUsersCache();
    }

    /// <summary>
    /// clear any cache by type for all users
    /// </summary>
    public void ClearAllUsersCache()
    {
        // Reads every user, so the cost grows with the number of accounts; a null result is
        // replaced by an empty list, and then nothing is cleared.
        var us = CSCUser.Instance().GetByForeignKey(); //get all users
        if (us == null)
            us = new CEUsers();
        // Only the UserDefaultScenario cache type is cleared; other cache entries for each user
        // stay.
        CCacheManager.ClearCacheTypeForAllUsers(enCECacheType.UserDefaultScenario, us.Select(o => o.UserID).ToList());
    }

    /// <summary>
    /// get any extra data structure, that can be used to get entities, for client on landing page
    /// </summary>
    /// <returns></returns>
    public override object GetUserSessionExtra()
    {
        // Bundles the site revision and the user's details into one object for the client's
        // landing page.
        var extra = new CProjectExtra895();
        extra.SiteRevision = this.SiteRevision;
        // Details are looked up only for a logged-in user, keyed by the user's ID.
        if (AuthUserID != 0)
            extra.UserDetail = CSCUserDetail895.Instance().GetByPrimaryKey(AuthUserID);
        // Logged-out users, and users without a detail row, get a placeholder marked not approved
        // and intro not viewed.
        if (extra.UserDetail == null)
        {
            extra.UserDetail = new CEUserDetail895();
            extra.UserDetail.IsApproved = false;
            extra.UserDetail.IsViewIntro = false;
        }

        return extra;
    }

    public override CFileDownloadDetail GetDownloadFileDetail(string downloadTypeID)
    {
        // Starts from the base result, which is returned unchanged when a case's check fails or
        // the type matches none of the cases.
        CFileDownloadDetail f = base.GetDownloadFileDetail(downloadTypeID);
        switch (downloadTypeID)
        {
            case "WelcomeVideo":
                // The file name comes from the VideoFileName query-string value.
                var videoFileName = CLibraryUtils.ForceString(HttpContext.Current.Request.QueryString["VideoFileName"]);
                // Names that are empty or hold any character invalid in a file name, such as a
                // directory separator, are refused.
                if (videoFileName != "" && videoFileName.IndexOfAny(Path.GetInvalidFileNameChars()) < 0)
                {
                    f = new CFileDownloadDetail();
                    // The path joins the project base path, the Videos folder and the name given
                    // in the request.
                    f.FilePath = String.Format(@"{0}Videos/{1}", CAppManager.ProjectFilePathBase, videoFileName);
                }
                break;

            case "SlideShow":
                // Slide index from the query string; 0 is passed to ForceInt as its fallback.
                var slideIndex = CLibraryUtils.ForceInt(HttpContext.Current.Request.QueryString["SlideIndex"], 0);
                // Accepts 0 to 6 when the limit is 7; any other index leaves the base result in
                // place.
                if (slideIndex >= 0 && slideIndex < WELCOME_SLIDESHOW_MAX_SLIDES)
                {
                    f = new CFileDownloadDetail();
                    // Slides are numbered from 1 on disk, so index 0 serves SlideShow/1.png and
                    // index 6 serves SlideShow/7.png.
                    f.FilePath = String.Format(@"{0}SlideShow/{1}.png", CAppManager.ProjectFilePathBase, slideIndex + 1);
                }
                break;

            case "Splash":
                // The file name comes from the SplashFileName query string and is checked the same
                // way as the video name.
                var splashFileName = CLibraryUtils.ForceString(HttpContext.Current.Request.QueryString["SplashFileName"]);
                if (splashFileName != "" && splashFileName.IndexOfAny(Path.GetInvalidFileNameChars()) < 0)
                {
                    f = new CFileDownloadDetail();
                    f.FilePath = String.Format(@"{0}Splash/{1}", CAppManager.ProjectFilePathBase, splashFileName);
                }
                break;
        }

        return f;
    }

    public override bool IsDownloadFileDisableLogin(string downloadTypeID)
    {
        // The base decides every download type except Splash.
        var disableLogin = base.IsDownloadFileDisableLogin(downloadTypeID);
        switch (downloadTypeID)
        {
            case "Splash":
                // Splash files are served without login, whatever the base handler returns.
                disableLogin = true;
                break;
        }

        // Returns the base value for every other download type.
        return disableLogin;
    }
}
