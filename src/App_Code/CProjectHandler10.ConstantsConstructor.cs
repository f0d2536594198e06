/*
 * Holds constants for cache keys and access-plan item limits, plus a slide path, and ties this
 * handler to its own user and report handlers. The constructor runs the base constructor first and
 * then sets UserManager. GetReportHandlerInstance builds a new CReportHandler10 on every call.
 */
using System.Web.Security;
using System.Web.SessionState;
using Welravia.Library;
using Welravia.Web.Utils;
using Welravia.Web.Base;
using Base.Business.Entities;
using WebApplication.Base;
using Project10.Business.Entities;
using Project10.Service.Client;
using Aspose.Words;
using Aspose.Words.Tables;
using Newtonsoft.Json;

public partial class CProjectHandler10 : CProjectHandlerBase
{
	public const string DEMO_WEBSITE_URL = "https://www2.vendor.example/mat/modules/module.html";
	public const string CACHE_KEY_PLANNER_SECTIONS = "PRIVATE_PLANNER_SECTIONS";
	/// <summary>
	/// Format key: string.Format with 3 gives "PRIVATE_PLANNER_STATUS_LIST_FILTERED_3", one cache
	/// entry per filter value.
	/// </summary>
	public const string CACHE_KEY_PLANNER_STATUS_LIST_FORMAT = "PRIVATE_PLANNER_STATUS_LIST_FILTERED_{0}";
	public const string CACHE_KEY_PLANNER_TEMPLATE_PREFIX = "PRIVATE_PLANNER_TEMPLATE_";
	/// <summary>
	/// Format key: the template id fills {0}, for example 7 gives
	/// "PRIVATE_PLANNER_TEMPLATE_7_SECTIONS".
	/// </summary>
	public const string CACHE_KEY_PLANNER_TEMPLATE_SECTIONS_FORMAT = "PRIVATE_PLANNER_TEMPLATE_{0}_SECTIONS";
	public const string CACHE_KEY_PLANNER_MARKET_COST_TYPE_LIST = "PRIVATE_PLANNER_MARKET_COST_TYPE_LIST";
	public const string CACHE_KEY_PLANNER_POPULATION_GROUP_LIST = "PRIVATE_PLANNER_POPULATION_GROUP_LIST";
	public const int ACCESS_PLAN_MAX_RISKS_PER_CATEGORY = 5;
	public const int ACCESS_PLAN_MAX_NUM_STRATEGIES_INCLUDED = 2;
	public const int ACCESS_PLAN_MAX_NUM_ACTION_MILESTONES_INCLUDED = 3;
	public const int ACCESS_PLAN_MAX_NUM_PRICE_RBM_ACCESS_INCLUDED = 2;
	public const int ACCESS_PLAN_MAX_NUM_SITUATION_UNMET_NEED_INCLUDED = 2;
	public const int ACCESS_PLAN_MAX_NUM_VALUE_MESSAGE_INCLUDED = 1;
	public const bool ACCESS_PLAN_OPTION_TOGGLE_SECTION_ORDER_TEXT = false;
	
	/// <summary>
	/// Read once per instance at construction, and "slides/" is appended with no separator
	/// inserted, so the base path needs its own trailing slash.
	/// </summary>
	public readonly string PRESENTATION_FILE_PATH_BASE = CAppManager.ProjectFilePathBase + @"slides/";
	
	public const string CompanyProductName = "Toujeo";

	public CProjectHandler10() : base()
	{
		// Assigned after base() has run, so this handler replaces any UserManager the base
		// constructor set.
		UserManager = new CUserHandler10();
	}

	public override CReportHandlerBase GetReportHandlerInstance()
	{
		return new CReportHandler10();
	}
}
