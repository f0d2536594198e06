/*
 * Web methods on the partial ws947 class handle account reactivation, country and region lookups,
 * saves and deletes, and deleting a user export. Every method follows one shape. It obtains a
 * CServiceResult and returns early if that result already reports an error. It does its work
 * inside a try block, puts the outcome in Data, and passes any exception to
 * ConfigureExceptionResult. Reactivation takes two calls: IsUserAccountActivation stores a fresh
 * GUID verification code and emails a link carrying UID and VC, and ProcessAccountReactivation
 * later checks that pair and clears the code. Country queries can attach region-country links by
 * matching CountryID in memory, and saves check for a duplicate name before persisting.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Web;
using System.Web.Services;

using Welravia.Web.Utils;
using Welravia.Library.Utils;

using Base.Business.Entities;
using Base.Service.Client;
using Base.Service.Client.Generated;

using Project947.Business.Entities;
using Project947.Service.Client;
using Project947.Service.Client.Generated;


using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Reflection;
using System.Text;
using Project947;




public partial class ws947 : CBaseWebService
{
   /// <summary>
   /// Hands the incoming JSON entity straight to the service client's Delete. Data becomes true
   /// only if Delete returns without throwing; otherwise the exception handler shapes the result.
   /// </summary>
   [WebMethod(EnableSession = true)]
   public CServiceResult UserExportDelete(CEUserExport947_JSON UserExport)
   {
      //Variables
      CServiceResult objSR = this.GetServiceResult();
      // This flag is never changed in this method, so ConfigureExceptionResult always receives
      // false here.
      bool blnIsErrorResult = false;

      //Validate Service Result
      if (this.IsServiceResultError(objSR) == true) return objSR;

      try
      {
            CSCUserExport947.Instance().Delete(CAppManager.AppSettings, UserExport);

            objSR.Data = true;
      }
      catch (Exception ex)
      {
            this.ConfigureExceptionResult(ex, objSR, blnIsErrorResult, false);
      }

      //Return the service result
      return objSR;
  }




  /// <summary>
  /// Returns Data true only when the credentials resolve to an active user flagged for account
  /// activation, after a new code is saved and the email is sent. Otherwise Data is false, or a
  /// lockout error is raised from the failed-login history check.
  /// </summary>
  [WebMethod(EnableSession = false)]
      public CServiceResult IsUserAccountActivation(string Username, string Password)
  {
      //Variables
      CServiceResult objSR = this.GetServiceResult(false);
      bool blnIsErrorResult = false;

      //Validate Service Result
      if (this.IsServiceResultError(objSR) == true) return objSR;

      try
      {

          // Both a null user and a user with UserID 0 count as "no match" in the condition below.
          CEUser objUser = ProjectHandler.UserManager.UserByLoginCredentials(Username, Password);
          // Short-circuit order means IsActive and IsUserAccountActivation are reached only for a
          // found user with a nonzero ID.
          if (objUser != null &&
              objUser.UserID != 0 &&
              ProjectHandler.UserManager.IsActive(objUser) &&
              UserManager.IsUserAccountActivation(objUser.UserID))
          {
              // An existing detail row is reused so its other fields survive the save; a missing
              // row (null or UserID 0) is replaced by a new one for this user.
              CEUserDetail947 objUserDetail = CSCUserDetail947.Instance().GetByPrimaryKey(objUser.UserID);
              if (objUserDetail == null || objUserDetail.UserID == 0)
              {
                  objUserDetail = new CEUserDetail947
                  {
                      IsRecieveRequests = false,
                      UserID = objUser.UserID
                  };
              }
              // A new GUID on every request overwrites the stored code, so a link from an earlier
              // email no longer matches once this save completes.
              objUserDetail.VerificationCode = Guid.NewGuid().ToString();
              // The entity returned by Save supplies the UserID and VerificationCode placed in the
              // link, so the link carries what was stored.
              objUserDetail = CSCUserDetail947.Instance().Save(CAppManager.AppSettings
                  , objUserDetail
                  , "account activation request");

              //Send the email
              CEmailDetail objEmailDetail = new CEmailDetail();
              StringBuilder objEmailBody = new StringBuilder();
              NameValueCollection nvEmailToks = new NameValueCollection();
              string strEmailBody = "";
              string strEmailURL = "";

              // Each fixed line is HTML-encoded on its own while the %%...%% tokens stay intact
              // for ReplaceToks; the name values are encoded separately when they are added as
              // tokens.
              objEmailBody.AppendLine(Welravia.Web.Utils.CUtils.HtmlEncode("Dear %%FIRST_NAME%% %%LAST_NAME%%,"));
              objEmailBody.AppendLine("");
              objEmailBody.AppendLine(Welravia.Web.Utils.CUtils.HtmlEncode(string.Format("It is time to reactivate your account on the {0}. Please click on the link below to reactivate your account now.", CAppManager.AppName)));
              // The non-breaking spaces sit outside the encoding call so they render as an indent
              // rather than as literal text.
              objEmailBody.AppendLine("&nbsp;&nbsp;&nbsp;&nbsp;" + Welravia.Web.Utils.CUtils.HtmlEncode("%%ACCOUNT_ACTIVATION_URL%%"));
              objEmailBody.AppendLine("");
              objEmailBody.AppendLine(Welravia.Web.Utils.CUtils.HtmlEncode(string.Format("Your account must remain activated for you to access the {0}. If you are unable to click the link above, please copy and paste the entire link into your web browser.", CAppManager.AppName)));

              //Create the join request url
              strEmailURL = CUtils.GetAbsoluteURL(CUtils.ConstructModuleURL(enCEModule.Master, null, "AccountActivation"));
              // UID and VC carry the same user ID and verification code pair that
              // ProcessAccountReactivation takes as its arguments.
              strEmailURL = CUtils.AppendQueryStringItem(strEmailURL, "UID", objUserDetail.UserID.ToString());
              strEmailURL = CUtils.AppendQueryStringItem(strEmailURL, "VC", objUserDetail.VerificationCode);

              //Init Email Toks
              nvEmailToks.Add("%%FIRST_NAME%%", Welravia.Web.Utils.CUtils.HtmlEncode(objUser.FirstName));
              nvEmailToks.Add("%%LAST_NAME%%", Welravia.Web.Utils.CUtils.HtmlEncode(objUser.LastName));
              // The URL token value is inserted as built, without encoding. After replacement each
              // newline becomes <br /> because the body is sent as HTML. The sign-off is appended
              // after replacement, so any tokens in it are not substituted.
              nvEmailToks.Add("%%ACCOUNT_ACTIVATION_URL%%", strEmailURL);

              //Replace Toks
              strEmailBody = Welravia.Web.Utils.CUtils.ReplaceToks(objEmailBody.ToString(), nvEmailToks).Replace(System.Environment.NewLine, "<br />") + this.getEmailSignoffText();

              //Prepare the email
              objEmailDetail.ToEmail = objUser.Email;
              objEmailDetail.Subject = "Account Reactivation";
              objEmailDetail.Body = strEmailBody;
              objEmailDetail.IsBodyHTML = true;
              // If sending throws, Data is never set to true and the exception handler shapes the
              // result, although the new code has already been saved.
              objEmailDetail.SendApplicationEmail();

              objSR.Data = true;
          }
          else
          {
              // Bad credentials, an inactive user and a user not flagged for activation all
              // produce the same false result.
              objSR.Data = false;

              //Handle login history details on a global setting
              if (CModuleManager.SiteSettings.IsAccountHistoryLoginFailures == true)
              {
                  // The user is resolved by name only when a nonempty username was given and the
                  // credential lookup found no one. For example, a wrong password leaves objUser
                  // null, so a by-name lookup follows.
                  if (CLibraryUtils.ForceString(Username) != "")
                  {
                      if (objUser == null || objUser.UserID == 0)
                      {
                          // The lookup asks for page 1 with size 1 and keeps only the first match;
                          // when nothing matches, a blank CEUser gives UserID 0 to the lockout
                          // check.
                          CEUsers colUsers = CSCUser.Instance().GetByForeignKey(0, Username, null, -1, enColUser.None, true, 1, 1);
                          if (colUsers != null && colUsers.Any())
                          {
                              objUser = colUsers.First();
                          }
                          else
                          {
                              objUser = new CEUser();
                          }
                      }
                  }

                  string strLockedOutReason = "";
                  // The lockout check may fill strLockedOutReason through the ref parameter.
                  if (ProjectHandler.UserManager.IsAccountHistoryLockedOut(objUser.UserID, ref strLockedOutReason) == true)
                  {
                      if (CLibraryUtils.ForceString(strLockedOutReason) == "")
                      {
                          // A default message is used when the lockout check gives no reason.
                          strLockedOutReason = "The account is currently locked and cannot be accessed due to repeated unsuccessful login attempts. Please try again later.";
                      }

                      // The exception is thrown inside the try block, so the caller gets an error
                      // result built by ConfigureExceptionResult instead of plain false.
                      throw new CRequestValidationEx(strLockedOutReason);
                  }
              }
          }
      }
      catch (Exception ex)
      {
          this.ConfigureExceptionResult(ex, objSR, blnIsErrorResult, false);
      }

      //Return the service result
      return objSR;
  }




  /// <summary>
  /// Completes reactivation. For example, UserID 42 with a VerificationCode equal to the stored one
  /// clears the code, stamps LastActivated, sets IsApproved and saves. Reusing the same link then
  /// fails, because the stored code is now null and no string equals null.
  /// </summary>
  [WebMethod(EnableSession = true)]
  public CServiceResult ProcessAccountReactivation(int UserID, string VerificationCode)
  {
      //Variables
      CServiceResult objSR = this.GetServiceResult(false);
      bool blnIsErrorResult = false;

      //Validate Service Result
      if (this.IsServiceResultError(objSR) == true) return objSR;

      try
      {
            CEUser objUser = null;
            // The detail row is fetched before the UserID check, even for 0. A null result is
            // replaced by a blank entity so the condition below can read its fields.
            CEUserDetail947 objUserDetail = CSCUserDetail947.Instance().GetByPrimaryKey(UserID);
            if (UserID != 0)
            {
                  objUser = ProjectHandler.UserManager.UserByID(UserID, true);
            }
            if (objUserDetail == null)
            {
                  objUserDetail = new CEUserDetail947();
            }

            // ForceString makes Equals callable on the input. The comparison is case-sensitive, so
            // a code that differs only in letter case is rejected.
            VerificationCode = CLibraryUtils.ForceString(VerificationCode);
            if (objUser != null
                && objUser.UserID != 0

                && objUserDetail.UserID != 0
                && VerificationCode.Equals(objUserDetail.VerificationCode, StringComparison.InvariantCulture))
            {
                  // Clearing the code makes each emailed link single-use.
                  objUserDetail.VerificationCode = null;
                  objUserDetail.LastActivated = DateTime.Now;
                  objUserDetail.IsApproved = true;

                  objUserDetail = CSCUserDetail947.Instance().Save(CAppManager.AppSettings
                        , objUserDetail
                        , "Account Reactivated");

                  objSR.Data = true;
            }
            else
            {
                  // One message covers every failure: an unknown user, a missing detail row, a
                  // mismatched code or an already-used code.
                  throw new CRequestValidationEx("The link specified is either invalid or the account reactivation was previously processed.");
            }
      }
      catch (Exception ex)
      {
            this.ConfigureExceptionResult(ex, objSR, blnIsErrorResult, false);
      }

      //Return the service result
      return objSR;
  }










  /// <summary>
  /// Defaults let callers omit any filter. The values are passed positionally to the client, but
  /// Search precedes Name there, unlike the signature. IsDeepLoadRegionCountry is not sent to the
  /// client and is handled locally below.
  /// </summary>
  [CAttributeWebMethodFormat(IsObjectParametersBased = true)]
  [WebMethod(EnableSession = true)]
	public CServiceResult CountryGetByForeignKeyV2(CWebMethodRequest MethodRequest
		, int CurrencyID = 0
		, string Name = null
		, string Search = null
		, int IsFilterProductCountryExist = -1
		, int IsFilterHasSubmission = -1
		, int IsFilterHasCustomer = -1
		, int IsFilterHasStakeholderMap = -1
		, int IsFilterHasEngagementPlan = -1
		, int IsFilterViewAccess = -1
		, int IsFilterEditAccess = -1
		, int UserID = 0
		, int FilterContextClassificationID = 0
		, bool IsDeepLoadRegionCountry = false
        , int IsPublicRegion = -1
		, int IsFilterPrimaryCountry = -1
		, int FilterContextPlatformID = 0
		, int IsFilterHasClaim = -1
		, int CanAdminPermission = -1
		, enColCountry947 SortColumn = enColCountry947.Name
		, bool SortAscending = true
		, int PageSize = 0
		, int PageNum = 0)
  {
	  //Variables
	  bool blnEnforceAccessLevel = true;
	  // A request whose ModuleID is 10 switches access-level enforcement off; a null MethodRequest
	  // keeps enforcement on.
	  bool blnIsNonAuthenticatedAccess = (MethodRequest != null && MethodRequest.ModuleID == 10); // Master
	  if (blnIsNonAuthenticatedAccess)
	  {
		  blnEnforceAccessLevel = false;
	  }

	  // GetServiceResult receives the reflected current method together with the enforcement flag.
	  CServiceResult objSR = this.GetServiceResult(MethodRequest, MethodBase.GetCurrentMethod(), blnEnforceAccessLevel);

	  //Validate Service Result
	  if (this.IsServiceResultError(objSR) == true)
	  {
		  return objSR;
	  }

	  try
	  {
		  CServiceDataEnumerable objSDE = new CServiceDataEnumerable();
		  CECountry947s colObjCountry = new CECountry947s();
		  // The argument order differs from the signature: Search comes before Name, and
		  // IsDeepLoadRegionCountry is omitted.
		  colObjCountry = CSCCountry947.Instance().GetByForeignKey(CurrencyID, Search, Name, IsFilterProductCountryExist, IsFilterHasSubmission, IsFilterHasCustomer, IsFilterHasStakeholderMap, IsFilterHasEngagementPlan, IsFilterViewAccess, IsFilterEditAccess, UserID, FilterContextClassificationID, IsPublicRegion, IsFilterPrimaryCountry, FilterContextPlatformID, IsFilterHasClaim, CanAdminPermission, SortColumn, SortAscending, PageSize, PageNum);
		  // A null result is turned into an empty collection so the deep load and SetValue always
		  // receive a collection.
		  if (colObjCountry == null)
		  {
			  colObjCountry = new CECountry947s();
		  }

		  //Deep Load
		  if (IsDeepLoadRegionCountry == true)
		  {
			  CERegionCountry947s colRegionCountries = new CERegionCountry947s();
			  // Every region-country row is loaded once and matched in memory, so the cost is
			  // countries times rows. For example, 50 countries and 300 rows give 15,000
			  // comparisons.
			  colRegionCountries = CSCRegionCountry947.Instance().GetAll();
			  if (colRegionCountries == null)
			  {
				  colRegionCountries = new CERegionCountry947s();
			  }

			  foreach (CECountry947 objCountry in colObjCountry)
			  {
				  List<CERegionCountry947> list_RegionCountry = new List<CERegionCountry947>();
				  foreach (CERegionCountry947 objRegionCountry in colRegionCountries)
				  {
					  if (objRegionCountry.CountryID == objCountry.CountryID)
					  {
						  list_RegionCountry.Add(objRegionCountry);
					  }
				  }

				  // Every country gets an array, empty when it has no links, which replaces any
				  // RegionCountries value it already held.
				  objCountry.RegionCountries = list_RegionCountry.ToArray();
			  }
		  }

		  //Save result
		  objSDE.SetValue(colObjCountry);
		  // The collection is wrapped in CServiceDataEnumerable rather than assigned to Data
		  // directly.
		  objSR.Data = objSDE;

	  }
	  catch (Exception ex)
	  {
		  this.ConfigureExceptionResult(ex, objSR, false, false);
	  }

	  //Return the service result
	  return objSR;
  }
  /// <summary>
  /// A fixed-filter variant: every filter flag is -1, the user and context IDs are 0 and Search is
  /// null. It uses the session-based GetServiceResult without a MethodRequest, so the ModuleID 10
  /// exception does not apply.
  /// </summary>
  [WebMethod(EnableSession = true)]
	public CServiceResult CountryGetByForeignKey(int CurrencyID, string Name, enColCountry947 SortColumn, bool SortAscending, int PageSize, int PageNum)
  {
    //Variables
    CServiceResult objSR = this.GetServiceResult();
    //Validate Service Result
    if (this.IsServiceResultError(objSR) == true) return objSR;

    try
	  {
		  CServiceDataEnumerable objSDE = new CServiceDataEnumerable();
		  CECountry947s colObjCountry = new CECountry947s();
		  colObjCountry = CSCCountry947.Instance().GetByForeignKey(CurrencyID, null, Name, -1, -1, -1, -1, -1, -1, -1, 0, 0, -1, -1, 0, -1, -1, SortColumn, SortAscending, PageSize, PageNum);
		  if (colObjCountry == null)
		  {
			  colObjCountry = new CECountry947s();
		  }

		  //Save result
		  objSDE.SetValue(colObjCountry);
		  objSR.Data = objSDE;
	  }
	  catch (Exception ex)
	  {
		  this.ConfigureExceptionResult(ex, objSR, false, false);
	  }

	  //Return the service result
	  return objSR;
  }
  /// <summary>
  /// Same as the fixed variant, but it exposes the main filter flags and an optional region-country
  /// deep load.
  /// </summary>
  [WebMethod(EnableSession = true)]
	public CServiceResult CountryGetByForeignKeyAll(int CurrencyID, string Name, int IsFilterProductCountryExist, int IsFilterHasSubmission, int IsFilterHasCustomer, int IsFilterHasStakeholderMap, int IsFilterHasEngagementPlan, int IsFilterViewAccess, int IsFilterEditAccess, enColCountry947 SortColumn, bool SortAscending, int PageSize, int PageNum
		  , bool DeepLoad)
  {
    //Variables
    CServiceResult objSR = this.GetServiceResult();
    //Validate Service Result
    if (this.IsServiceResultError(objSR) == true) return objSR;

    try
	  {
		  CServiceDataEnumerable objSDE = new CServiceDataEnumerable();
		  CECountry947s colObjCountry = new CECountry947s();
		  // The user passed to the access filters is this.AuthUserID rather than a value supplied
		  // by the caller.
		  colObjCountry = CSCCountry947.Instance().GetByForeignKey(CurrencyID, null, Name, IsFilterProductCountryExist, IsFilterHasSubmission, IsFilterHasCustomer, IsFilterHasStakeholderMap, IsFilterHasEngagementPlan, IsFilterViewAccess, IsFilterEditAccess, this.AuthUserID, 0, -1, -1, 0, -1, -1, SortColumn, SortAscending, PageSize, PageNum);
		  if (colObjCountry == null)
		  {
			  colObjCountry = new CECountry947s();
		  }

		  //Deep Load
		  if (DeepLoad == true)
		  {
			  CERegionCountry947s colRegionCountries = new CERegionCountry947s();
			  colRegionCountries = CSCRegionCountry947.Instance().GetAll();
			  if (colRegionCountries == null)
			  {
				  colRegionCountries = new CERegionCountry947s();
			  }

			  // The region-country matching here is the same as in CountryGetByForeignKeyV2.
			  foreach (CECountry947 objCountry in colObjCountry)
			  {
				  List<CERegionCountry947> list_RegionCountry = new List<CERegionCountry947>();
				  foreach (CERegionCountry947 objRegionCountry in colRegionCountries)
				  {
					  if (objRegionCountry.CountryID == objCountry.CountryID)
					  {
						  list_RegionCountry.Add(objRegionCountry);
					  }
				  }

				  objCountry.RegionCountries = list_RegionCountry.ToArray();
			  }
		  }

		  //Save result
		  objSDE.SetValue(colObjCountry);
		  objSR.Data = objSDE;
	  }
	  catch (Exception ex)
	  {
		  this.ConfigureExceptionResult(ex, objSR, false, false);
	  }

	  //Return the service result
	  return objSR;
  }

  /// <summary>
  /// DeepLoad is passed through to the client. An unknown ID yields a blank CECountry947 rather
  /// than an error, so callers should check its CountryID.
  /// </summary>
  [CAttributeWebMethodFormat(IsObjectParametersBased = true)]
  [WebMethod(EnableSession = true)]
	public CServiceResult CountryGetByPrimaryKey(
		int CountryID
		, bool DeepLoad = false)
  {
	  //Variables
	  CServiceResult objSR = this.GetServiceResult();
	  //Validate Service Result
	  if (this.IsServiceResultError(objSR) == true) return objSR;

	  try
	  {
		  CECountry947 objCountry = CSCCountry947.Instance().GetByPrimaryKey(CountryID, DeepLoad);
		  if (objCountry == null)
		  {
			  objCountry = new CECountry947();
		  }

		  //Save result
		  objSR.Data = objCountry;
	  }
	  catch (Exception ex)
	  {
		  this.ConfigureExceptionResult(ex, objSR, false, false);
	  }

	  //Return the service result
	  return objSR;
  }
  /// <summary>
  /// Rejects a duplicate name, lets the project controller configure the country's file entity,
  /// saves the country, then clears its flag cache entry.
  /// </summary>
  [WebMethod(EnableSession = true)]
	public CServiceResult CountrySave(CECountry947_JSON Country, bool DeepSave)
  {
	  //Variables
	  CServiceResult objSR = this.GetServiceResult();
	  //Validate Service Result
	  if (this.IsServiceResultError(objSR) == true) return objSR;

	  try
	  {

		  // The name lookup is not assumed to be exact, so the loop re-checks case-insensitive
		  // equality and skips the country's own ID. For example, saving "France" with ID 7 while
		  // ID 12 is named "FRANCE" throws.
		  CECountry947s colCheckCountry = CSCCountry947.Instance().GetByForeignKey(0, null, Country.Name, -1, -1, -1, -1, -1, -1, -1, 0, 0, -1, -1, 0, -1, -1);
		  if (colCheckCountry != null && colCheckCountry.Any())
		  {
			  string strCompareName = CLibraryUtils.ForceString(Country.Name);
			  foreach (CECountry947 objCheckCountry in colCheckCountry)
			  {
				  if (objCheckCountry.CountryID != Country.CountryID && strCompareName.Equals(CLibraryUtils.ForceString(objCheckCountry.Name), StringComparison.InvariantCultureIgnoreCase))
				  {
					  throw new CRequestValidationEx("The specified name already exists. The ccountry name must be unique.");
				  }
			  }
		  }

		  // ConfigureCountryFileEntity runs before Save so the saved entity includes whatever the
		  // controller sets on it.
		  CProjectController947 objController = ProjectHandler.GetController<CProjectController947>("Project");
		  objController.ConfigureCountryFileEntity(Country);

		  CECountry947 objCountry = CSCCountry947.Instance().Save(CAppManager.AppSettings, Country, "save", DeepSave);

            //Clear the cache
            Country.ClearFileEntityStateForSerialization();
            // The key uses the saved entity's ID, so a newly created country clears the right
            // entry. For example, CountryID 7 clears "CustomCountryFlag_7".
            CCacheManager.ClearCacheByKey(string.Format("CustomCountryFlag_{0}", objCountry.CountryID));

		  //Save result
		  objSR.Data = objCountry;
	  }
	  catch (Exception ex)
	  {
		  this.ConfigureExceptionResult(ex, objSR, false, false);
	  }

	  //Return the service result
	  return objSR;
  }
  /// <summary>
  /// Loads all countries and picks those whose IDs were requested; IDs with no match are skipped
  /// silently. A null list becomes empty.
  /// </summary>
  [WebMethod(EnableSession = true)]
	public CServiceResult CountryDelete(List<int> CountryIDs)
  {
	  //Variables
	  CServiceResult objSR = this.GetServiceResult();
	  //Validate Service Result
	  if (this.IsServiceResultError(objSR) == true) return objSR;

	  try
	  {
		  CECountry947s colAllCountries = CSCCountry947.Instance().GetAll();
		  CECountry947s colCountriesToDelete = new CECountry947s();
		  if (CountryIDs == null)
		  {
			  CountryIDs = new List<int>();
		  }
		  // Removing duplicate IDs stops the same entity being added twice. For example, [3, 3, 9]
		  // becomes [3, 9].
		  CountryIDs = CountryIDs.Distinct().ToList();

		  foreach (int intCountryID in CountryIDs)
		  {
			  foreach (CECountry947 objECountry in colAllCountries)
			  {
				  if (objECountry.CountryID == intCountryID)
				  {
					  colCountriesToDelete.Add(objECountry);
					  // The break stops after the first country with a matching ID.
					  break;
				  }
			  }
		  }

		  try
		  {
			  // Delete is called even when no IDs matched and the collection is empty.
			  CSCCountry947.Instance().Delete(CAppManager.AppSettings, colCountriesToDelete);
		  }
		  catch (InvalidOperationException invalidOperationException)
		  {
			  // An InvalidOperationException becomes a request validation error that keeps the
			  // message and the inner exception; any other exception is rethrown unchanged.
			  throw new CRequestValidationEx(invalidOperationException.Message, invalidOperationException);
		  }
		  catch (Exception)
		  {
			  throw;
		  }

		  //Save result
		  objSR.Data = true;
	  }
	  catch (Exception ex)
	  {
		  this.ConfigureExceptionResult(ex, objSR, false, false);
	  }

	  //Return the service result
	  return objSR;
  }









  /// <summary>
  /// A request with ModuleID 10 turns access-level enforcement off, as in CountryGetByForeignKeyV2.
  /// The arguments go to the client in the same order as the signature.
  /// </summary>
  [WebMethod(EnableSession = true)]
  [CAttributeWebMethodFormat(IsObjectParametersBased = true)]
	public CServiceResult RegionGetByForeignKey(CWebMethodRequest MethodRequest
		, string Name = null
		, Int32 IsFilterPreDisplayOrder = -1
		, Int32 FilterDisplayOrder = 0
		, Int32 IsPublic = -1
		, Int32 IsFilterPrimaryCountry = -1
		, string Search = null
		, enColRegion947 SortColumn = enColRegion947.DisplayOrder
		, bool SortAscending = true
		, int PageSize = 0
		, int PageNum = 0)
  {
	  //Variables
	  bool blnEnforceAccessLevel = true;
	  bool blnIsNonAuthenticatedAccess = (MethodRequest != null && MethodRequest.ModuleID == 10); // Master
	  if (blnIsNonAuthenticatedAccess)
	  {
		  blnEnforceAccessLevel = false;
	  }

	  CServiceResult objSR = this.GetServiceResult(MethodRequest, MethodBase.GetCurrentMethod(), blnEnforceAccessLevel);

	  //Validate Service Result
	  if (this.IsServiceResultError(objSR) == true)
	  {
		  return objSR;
	  }

	  try
	  {
		  CServiceDataEnumerable objSDE = new CServiceDataEnumerable();
		  CERegion947s objRegions = new CERegion947s();
		  objRegions = CSCRegion947.Instance().GetByForeignKey(Name, IsFilterPreDisplayOrder, FilterDisplayOrder, IsPublic, IsFilterPrimaryCountry, Search, SortColumn, SortAscending, PageSize, PageNum);
		  if (objRegions == null)
		  {
			  objRegions = new CERegion947s();
		  }

		  //Save result
		  objSDE.SetValue(objRegions);
		  objSR.Data = objSDE;
	  }
	  catch (Exception ex)
	  {
		  this.ConfigureExceptionResult(ex, objSR, false, false);
	  }

	  //Return the service result
	  return objSR;
  }

  /// <summary>
  /// Defaults are declared through CAttributeParameter rather than C# optional parameters.
  /// GetServiceResult receives no enforcement flag here, so the ModuleID 10 exception does not
  /// apply.
  /// </summary>
  [WebMethod(EnableSession = true)]
  [CAttributeWebMethodFormat(IsObjectParametersBased = true)]
  public CServiceResult RegionGetByForeignKeySummary(CWebMethodRequest MethodRequest
		, [CAttributeParameter(DefaultValue = null)] string Name
		, [CAttributeParameter(DefaultValue = -1)] Int32 IsFilterPreDisplayOrder
		, [CAttributeParameter(DefaultValue = 0)] Int32 FilterDisplayOrder
		, [CAttributeParameter(DefaultValue = -1)] Int32 IsPublic
		, [CAttributeParameter((object)enColRegion947.DisplayOrder)] enColRegion947 SortColumn
		, [CAttributeParameter(DefaultValue = true)] bool SortAscending
		, [CAttributeParameter(DefaultValue = 0)] int PageSize
		, [CAttributeParameter(DefaultValue = 0)] int PageNum)
  {
	  //Variables
	  CServiceResult objSR = this.GetServiceResult(MethodRequest, MethodBase.GetCurrentMethod());

	  //Validate Service Result
	  if (this.IsServiceResultError(objSR) == true)
	  {
		  return objSR;
	  }

	  try
	  {
		  CServiceDataEnumerable objSDE = new CServiceDataEnumerable();
		  CERegion947s objRegions = new CERegion947s();
		  objRegions = CSCRegion947.Instance().GetByForeignKeySummary(Name, IsFilterPreDisplayOrder, FilterDisplayOrder, IsPublic, SortColumn, SortAscending, PageSize, PageNum);
		  if (objRegions == null)
		  {
			  objRegions = new CERegion947s();
		  }

		  //Save result
		  objSDE.SetValue(objRegions);
		  objSR.Data = objSDE;
	  }
	  catch (Exception ex)
	  {
		  this.ConfigureExceptionResult(ex, objSR, false, false);
	  }

	  //Return the service result
	  return objSR;
  }
  /// <summary>
  /// An unknown RegionID yields a blank CERegion947 rather than an error; DeepLoad is passed to the
  /// client.
  /// </summary>
  [WebMethod(EnableSession = true)]
  [CAttributeWebMethodFormat(IsObjectParametersBased = true)]
  public CServiceResult RegionGetByPrimaryKey(
      [CAttributeParameter(DefaultValue = 0)] Int32 RegionID
      , [CAttributeParameter(DefaultValue = false)] bool DeepLoad)
  {
	  //Variables
	  CServiceResult objSR = this.GetServiceResult();
	  //Validate Service Result
	  if (this.IsServiceResultError(objSR) == true) return objSR;

	  try
	  {
		  CERegion947 objRegion = CSCRegion947.Instance().GetByPrimaryKey(RegionID, DeepLoad);
		  if (objRegion == null)
		  {
			  objRegion = new CERegion947();
		  }

		  //Save result
		  objSR.Data = objRegion;
	  }
	  catch (Exception ex)
	  {
		  this.ConfigureExceptionResult(ex, objSR, false, false);
	  }

	  //Return the service result
	  return objSR;
  }
  /// <summary>
  /// Checks for a duplicate name, optionally assigns the next display order to a new region, then
  /// returns the saved entity as Data.
  /// </summary>
  [WebMethod(EnableSession = true)]
  [CAttributeWebMethodFormat(IsObjectParametersBased = true)]
	[CAttributeWebMethodRoleAuthentication(IsAdministratorBase = true)]
	public CServiceResult RegionSave(
		CWebMethodRequest MethodRequest
		, [CAttributeParameter(DefaultValue = null)] CERegion947_JSON Region
		, [CAttributeParameter(DefaultValue = false)] bool DeepSave  
		, [CAttributeParameter(DefaultValue = false)] bool IsInitDisplayOrder)
  {
    CServiceResult objSR = this.GetServiceResult(MethodRequest, MethodBase.GetCurrentMethod());
    //Validate Service Result
    if (this.IsServiceResultError(objSR) == true) return objSR;

    try
    {
      string strCompareName = CLibraryUtils.ForceString(Region.Name);

      // The uniqueness check runs only for a nonempty name. Any returned region with a different
      // RegionID counts as a duplicate, with no exact-name recheck as in CountrySave.
      if (strCompareName != "")
      {
        CERegion947s colCheckRegion = CSCRegion947.Instance().GetByForeignKey(Region.Name, -1, 0, -1, -1, null);
        if (colCheckRegion != null && colCheckRegion.Any(o => o.RegionID != Region.RegionID))
        {
          throw new CRequestValidationEx("The specified name already exists. The region name must be unique.");
        }
      }


	    //Autogenerate the initial display order number
	    if (IsInitDisplayOrder && Region.RegionID == 0)
	    {
		    // A descending DisplayOrder sort with page size 1 and page 1 returns the region with
		    // the highest order. If that highest order is 7, the new region gets 8. If no regions
		    // exist, the order sent by the caller is kept.
		    CERegion947s list = CSCRegion947.Instance().GetByForeignKey(null, -1, 0, -1, -1, null, enColRegion947.DisplayOrder, false, 1, 1);
		    if (list != null && list.Any())
		    {
			    CERegion947 itemWithHighestDisplayOrder = list.First();
			    Region.DisplayOrder = itemWithHighestDisplayOrder.DisplayOrder + 1;
		    }
	    }


		  objSR.Data = CSCRegion947.Instance().Save(CAppManager.AppSettings
			  , Region
			  , "save"
			  , DeepSave);
		}
    catch (Exception ex)
    {
      this.ConfigureExceptionResult(ex, objSR, false, false);
    }

    //Return the service result
    return objSR;
  }
  /// <summary>
  /// A null list is treated as empty, and Delete is skipped when there is nothing to delete. Data
  /// is true in both cases.
  /// </summary>
  [WebMethod(EnableSession = true)]
  [CAttributeWebMethodRoleAuthentication(IsAdministratorBase = true)]
  [CAttributeWebMethodFormat(IsObjectParametersBased = true)]
	public CServiceResult RegionDelete(CWebMethodRequest MethodRequest
                                , [CAttributeParameter(DefaultValue = null)] CERegion947_JSON[] List)
  {
    //Variables
    CServiceResult objSR = this.GetServiceResult(MethodRequest, MethodBase.GetCurrentMethod());
    if (this.IsServiceResultError(objSR) == true) return objSR;
    try
    {
        CERegion947s objRegion = new CERegion947s();
        if (List != null) objRegion.AddRange(List);

        if (objRegion.Any())
        {
            try
            {
                CSCRegion947.Instance().Delete(CAppManager.AppSettings
                    , objRegion);
            }
            catch (InvalidOperationException invalidOperationException)
            {
                // An InvalidOperationException becomes a request validation error that keeps the
                // message and the inner exception; any other exception is rethrown unchanged.
                throw new CRequestValidationEx(invalidOperationException.Message, invalidOperationException);
            }
            catch (Exception)
            {
                throw;
            }
        }

        objSR.Data = true;
    }
    catch (Exception ex)
    {
        this.ConfigureExceptionResult(ex, objSR, false, false);
    }

      //Return the service result
      return objSR;
  }

}
