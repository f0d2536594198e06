/*
 * Supplies the project-specific layer over CProjectHandlerBase for this web application. It
 * registers routes and user and role handlers, emits the client-side entity and lookup
 * declarations, and builds the form metadata for adding, updating and profile-editing users. It
 * also resolves module redirects and file downloads, and serves cached lookup lists. It reads
 * liquid-panel reagent prices from a spreadsheet, merging them with per-country prices through a
 * temporary import session. It fills and sends template-based emails. Overrides extend the base
 * result and fall back to the base for any key they do not handle, so unhandled cases behave as in
 * the shared handler.
 */
#region Library Namespaces

using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;

using Newtonsoft.Json;
using System.Text;
using Project1010.Business.Entities;
using Project1010.Service.Client;
using Welravia.Library.Entities;
using System.Linq.Expressions;
using System.Web.Security;
using Welravia.Web.UI;
using System.Web;
using System.IO;
using System.Web.Hosting;
using Welravia.Library.DirectoryServices;
using Welravia.Library.Utils;
using Base.RoleManagement.BusinessEntities;
using Project1010.Service.Client.Generated;
using System.Linq;
using SpreadsheetGear;
using Welravia.Web.Utils;
using Base.Business.Entities;




#endregion Library Namespaces

namespace Project1010 {
/// <summary>
/// Overrides the shared handler hooks and adds cached lookup properties; the cached lists are
/// fetched lazily on first read and kept in the application cache.
/// </summary>
public class CProjectHandler1010 : CProjectHandlerBase {

	/// <summary>
	/// Sets the project user and role handlers so every base operation that goes through
	/// UserManager or RoleManager uses the project versions.
	/// </summary>
	public CProjectHandler1010() {
		UserManager = new CUserHandler1010();
		RoleManager = new CRoleHandler1010();
	}

	/// <summary>
	/// Starts from the base route table and then adds the project controller under "Project", so
	/// base routes are registered first and the project route sits alongside them.
	/// </summary>
	protected override Dictionary<string, string> ApplicationRegisterRoutes(Dictionary<string, string> routes) {
		routes = base.ApplicationRegisterRoutes(routes);
		AddControllerRoute<CProjectController1010>(ref routes, "Project");

		return routes;
	}

	/// <summary>
	/// Adds nothing beyond the base initialization.
	/// </summary>
	protected override void Init() {
		base.Init();
	}

	/// <summary>
	/// Builds one JavaScript text block: project column declarations, enum maps, prototypes and
	/// global variables come first, then the base renderer output is appended, so project
	/// declarations precede the base ones.
	/// </summary>
	public override string GetEntitiesRenderer() {
		StringBuilder sb = new StringBuilder();

		// Project1010 open...
		sb.AppendLine(CEntitiesRenderer.GetColumnDeclaredJS<CUserSessionExtra1010>(false));
		sb.AppendLine(CEntitiesRenderer.GetColumnDeclaredJS<CUserExtended1010>(false));
		sb.AppendLine(CEntitiesRenderer.GetColumnDeclaredJS<CScenarioSummary1010>(false));
		sb.AppendLine(CEntitiesRenderer.GetColumnDeclaredJS<CWebServiceResult1010>(false));
		sb.AppendLine(CEntitiesRenderer.GetColumnDeclaredJS<CModelScenario1010>(false));
		sb.AppendLine(CEntitiesRenderer.GetColumnDeclaredJS<CModelScenarioDetail1010>(false));
		sb.AppendLine(CEntitiesRenderer.GetColumnDeclaredJS<CScenarioDeleteResult1010>(false));
		sb.AppendLine(CEntitiesRenderer.GetColumnDeclaredJS<CUserSearch1010>(false));
		sb.AppendLine(CEntitiesRenderer.GetColumnDeclaredJS<CReagentPrice1010>(false));

		// Enum column maps let client code refer to entity columns by name; some types here get
		// both a column map and a declared form (for example CUserItem1010 below, declared with
		// true while the others use false).
		sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColFunction1010>());
		sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColInstitutionType1010>());
		sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enCEAccountStatus1010>());
		sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColCurrency1010>());
		sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColCountry1010>());
		sb.AppendLine(CEntitiesRenderer.GetColumnDeclaredJS<CECountry1010>(false));
		sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColUserCountry1010>());
		sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColUserDetail1010>());
		sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColUserDetail1010Ext>());
		sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColCUserSummary1010>());
		sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColCUserItem1010>());
		sb.AppendLine(CEntitiesRenderer.GetColumnDeclaredJS<CUserItem1010>(true));
		sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColCScenarioSummary1010>());
		sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<CECountryProductType1010>());
		sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColCountryProductType1010>());
		sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColAlgorithm1010>());
		sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColAlgorithmProductType1010>());
		sb.AppendLine(CEntitiesRenderer.GetColumnDeclaredJS<CEAlgorithm1010>(false));
		sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColModelScenarioDetails1010>());
		sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColModelScenarioDetails1010Ext>());
		sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColModelScenarioReagent1010>());
		sb.AppendLine(CEntitiesRenderer.GetColumnDeclaredJS<CModelLabTestTube1010>(false));
		sb.AppendLine(CEntitiesRenderer.GetColumnDeclaredJS<CModelReagent1010>(false));
		sb.AppendLine(CEntitiesRenderer.GetColumnDeclaredJS<CRegistrationProcessResult1010>(false));
		sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColReagent1010>());
		sb.AppendLine(CEntitiesRenderer.GetColumnEnumJS<enColReagentCountry1010>());
		sb.AppendLine(CEntitiesRenderer.GetColumnDeclaredJS<CReagentCountrySummary1010>(false));
		// These enums are written with SerializeEnumToJSON rather than the column renderer, so
		// they reach the client as plain JSON name/value maps.
		sb.AppendLine(CUtils.SerializeEnumToJSON<enColReagentCountrySummary1010>());

		sb.AppendLine(CUtils.SerializeEnumToJSON<enCERole1010>());
		sb.AppendLine(CUtils.SerializeEnumToJSON<enCEAlgorithm1010>());
		sb.AppendLine(CUtils.SerializeEnumToJSON<enCEProductType1010>());
		sb.AppendLine(CUtils.SerializeEnumToJSON<enCEModelScenarioStatus1010>());
		sb.AppendLine(CUtils.SerializeEnumToJSON<enCModelScenario1010Sort>());


		// Prototype output gives client code a template object for each listed entity, used when
		// creating new items on the page.
		sb.AppendLine(CEntitiesRenderer.GetPrototypeJS<CEUserDetail1010>());
		sb.AppendLine(CEntitiesRenderer.GetPrototypeJS<CEModelScenarioDetails1010>());
		sb.AppendLine(CEntitiesRenderer.GetPrototypeJS<CEModelScenarioReagent1010>());
		sb.AppendLine(CEntitiesRenderer.GetPrototypeJS<CModelScenarioDetail1010>());
		sb.AppendLine(CEntitiesRenderer.GetPrototypeJS<CECountryProductType1010>());
		sb.AppendLine(CEntitiesRenderer.GetPrototypeJS<CEUserCountry1010>());
		sb.AppendLine(CEntitiesRenderer.GetPrototypeJS<CModelLabTestTube1010>());
		sb.AppendLine(CEntitiesRenderer.GetPrototypeJS<CModelReagent1010>());
		sb.AppendLine(CEntitiesRenderer.GetPrototypeJS<CUserItem1010>());
		sb.AppendLine(CEntitiesRenderer.GetPrototypeJS<CEReagent1010>());
		sb.AppendLine(CEntitiesRenderer.GetPrototypeJS<CEReagentCountry1010>());

		// Reading CountryList, CurrencyList and AlgorithmList here loads them from the service on
		// a cache miss, so rendering this script can trigger those service calls.
		sb.AppendLine(CEntitiesRenderer.GetVariableJS("PRIVATE_COMPANY_NAME", COMPANY_NAME));
		sb.AppendLine(CEntitiesRenderer.GetVariableJS("PRIVATE_COUNTRY_LIST", CountryList));
		sb.AppendLine(CEntitiesRenderer.GetVariableJS("PRIVATE_CURRENCY_LIST", CurrencyList));
		sb.AppendLine(CEntitiesRenderer.GetVariableJS("PRIVATE_ALGORITHM_LIST", AlgorithmList));


		// The header name is the HTML-encoded full application name prepared once in
		// HEADER_APP_NAME_HTML.
		sb.AppendLine(CEntitiesRenderer.GetVariableJS("PRIVATE_HEADER_APP_NAME_HTML", HEADER_APP_NAME_HTML));
		// Project1010 close...

		sb.AppendLine(base.GetEntitiesRenderer());
		return sb.ToString();
	}

	/// <summary>
	/// Returns form field metadata for the user edit forms; renderIndex starts at 1 and is
	/// incremented once per shown field, so the order of the statements below is the on-screen
	/// field order.
	/// </summary>
	public override CPropertyDetails GetEntityMetadata(int moduleID, string strParams) {
		CPropertyDetails propertyDetails = new CPropertyDetails();
		CPropertyDetail propertyDetail;
		int renderIndex = 1;
		bool found = true;
		strParams = CLibraryUtils.ForceString(strParams);

		// Only the three user-edit keys are handled; any other key leaves found false and is
		// answered by the base handler.
		switch (strParams) {
			case "UserEdit_Add":
			case "UserEdit_Update":
			case "UserEdit_Profile":
				// Add mode is the case where both flags are false; Update sets IsEditUpdate and
				// Profile sets IsEditProfile, and these flags drive which fields are editable or
				// required.
				bool IsEditUpdate = strParams.Equals("UserEdit_Update", StringComparison.InvariantCultureIgnoreCase), IsEditProfile = strParams.Equals("UserEdit_Profile", StringComparison.InvariantCultureIgnoreCase);

				// Get base properties from CUserItem1010...
				propertyDetails = CUtils.GetPropertyDetailListForType(typeof(CUserItem1010));

				// Configure the defaults of the various CUserItem1010 base properties...
				propertyDetail = findProperty<CUserItem1010>(propertyDetails, o => o.Username);
				// The username is labelled and validated as an email address, limited to
				// CSecurity.MAX_USERNAME_LENGTH.
				propertyDetail.DisplayName = "Email Address";
				propertyDetail.SetValidationMaxLength(CSecurity.MAX_USERNAME_LENGTH);
				propertyDetail.Validation.IsRequired = true;
				propertyDetail.RenderDisplayOrder = renderIndex++;
				// A user editing their own profile cannot change the username; admins adding or
				// updating can.
				propertyDetail.IsEditable = !IsEditProfile;
				propertyDetail.IsRenderVisible = true;

				propertyDetail = findProperty<CUserItem1010>(propertyDetails, o => o.FirstName);
				propertyDetail.DisplayName = "First Name";
				propertyDetail.SetValidationMaxLength(30);
				propertyDetail.Validation.IsRequired = true;
				propertyDetail.RenderDisplayOrder = renderIndex++;
				propertyDetail.IsRenderVisible = true;

				propertyDetail = findProperty<CUserItem1010>(propertyDetails, o => o.LastName);
				propertyDetail.DisplayName = "Last Name";
				propertyDetail.SetValidationMaxLength(30);
				propertyDetail.Validation.IsRequired = true;
				propertyDetail.RenderDisplayOrder = renderIndex++;
				propertyDetail.IsRenderVisible = true;

				// Add base properties from user detail...
				propertyDetail = addPropertyFromPath<CUserItem1010>(ref propertyDetails, o => o.UserDetail.Title, new CPropertyDetail { DisplayName = "Title", RenderDisplayOrder = renderIndex++ });
				// The nested UserDetail fields are added by expression path, each taking the next
				// render position at creation.
				propertyDetail.Validation.IsRequired = true;

				// Add base properties from user detail...
				propertyDetail = addPropertyFromPath<CUserItem1010>(ref propertyDetails, o => o.UserDetail.FunctionID, new CPropertyDetail { DisplayName = "Function", DataType = enCDataFormat.Enum, RenderDisplayOrder = renderIndex++ });
				// For the enum lookups, ExcludeLookupNumericDefault is set alongside IsRequired so
				// that leaving the numeric default choice does not count as a selection.
				propertyDetail.Validation.ExcludeLookupNumericDefault = true;
				propertyDetail.Validation.IsRequired = true;

				// Add base properties from user detail...
				propertyDetail = addPropertyFromPath<CUserItem1010>(ref propertyDetails, o => o.UserDetail.FunctionOther, new CPropertyDetail { DisplayName = "Function (other)", RenderDisplayOrder = renderIndex++ });
				propertyDetail.SetValidationMaxLength(50);

				// Add base properties from user detail...
				propertyDetail = addPropertyFromPath<CUserItem1010>(ref propertyDetails, o => o.UserDetail.Institution, new CPropertyDetail { DisplayName = "Institution", RenderDisplayOrder = renderIndex++ });
				propertyDetail.Validation.IsRequired = true;
				propertyDetail.SetValidationMaxLength(50);

				propertyDetail = addPropertyFromPath<CUserItem1010>(ref propertyDetails, o => o.UserDetail.InstitutionTypeID, new CPropertyDetail { DisplayName = "Institution Type", DataType = enCDataFormat.Enum, RenderDisplayOrder = renderIndex++ });
				propertyDetail.Validation.ExcludeLookupNumericDefault = true;
				propertyDetail.Validation.IsRequired = true;

				// Add base properties from user detail...
				propertyDetail = addPropertyFromPath<CUserItem1010>(ref propertyDetails, o => o.UserDetail.InstitutionTypeOther, new CPropertyDetail { DisplayName = "Institution Type (other)", RenderDisplayOrder = renderIndex++ });
				propertyDetail.SetValidationMaxLength(50);

				// The label is built from COMPANY_NAME plus " Representative"; the field is shown
				// but read-only in every mode.
				propertyDetail = addPropertyFromPath<CUserItem1010>(ref propertyDetails, o => o.UserDetail.BDRepresentative, new CPropertyDetail { DisplayName = COMPANY_NAME + " Representative", RenderDisplayOrder = renderIndex++ });
				propertyDetail.IsEditable = false;
				propertyDetail.SetValidationMaxLength(50);

				// In profile mode the primary country is shown read-only as its name text; in add
				// and update modes it is an editable, required enum lookup on CountryID.
				if (IsEditProfile) {
					// Add base properties from user detail...
					propertyDetail = addPropertyFromPath<CUserItem1010>(ref propertyDetails, o => o.UserDetail.CountryIDName, new CPropertyDetail { DisplayName = "Primary Country", RenderDisplayOrder = renderIndex++ });
					propertyDetail.IsEditable = false;
				} else {
					// Add base properties from user detail...
					propertyDetail = addPropertyFromPath<CUserItem1010>(ref propertyDetails, o => o.UserDetail.CountryID, new CPropertyDetail { DisplayName = "Primary Country", DataType = enCDataFormat.Enum, RenderDisplayOrder = renderIndex++ });
					propertyDetail.IsEditable = !IsEditProfile;
					propertyDetail.Validation.ExcludeLookupNumericDefault = true;
					propertyDetail.Validation.IsRequired = true;
				}

				// User Countries
				propertyDetail = findProperty<CUserItem1010>(propertyDetails, o => o.UserCountries);
				// Secondary countries are rendered as an editable list in all three modes, after
				// the primary country.
				propertyDetail.DisplayName = "Secondary Countries";
				propertyDetail.DataType = enCDataFormat.List;
				propertyDetail.IsEditable = true;
				propertyDetail.IsRenderVisible = true;
				propertyDetail.RenderDisplayOrder = renderIndex++;

				// Only the profile form shows the role, and only as read-only text.
				if (IsEditProfile) {
					propertyDetail = addPropertyFromPath<CUserItem1010>(ref propertyDetails, o => o.UserRoleName, new CPropertyDetail { DisplayName = "Role", RenderDisplayOrder = renderIndex++ });
					propertyDetail.IsEditable = false;
				}

				// Add custom user properties...
				List<string> paths = new List<string>();
				// The password fields are added in this order: current password only for profiles,
				// then new password and confirmation, giving e.g. render positions n, n+1, n+2 on
				// a profile form.
				if (IsEditProfile) paths.Add("_CurrentPassword");
				paths.AddRange(new string[] { "_Password", "_ConfirmPassword" });

				foreach (string path in paths) {
					propertyDetail = new CPropertyDetail(path, enCDataFormat.Password, true);
					propertyDetail.IsRenderVisible = true;
					propertyDetail.RenderDisplayOrder = renderIndex++;
					// Passwords are required only in add mode; for update and profile they may be
					// left empty, except the current password, which the switch below makes
					// required.
					propertyDetail.Validation.IsRequired = !IsEditProfile && !IsEditUpdate;
					switch (path) {
						case "_CurrentPassword":
							propertyDetail.DisplayName = "Current Password";
							propertyDetail.Validation.IsRequired = true;
							break;
						case "_Password":
							propertyDetail.DisplayName = "Password";
							break;
						case "_ConfirmPassword":
							propertyDetail.DisplayName = "Confirm Password";
							break;
					}
					// Every password field is limited to 15 characters.
					propertyDetail.SetValidationMaxLength(15);
					propertyDetails.Add(propertyDetail);
				}

				// Admin-only fields for add and update: user type, the email notification flags
				// and the active-user switch.
				if (!IsEditProfile) {
					propertyDetail = new CPropertyDetail("_RoleID", enCDataFormat.Enum, true);
					propertyDetail.DisplayName = "User Type";
					propertyDetail.IsRenderVisible = true;
					propertyDetail.RenderDisplayOrder = renderIndex++;
					propertyDetail.IsEditable = !IsEditProfile;
					propertyDetail.Validation.ExcludeLookupNumericDefault = true;
					propertyDetail.Validation.IsRequired = true;
					propertyDetails.Add(propertyDetail);

					// Add base properties from admin user detail...
					propertyDetail = addPropertyFromPath<CUserItem1010>(ref propertyDetails, o => o.UserDetail.IsReceiveExportRequests, new CPropertyDetail { DisplayName = "Export Approval Emails", RenderDisplayOrder = renderIndex++ });
					propertyDetail.RenderDetail.Note = "Note: receives Export Approval request emails for selected countries";

					// Add base properties from admin user detail...
					propertyDetail = addPropertyFromPath<CUserItem1010>(ref propertyDetails, o => o.UserDetail.IsUserCountryRequests, new CPropertyDetail { DisplayName = "Restrict Emails To User Countries", RenderDisplayOrder = renderIndex++ });
					propertyDetail.RenderDetail.Note = "Note: restrict emails to the user selected countries (instead of default all countries)";

					// Add base properties from admin user detail...
					propertyDetail = addPropertyFromPath<CUserItem1010>(ref propertyDetails, o => o.UserDetail.IsRecieveRequests, new CPropertyDetail { DisplayName = "Request Access Emails", RenderDisplayOrder = renderIndex++ });
					propertyDetail.RenderDetail.Note = "Note: receives Access Request emails for selected countries";

					// Add base properties from admin user detail...
					propertyDetail = addPropertyFromPath<CUserItem1010>(ref propertyDetails, o => o.UserDetail.IsReceiveScenarioDeleteRequests, new CPropertyDetail { DisplayName = "Scenario Delete Emails", RenderDisplayOrder = renderIndex++ });
					propertyDetail.RenderDetail.Note = "Note: receives email requests to delete user scenarios";

					// The existing IsLocked property is reused but renamed to _IsActiveUser and
					// relabelled "Active User", and it is placed last in the render order.
					propertyDetail = findProperty<CUserItem1010>(propertyDetails, o => o.IsLocked);
					propertyDetail.Name = "_IsActiveUser";
					propertyDetail.DisplayName = "Active User";
					propertyDetail.IsRenderVisible = true;
					propertyDetail.RenderDisplayOrder = renderIndex++;
				}

				// On the profile form, fields that are visible but read-only drop their required
				// rule, so validation cannot block a save on values the user cannot change.
				if (IsEditProfile)
					foreach (CPropertyDetail pd in propertyDetails)
						if (pd.IsRenderVisible && !pd.IsEditable && pd.Validation.IsRequired)
							pd.Validation.IsRequired = false;

				break;

			default:
				found = false;
				break;
		}

		// Keys not handled above are delegated whole to the base, discarding the empty details
		// object created at the top.
		if (!found)
			propertyDetails = base.GetEntityMetadata(moduleID, strParams);

		return propertyDetails;
	}

	/// <summary>
	/// Maps a named redirect to a module and view; only "edit_user" is handled here, and every
	/// other name goes to the base.
	/// </summary>
	public override CModuleRedirectParam GetModuleRedirectParam(CWebMethodRequest methodRequest, string name, string URL, NameValueCollection queryString) {
		CModuleRedirectParam moduleRedirectParam;
		string lowerName = name;
		switch (lowerName) {
			case "edit_user":
				// Opens module 1002 in update view with a JSON parameter; for example, query ID=42
				// gives { "EditUserID": 42 }, and a missing or non-numeric ID gives 0. The doubled
				// braces in the interpolated string produce literal braces.
				moduleRedirectParam = new CModuleRedirectParam {
					ModuleID = 1002,
					ModuleViewType = (int)enCModuleViewType.Update,
					Parameters = $"{{ \"EditUserID\": {CLibraryUtils.ForceInt(queryString["ID"], 0)} }}"
				};
				break;

			default:
				moduleRedirectParam = base.GetModuleRedirectParam(methodRequest, name, URL, queryString);
				break;

		}

		return moduleRedirectParam;
	}

	public override CReportHandlerBase GetReportHandlerInstance() {
		return new CReportHandler1010();
	}

	/// <summary>
	/// Resolves a download type to a file on disk; it returns null when a user-supplied name is
	/// empty or resolves outside its folder.
	/// </summary>
	public override CFileDownloadDetail GetDownloadFileDetail(string downloadTypeID) {
		var downloadFileDetail = default(CFileDownloadDetail);
		switch (downloadTypeID) {
			case "ModelOverview_Introduction":
				downloadFileDetail = new CFileDownloadDetail { FilePath = Path.Combine(CAppManager.ProjectFilePathBase, "Template", "ModelOverview_Introduction.pdf") };
				break;
			case "TemplatePriceImport":
				downloadFileDetail = new CFileDownloadDetail { FilePath = Path.Combine(CAppManager.ProjectFilePathBase, "Template", "Template_Import_Price.xls") };
				break;
			case "PriceImportFileUpload":
				// The uploaded file name comes from the query string, so it is combined with the
				// per-user folder and then checked with IsPathWithinFolder before use.
				string uploadedFileName = CLibraryUtils.ForceString(HttpContext.Current.Request.QueryString["UploadFileName"]);
				if (uploadedFileName != "") {
					// Uploads live in a subfolder named after the signed-in user ID; for example,
					// user 17 reads from <uploads base>\17.
					string uploadFolderPath = Path.Combine(CAppManager.ProjectFileUploadsPathBase, AuthUserID + "");
					string uploadFilePath = Path.Combine(uploadFolderPath, uploadedFileName);
					if (IsPathWithinFolder(uploadFolderPath, uploadFilePath)) downloadFileDetail = new CFileDownloadDetail { ExportFileName = HttpContext.Current.Request.QueryString["DisplayName"], FilePath = uploadFilePath };
				}
				break;
			case "PriceImportReport":
				// Price import reports use the same folder check, with the report folder built per
				// user by the project controller.
				string CTSReportFileName = CLibraryUtils.ForceString(HttpContext.Current.Request.QueryString["ReportFileName"]);
				if (CTSReportFileName != "") {
					string reportFolderPath = CProjectController1010.ConstructPriceImportReportFilePathBase(AuthUserID);
					string reportFilePath = Path.Combine(reportFolderPath, CTSReportFileName);
					if (IsPathWithinFolder(reportFolderPath, reportFilePath)) {
						downloadFileDetail = new CFileDownloadDetail { ExportFileName = HttpContext.Current.Request.QueryString["DisplayName"], FilePath = reportFilePath };
						// Keeps the requested display name but takes the extension from the real
						// file; for example, DisplayName "Prices.txt" with file "r1.xlsx" is sent
						// as "Prices.xlsx".
						if (CLibraryUtils.ForceString(downloadFileDetail.ExportFileName) != "") downloadFileDetail.ExportFileName = Path.GetFileNameWithoutExtension(downloadFileDetail.ExportFileName) + Path.GetExtension(downloadFileDetail.FilePath);
					}
				}
				break;
			default:
				// Other download types are handled by the base handler.
				downloadFileDetail = base.GetDownloadFileDetail(downloadTypeID);
				break;
		}

		return downloadFileDetail;

	}

	/// <summary>
	/// Returns true only when the fully resolved file path lies under the resolved folder, compared
	/// without regard to case; an empty folder path resolves against the current directory.
	/// </summary>
	private static bool IsPathWithinFolder(string folderPath, string filePath) {
		string folderFullPath = Path.GetFullPath(string.IsNullOrEmpty(folderPath) ? "." : folderPath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
		string fileFullPath = Path.GetFullPath(filePath);
		return fileFullPath.StartsWith(folderFullPath, StringComparison.OrdinalIgnoreCase);
	}

	/// <summary>
	/// Takes the base include list and sets the Dragula include to version 3.6.8.
	/// </summary>
	public override List<CResourceIncludeFileBase> GetGlobalIncludeFiles() {
		var globalIncludeFiles = base.GetGlobalIncludeFiles();

		ConfigureGlobalIncludeFileVersion(ref globalIncludeFiles, enCResourceIncludeType.Dragula, "3.6.8", true);

		return globalIncludeFiles;
	}


	/// <summary>
	/// Appends the project fonts and color values to the base stylesheet tokens.
	/// </summary>
	public override NameValueCollection GetDynamicStylesheetTokens() {
		NameValueCollection tokens = base.GetDynamicStylesheetTokens();

		tokens.Add("FONT_REGULAR", "Verdana,Helvetica,Arial,sans-serif");
		tokens.Add("FONT_BOLD", "VerdanaBold,Helvetica,Arial,sans-serif");

		tokens.Add("BACKGROUND_VIEW_TITLE", "#FFFFFF");

		// LANBEREX color scheme...
		tokens.Add("COLOR_PRIMARY", "#F76E17");
		tokens.Add("COLOR_BUTTON_PRIMARY", "#F26924");

		tokens.Add("COLOR_SECONDARY", "#1465A5");
		tokens.Add("COLOR_LEVEL_SECONDARY_1", "#233F81");
		tokens.Add("COLOR_LINK_SECONDARY", "#00B0FF");
		tokens.Add("COLOR_OPACITY_80_SECONDARY", "#4283B6");

		tokens.Add("HEADER_BAR_COLOR", "#F27707");
		tokens.Add("COLOR_SUBSECTION_TITLE", "#5F5F62");

		return tokens;
	}



	// ################################################################################################

	public static readonly string HEADER_APP_NAME_HTML = CUtils.HtmlEncode(APP_FULL_NAME);

	/// <summary>
	/// Used in the representative label of the user form and exported to the client as
	/// PRIVATE_COMPANY_NAME.
	/// </summary>
	public static string COMPANY_NAME = "LANBEREX";
	/// <summary>
	/// As a const, it is available when the static field HEADER_APP_NAME_HTML is initialized, so
	/// that field's value does not depend on field order.
	/// </summary>
	public const string APP_FULL_NAME = "LANBEREX OneFlow™-EuroFlow™ Economic Model";


	/// <summary>
	/// Uses the ProjectPlatformName application setting and falls back to APP_FULL_NAME when the
	/// setting is empty.
	/// </summary>
	public static string PlatformName {
		get {
			string platformName = CAppManager.GetApplicationSetting("ProjectPlatformName", "");

			if (platformName == "") platformName = APP_FULL_NAME;

			return platformName;
		}
	}

	/// <summary>
	/// Cached algorithm list with each algorithm's product types attached; both service results are
	/// loaded only on a cache miss.
	/// </summary>
	public CEAlgorithm1010s AlgorithmList {
		get {
			CEAlgorithm1010s list = CCacheManager.GetCacheItemEntityList<CEAlgorithm1010s>();
			if (list == null) {
				list = CSCAlgorithm1010.Instance().GetByForeignKey(unchecked((enColAlgorithm1010)(-2039282492)));
				// An empty list replaces a null result, so the empty list is cached and later
				// reads do not query the service again.
				if (list == null) list = new CEAlgorithm1010s();

				CEAlgorithmProductType1010s algorithmProductTypes = null;
				// All algorithm/product-type links are fetched in one call and then split per
				// algorithm in memory.
				algorithmProductTypes = CSCAlgorithmProductType1010.Instance().GetByForeignKey(0, 0, unchecked((enColAlgorithmProductType1010)(-2039282492)));
				if (algorithmProductTypes == null) algorithmProductTypes = new CEAlgorithmProductType1010s();


				// Each algorithm gets a fresh collection filled with the links whose AlgorithmID
				// matches its own; an algorithm with no links ends up with an empty collection,
				// not null.
				foreach (var aAlgorithm in list) {
					aAlgorithm.AlgorithmProductTypes = new CEAlgorithmProductType1010s();
					aAlgorithm.AlgorithmProductTypes.AddRange(algorithmProductTypes.Where(o => o.AlgorithmID == aAlgorithm.AlgorithmID));
				}

				// The list is cached only after the product types are attached, so cached
				// algorithms already carry them.
				CCacheManager.SetAbsoluteCacheItemEntityList(list);
			}
			return list;
		}
	}

	/// <summary>
	/// Cached country list, loaded once from the service on a cache miss; a null result is replaced
	/// by an empty list before caching.
	/// </summary>
	public CECountry1010s CountryList {
		get {
			CECountry1010s list = CCacheManager.GetCacheItemEntityList<CECountry1010s>();
			if (list == null) {
				list = CSCCountry1010.Instance().GetByForeignKey(0, null, -1, (enColCountry1010)62725275);

				if (list == null) list = new CECountry1010s();

				CCacheManager.SetAbsoluteCacheItemEntityList(list);
			}
			return list;
		}
	}

	/// <summary>
	/// Cached currency list, loaded and cached the same way as the country list.
	/// </summary>
	public CECurrency1010s CurrencyList {
		get {
			CECurrency1010s list = CCacheManager.GetCacheItemEntityList<CECurrency1010s>();
			if (list == null) {
				list = CSCCurrency1010.Instance().GetByForeignKey((enColCurrency1010)62725275);
				if (list == null) list = new CECurrency1010s();
				CCacheManager.SetAbsoluteCacheItemEntityList(list);
			}
			return list;
		}
	}

	/// <summary>
	/// Cached function lookup list, following the same load-or-cache pattern.
	/// </summary>
	public CEFunction1010s FunctionList {
		get {
			CEFunction1010s list = CCacheManager.GetCacheItemEntityList<CEFunction1010s>();
			if (list == null) {
				list = CSCFunction1010.Instance().GetByForeignKey(unchecked((enColFunction1010)(-2039282492)));
				if (list == null) list = new CEFunction1010s();
				CCacheManager.SetAbsoluteCacheItemEntityList(list);
			}
			return list;
		}
	}

	/// <summary>
	/// Cached institution type lookup list, following the same load-or-cache pattern.
	/// </summary>
	public CEInstitutionType1010s InstitutionTypeList {
		get {
			CEInstitutionType1010s list = CCacheManager.GetCacheItemEntityList<CEInstitutionType1010s>();
			if (list == null) {
				list = CSCInstitutionType1010.Instance().GetByForeignKey(unchecked((enColInstitutionType1010)(-2039282492)));
				if (list == null) list = new CEInstitutionType1010s();
				CCacheManager.SetAbsoluteCacheItemEntityList(list);
			}
			return list;
		}
	}

	/// <summary>
	/// Returns the liquid-panel reagent price list for one country, cached per country; with
	/// isClearCache true it only removes that country's entry and returns null.
	/// </summary>
	public static CReagentPrice1010s LiquidPanelReagentPrices(int countryID, bool isClearCache = false) {
		string importID = null;
		CReagentPrice1010s priceList = null;
		// For example, countryID 12 gives the key "LiquidPanelReagentPrices_12".
		string cacheKey = string.Format("LiquidPanelReagentPrices_{0}", countryID);

		try {
			if (!isClearCache) {
				priceList = CCacheManager.GetCacheItem(cacheKey) as CReagentPrice1010s;
				if (priceList == null) {
					string priceImportFile = Path.Combine(CAppManager.ProjectFilePathBase, "ImportData", "EuroFlow Liquid Panels - Reagents.xls");

					CExcel priceExcel = new CExcel(priceImportFile);
					IWorksheet priceWorksheet = priceExcel.ActiveWorksheet;

					// Write all rows to temp import detail, through service to save in a single import session...
					CEImportTempDetail1010s importDetails = new CEImportTempDetail1010s();
					int UserID = CAppManager.ProjectHandler.AuthUserID;

					// Only countryID 5 keeps the spreadsheet price as a starting value; for any
					// other country the price starts at 0 and is set only from a matching
					// reagent-country record.
					bool IsGroupA = (countryID == 5);

					Dictionary<string, CReagentPrice1010> priceDictionary = new Dictionary<string, CReagentPrice1010>();
					// A new GUID ties this run's temporary import rows together, so the service
					// lookups below see only the catalog numbers from this read.
					importID = Guid.NewGuid().ToString();
					// Scans every used row; column 1 holds the catalog number, column 2 the
					// description and column 6 the price.
					for (int rowIndex = 0; rowIndex < priceWorksheet.UsedRange.RowCount; rowIndex++) {
						string iCatNo = CLibraryUtils.ForceString(priceWorksheet.Cells[rowIndex, 1].Text).Trim();
						// Rows with an empty catalog number and the "Catalog Number" header row
						// are skipped.
						if (iCatNo != "" && iCatNo != "Catalog Number") {
							string iCatKey = iCatNo.ToLower();
							string iDescription = CLibraryUtils.ForceString(priceWorksheet.Cells[rowIndex, 2].Text).Trim();
							decimal iPrice = (decimal)CLibraryUtils.ForceDouble(CLibraryUtils.ForceString(priceWorksheet.Cells[rowIndex, 6].Text).Trim());

							// Catalog numbers are matched case-insensitively through the
							// lower-cased key; a repeated number is ignored when its description
							// and price match the first occurrence.
							if (priceDictionary.ContainsKey(iCatKey)) {
								var existingReagentPrice = priceDictionary[iCatKey];
								// Make sure duplicates are 'duplicates'...
								if (!iDescription.Equals(existingReagentPrice.Description, StringComparison.InvariantCulture) || !iPrice.Equals(existingReagentPrice.Price)) {
									// A repeat with a different description or price stops the
									// whole read; the reported row number is 1-based, so index 9
									// is reported as ROW 10.
									throw new Exception(string.Format("ROW {0} - Invalid row found with duplicate catalog number but differing description/price [{1}]", rowIndex + 1, iCatNo));
								}
							} else {
								priceDictionary.Add(iCatKey, new CReagentPrice1010() {
									CatalogNo = iCatNo,
									Description = iDescription,
									Price = iPrice
								});

								// Only the first occurrence of each catalog number is written to
								// the temporary import rows, so the saved set has no duplicates.
								importDetails.Add(new CEImportTempDetail1010() {
									ImportID = importID,
									UserID = UserID,
									CatalogNo = iCatNo
								});
							}
						}
					}

					// Save the price import rows...
					CSCImportTempDetail1010.Instance().SaveAll(CAppManager.AppSettings, importDetails, "save");

					// Both lookups are filtered by the import ID, returning the reagents and this
					// country's prices for the saved catalog numbers.
					CEReagentCountry1010s clientPrices = CSCReagentCountry1010.Instance().GetByForeignKey(0, countryID, null, importID, -1);
					CEReagent1010s clientReagents = CSCReagent1010.Instance().GetByForeignKey(null, null, importID, 0);
					priceList = new CReagentPrice1010s();
					foreach (string importPriceKey in priceDictionary.Keys) {
						CReagentPrice1010 currentPrice = priceDictionary[importPriceKey];
						int iReagentID = 0;
						foreach (CEReagent1010 iReagent in clientReagents) {
							// A price row is matched to a reagent by comparing the catalog number
							// with the reagent Name, ignoring case; on a match the reagent's
							// description replaces the spreadsheet one.
							if (currentPrice.CatalogNo.Equals(iReagent.Name, StringComparison.InvariantCultureIgnoreCase)) {
								iReagentID = iReagent.ReagentID;
								currentPrice.Description = iReagent.Description;
								break;
							}
						}
						if (IsGroupA == false) {
							currentPrice.Price = 0;
						}
						// When a reagent matched, a country price record for it overrides the
						// starting price; without one the starting value (spreadsheet price or 0)
						// stays.
						if (iReagentID != 0) {
							foreach (CEReagentCountry1010 iReagentPrice in clientPrices) {
								if (iReagentPrice.ReagentID == iReagentID) {
									currentPrice.Price = iReagentPrice.Price;
									break;
								}
							}
						}
						priceList.Add(currentPrice);
					}
					// The merged list is cached without expiry logic here, so later calls for the
					// same country skip the spreadsheet and service work until the entry is
					// cleared.
					CCacheManager.SetAbsoluteCacheItem(cacheKey, priceList);
				}
			} else CCacheManager.ClearCacheByKey(cacheKey);
		} catch (Exception ex) {
			// Errors are logged and rethrown, so callers still see the failure.
			CUtils.Log(ex);
			throw;
		} finally {
			// importID is set only on a cache miss, so the temporary import rows are removed after
			// a read whether it succeeded or failed, and nothing is removed on cache hits or
			// clears.
			if (CLibraryUtils.ForceString(importID) != "") CSCProject1010.Instance().CleanupTempImportDetail(importID);
		}

		return priceList;

	}

	/// <summary>
	/// After the base configuration, CEAppSettings instances get the project entity-layer handler,
	/// wired to clear cache entries through CCacheManager.ClearCacheByKey.
	/// </summary>
	public override CAppSettings ConfigureAppSetting(object appSettings, Type entityType) {
		appSettings = base.ConfigureAppSetting(appSettings, entityType);

		if (appSettings is CEAppSettings) {
			(appSettings as CEAppSettings).EntityLayerHandler = new Project1010.Business.Service.CSProject1010 {
				ClearCacheByKey = CCacheManager.ClearCacheByKey
			};
		}

		return (CAppSettings)appSettings;
	}


	/// <summary>
	/// Builds the per-session extra data for the client; for anonymous users (AuthUserID 0) it
	/// returns an empty object.
	/// </summary>
	public override object GetUserSessionExtra() {
		CUserSessionExtra1010 sessionExtra = new CUserSessionExtra1010();

		if (AuthUserID != 0) {
			sessionExtra.HasViewedDisclaimer = CLibraryUtils.ForceBool(HttpContext.Current.Session["_HasViewedDisclaimer"]);

			sessionExtra.UserDetail = CSCUserDetail1010.Instance().GetByPrimaryKey(AuthUserID);
			// A detail record with UserID 0 is treated as not found and cleared to null.
			if (sessionExtra.UserDetail != null && sessionExtra.UserDetail.UserID == 0) sessionExtra.UserDetail = null;

			// When the session has no disclaimer flag yet, the stored TearmsAccepted value is used
			// if present.
			if (!sessionExtra.HasViewedDisclaimer && sessionExtra.UserDetail != null && sessionExtra.UserDetail.TearmsAccepted.HasValue) {
				sessionExtra.HasViewedDisclaimer = sessionExtra.UserDetail.TearmsAccepted.Value;

				// The value is also saved to the session, so later calls read it from the session.
				SetUserSessionExtraDetail(sessionExtra.UserDetail.TearmsAccepted.Value);
			}

		}


		return sessionExtra;
	}

	/// <summary>
	/// Helper for custom set session data that are null, don't try to overwrite (since it assigns by reference (and will update all values)...
	/// </summary>
	/// <param name="HasViewedDisclaimer"></param>
	public void SetUserSessionExtraDetail(bool? HasViewedDisclaimer = default(bool?)) {
		// A null argument leaves the session value untouched.
		if (HasViewedDisclaimer.HasValue) {
			HttpContext.Current.Session["_HasViewedDisclaimer"] = HasViewedDisclaimer.Value;
		}
	}

	/// <summary>
	/// Fills and sends a named HTML email template; it returns false for unknown templates or when
	/// the login template's user is not found.
	/// </summary>
	public bool EmailFromTemplate(string templateFileName, string paramJSON, NameValueCollection tokens) {
		CEmailDetail emailDetail = null;
		bool isTemplate = true;

		templateFileName = CLibraryUtils.ForceString(templateFileName);
		if (tokens == null) tokens = new NameValueCollection();

		// A name without ".html" has it appended, so "TemplateEmailUserLogin" and
		// "TemplateEmailUserLogin.html" select the same case.
		if (!templateFileName.EndsWith(".html")) templateFileName += ".html";

		// Called before the switch so the shared site tokens are written into the same tokens
		// collection that the cases below extend; it throws when the template file is missing.
		emailDetail = PopulateEmailDetailFromTemplate(templateFileName, tokens);

		// Do any custom tokens/processing...
		switch (templateFileName) {
			case "TemplateEmailRegistrationRequest.html":
				break;

			case "TemplateEmailUserLogin.html":
				// For the login template, paramJSON holds only the user ID as plain text; for
				// example, "42" loads user 42, and a non-numeric value gives 0, which finds no
				// user.
				int userID = CLibraryUtils.ForceInt(paramJSON, 0);
				var user = Base.Service.Client.CSCUser.Instance().GetByPrimaryKey(userID);
				// User fields are HTML-encoded before substitution, and the email goes to the
				// user's Email address rather than the Username.
				if (user != null && user.UserID != 0) {
					tokens.Add("%%FIRST_NAME%%", CUtils.HtmlEncode(user.FirstName));
					tokens.Add("%%LAST_NAME%%", CUtils.HtmlEncode(user.LastName));
					tokens.Add("%%USERNAME%%", CUtils.HtmlEncode(user.Username));
					emailDetail.ToEmail = user.Email;
					emailDetail.Subject = "Login Instructions";
				} else isTemplate = false;

				break;

			// The registration request template is accepted as is; any other name is rejected here
			// after its file was already read.
			default:
				// Unhandled/unknown email type...
				isTemplate = false;

				break;
		}

		// Token replacement runs on the body only, after all tokens, including %%FONT_STYLE%% in
		// the wrapper div, are collected.
		if (isTemplate) {
			try {
				emailDetail.Body = CUtils.ReplaceToks(emailDetail.Body, tokens);
				emailDetail.SendApplicationEmail();
				isTemplate = true;
			} catch (Exception ex) {
				// Send failures are logged without rethrowing.
				CUtils.Log(ex, false);
			}
		}

		return isTemplate;
	}

	/// <summary>
	/// Loads a template file from the project resources path into an HTML email body and adds the
	/// site-wide tokens; an empty name returns an empty detail and adds no tokens.
	/// </summary>
	public CEmailDetail PopulateEmailDetailFromTemplate(string templateFileName, NameValueCollection tokens) {
		var emailDetail = new CEmailDetail();

		if (CLibraryUtils.ForceString(templateFileName) != "") {
			// The file is looked up under ~/ followed by ProjectResourcesPath and the template
			// name, mapped to a physical path.
			string templateFileNamePath = HttpContext.Current.Server.MapPath(string.Format("~/{0}{1}", CAppManager.ProjectResourcesPath, templateFileName));
			if (File.Exists(templateFileNamePath)) {
				// The body is wrapped in a div whose style is a token, so %%FONT_STYLE%% is
				// replaced together with the template's own tokens.
				emailDetail.Body = string.Format("<div style='%%FONT_STYLE%%;'>{0}</div>", File.ReadAllText(templateFileNamePath));
				emailDetail.IsBodyHTML = true;
			} else throw new ArgumentException("Template file name provided does not exist: " + templateFileName);

			// The indexer sets these keys, replacing any value the caller already gave them.
			if (tokens == null) tokens = new NameValueCollection();
			tokens["%%SITE_URL%%"] = CAppManager.SiteURL;
			tokens["%%CONTACT_US_EMAIL%%"] = CAppManager.ContactUsEmail;
			tokens["%%APP_NAME_HTML%%"] = CUtils.HtmlEncode(CAppManager.AppName);
			tokens["%%FONT_STYLE%%"] = "font-family: Arial";

			// With integrated login enabled, the conditional section is wrapped in HTML comment
			// markers so it is hidden; otherwise the markers become empty and the section shows.
			if (IsIntegratedLoginEnabled) {
				tokens["%%TAG_START_CONDITIONAL_INTEGRATED_LOGIN%%"] = "<!--";
				tokens["%%TAG_END_CONDITIONAL_INTEGRATED_LOGIN%%"] = "-->";
			} else {
				tokens["%%TAG_START_CONDITIONAL_INTEGRATED_LOGIN%%"] = "";
				tokens["%%TAG_END_CONDITIONAL_INTEGRATED_LOGIN%%"] = "";
			}

		}

		return emailDetail;
	}

	/// <summary>
	/// Builds two-column table rows, one per dictionary entry in enumeration order; a null
	/// dictionary yields an empty string.
	/// </summary>
	public string GetEmailTableRowsHTML(Dictionary<string, string> fields, bool IsSummaryFormat = true, bool IsEncodeValueNewLine = false) {
		var html = new StringBuilder();
		if (fields == null) fields = new Dictionary<string, string>();

		// The key is HTML-encoded with a trailing colon in summary format; the value is encoded
		// with the two newline flags passed through to HtmlEncode.
		foreach (string key in fields.Keys) {
			// Old format, yikes...
			html.Append(string.Format("<tr>" +
					"   <td valign='top'>{0}</td>" +
					"   <td valign='top' style='color: #666666;'>{1}</td>" +
					"</tr>", CUtils.HtmlEncode(key + (IsSummaryFormat ? ":" : "")), CUtils.HtmlEncode(fields[key], IsEncodeValueNewLine, IsEncodeValueNewLine)));
		}

		return html.ToString();
	}

}

}
