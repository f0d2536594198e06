/*
 * Exposes session-enabled web methods that read, save and delete patient populations, topics,
 * article favorites, ratings and comments, custom views and users by calling singleton client
 * services and wrapping their answers in a CServiceResult. Every method first gets the result
 * object from GetServiceResult and returns it at once if it already carries an error, so no data
 * call is made in that case. Exceptions are handed to ConfigureExceptionResult instead of
 * escaping, so callers learn of failures through the returned result. Delete methods turn an
 * InvalidOperationException into a CRequestValidationEx. UserPermissionSummary loads four
 * permission lists once and joins them in memory for each requested user.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Welravia.Web.Utils;

public partial class ws10 : CBaseWebService{ 
 	/// <summary>
 	/// Loads one patient population by key. When the client returns null, a new default-constructed
 	/// entity is sent back instead, so Data is never null on success.
 	/// </summary>
 	[System.Web.Services.WebMethod(EnableSession = true)]
		public CServiceResult PatientPopulationGetByPrimaryKey(int PatientPopulationID , bool DeepLoad  ){ 
			// This step and the error check below open every method here: an error already set on
			// the result short-circuits the call before any service is touched.
			CServiceResult lServiceResult = GetServiceResult();
			if (IsServiceResultError(lServiceResult))
			{
				return lServiceResult;
			}
			try
			{
				Project10.Business.Entities.CEPatientPopulation10 lReturn = Project10.Service.Client.CSCPatientPopulation10.Instance().GetByPrimaryKey(PatientPopulationID , DeepLoad  );
				if (lReturn == null)
				{
					lReturn = new Project10.Business.Entities.CEPatientPopulation10();
				}

				lServiceResult.Data = lReturn;
			}
			catch (Exception e)
			{
				// The exception is recorded on the result rather than rethrown, so the method
				// still returns normally with lServiceResult.
				ConfigureExceptionResult(e, lServiceResult);
			}
			return lServiceResult;
		} 
 	/// <summary>
 	/// Hands the JSON entity to the client Save with the app settings and the "save" action string;
 	/// whatever Save returns becomes Data. DeepSave is not forwarded.
 	/// </summary>
 	[System.Web.Services.WebMethod(EnableSession = true)]
		public CServiceResult PatientPopulationSave(Project10.Business.Entities.CEPatientPopulation10_JSON PatientPopulation , bool DeepSave  ){ 
			CServiceResult lServiceResult = GetServiceResult();
			if (IsServiceResultError(lServiceResult))
			{
				return lServiceResult;
			}
			try
			{
				lServiceResult.Data = Project10.Service.Client.CSCPatientPopulation10.Instance().Save(CAppManager.AppSettings , PatientPopulation , "save" );
			}
			catch (Exception e)
			{
				ConfigureExceptionResult(e, lServiceResult);
			}
			return lServiceResult;
		} 
 	/// <summary>
 	/// Resolves the requested IDs to loaded entities and deletes them as one collection. Example:
 	/// IDs [3, 3, 7, 9] where 9 does not exist become [3, 7, 9] after Distinct, and only entities 3
 	/// and 7 are passed to Delete; 9 is skipped without an error.
 	/// </summary>
 	[System.Web.Services.WebMethod(EnableSession = true)]
		public CServiceResult PatientPopulationDelete(List<int> PatientPopulationIDs ){ 
			CServiceResult lServiceResult = GetServiceResult();
			if (IsServiceResultError(lServiceResult))
			{
				return lServiceResult;
			}
			try
			{
				// Every population is loaded so that IDs can be matched in memory, so the cost of
				// this step grows with the whole table, not with the number of IDs.
				Project10.Business.Entities.CEPatientPopulation10s lListToDelete    = Project10.Service.Client.CSCPatientPopulation10.Instance().GetAll();
				Project10.Business.Entities.CEPatientPopulation10s lReturn    = new Project10.Business.Entities.CEPatientPopulation10s();
                // A null ID list is treated as empty, so Delete is still called, with an empty
                // collection.
                if (PatientPopulationIDs==null)
                {
					PatientPopulationIDs = new List<int>();
                }
                // Distinct keeps a repeated ID from adding the same entity to the delete list
                // twice.
                PatientPopulationIDs = PatientPopulationIDs.Distinct().ToList();

				// The outer loop follows the caller's ID order, so lReturn is in that order. The
				// inner loop stops at the first entity with a matching key.
				foreach (var lPatientPopulationID in PatientPopulationIDs)
				{
            	    foreach (Project10.Business.Entities.CEPatientPopulation10 lPatientPopulation in lListToDelete)
            	    {
						if (lPatientPopulation.PatientPopulationID == lPatientPopulationID)
						{
							lReturn.Add(lPatientPopulation);
            	        	break;
						}
            	    }
				}
				// An InvalidOperationException from Delete is rewrapped as a CRequestValidationEx
				// that keeps the message and the inner exception. Any other exception is rethrown
				// unchanged, and both reach the outer catch.
				try
				{
					Project10.Service.Client.CSCPatientPopulation10.Instance().Delete(CAppManager.AppSettings , lReturn );
				}
                catch (InvalidOperationException e)
                {
					throw new CRequestValidationEx(e.Message, e);
                }
                catch (Exception)
                {
					throw;
                }

				// True is set only when Delete returned without throwing, including the case where
				// no ID matched.
				lServiceResult.Data = true;
			}
			catch (Exception e)
			{
				ConfigureExceptionResult(e, lServiceResult);
			}
			return lServiceResult;
		} 
 	/// <summary>
 	/// Despite its name, this method takes only sort and paging arguments and forwards them
 	/// unchanged. The collection is wrapped in a CServiceDataEnumerable through SetValue, and a
 	/// null answer becomes an empty collection.
 	/// </summary>
 	[System.Web.Services.WebMethod(EnableSession = true)]
		public CServiceResult TopicGetByForeignKey( Project10.Business.Entities.enColTopic10 SortColumn , bool SortAscending , int PageSize , int PageNum   ){ 
			CServiceResult lServiceResult = GetServiceResult();
			if (IsServiceResultError(lServiceResult))
			{
				return lServiceResult;
			}
			try
			{
				CServiceDataEnumerable lReturn = new CServiceDataEnumerable();
				Project10.Business.Entities.CETopic10s lData = Project10.Service.Client.CSCTopic10.Instance().GetByForeignKey(SortColumn , SortAscending , PageSize , PageNum   );
				if (lData == null)
				{
					lData = new Project10.Business.Entities.CETopic10s();
				}
				
				lReturn.SetValue(lData);

				lServiceResult.Data = lReturn;
			}
			catch (Exception e)
			{
				ConfigureExceptionResult(e, lServiceResult);
			}
			return lServiceResult;
		} 
 	/// <summary>
 	/// Same shape as PatientPopulationGetByPrimaryKey: a missing topic comes back as a new empty
 	/// entity, not null.
 	/// </summary>
 	[System.Web.Services.WebMethod(EnableSession = true)]
		public CServiceResult TopicGetByPrimaryKey(int TopicID , bool DeepLoad  ){ 
			CServiceResult lServiceResult = GetServiceResult();
			if (IsServiceResultError(lServiceResult))
			{
				return lServiceResult;
			}
			try
			{
				Project10.Business.Entities.CETopic10 lReturn = Project10.Service.Client.CSCTopic10.Instance().GetByPrimaryKey(TopicID , DeepLoad  );
				if (lReturn == null)
				{
					lReturn = new Project10.Business.Entities.CETopic10();
				}

				lServiceResult.Data = lReturn;
			}
			catch (Exception e)
			{
				ConfigureExceptionResult(e, lServiceResult);
			}
			return lServiceResult;
		} 
 	/// <summary>
 	/// Saves the topic through the client with the "save" action; DeepSave is not forwarded.
 	/// </summary>
 	[System.Web.Services.WebMethod(EnableSession = true)]
		public CServiceResult TopicSave(Project10.Business.Entities.CETopic10_JSON Topic , bool DeepSave  ){ 
			CServiceResult lServiceResult = GetServiceResult();
			if (IsServiceResultError(lServiceResult))
			{
				return lServiceResult;
			}
			try
			{
				lServiceResult.Data = Project10.Service.Client.CSCTopic10.Instance().Save(CAppManager.AppSettings , Topic , "save" );
			}
			catch (Exception e)
			{
				ConfigureExceptionResult(e, lServiceResult);
			}
			return lServiceResult;
		} 
 	/// <summary>
 	/// Mirrors PatientPopulationDelete: null IDs become empty, duplicates are dropped, unknown IDs
 	/// are skipped, and an InvalidOperationException becomes a CRequestValidationEx.
 	/// </summary>
 	[System.Web.Services.WebMethod(EnableSession = true)]
		public CServiceResult TopicDelete(List<int> TopicIDs ){ 
			CServiceResult lServiceResult = GetServiceResult();
			if (IsServiceResultError(lServiceResult))
			{
				return lServiceResult;
			}
			try
			{
				// The full topic list is loaded as the pool that the requested IDs are matched
				// against.
				Project10.Business.Entities.CETopic10s lListToDelete    = Project10.Service.Client.CSCTopic10.Instance().GetAll();
				Project10.Business.Entities.CETopic10s lReturn    = new Project10.Business.Entities.CETopic10s();
                if (TopicIDs==null)
                {
					TopicIDs = new List<int>();
                }
                TopicIDs = TopicIDs.Distinct().ToList();

				foreach (var lTopicID in TopicIDs)
				{
            	    foreach (Project10.Business.Entities.CETopic10 lTopic in lListToDelete)
            	    {
						if (lTopic.TopicID == lTopicID)
						{
							lReturn.Add(lTopic);
            	        	break;
						}
            	    }
				}
				try
				{
					Project10.Service.Client.CSCTopic10.Instance().Delete(CAppManager.AppSettings , lReturn );
				}
                catch (InvalidOperationException e)
                {
					throw new CRequestValidationEx(e.Message, e);
                }
                catch (Exception)
                {
					throw;
                }

				lServiceResult.Data = true;
			}
			catch (Exception e)
			{
				ConfigureExceptionResult(e, lServiceResult);
			}
			return lServiceResult;
		} 
 	/// <summary>
 	/// Lists favorites for an article and user pair. It sorts by AddDate with the flag set to true
 	/// and passes the two -1 arguments through as they are; a null answer becomes an empty
 	/// collection.
 	/// </summary>
 	[System.Web.Services.WebMethod(EnableSession = true)]
		public CServiceResult ArticleUserFavoriteGetByForeignKey( int Article_ID , int User_ID  ){ 
			CServiceResult lServiceResult = GetServiceResult();
			if (IsServiceResultError(lServiceResult))
			{
				return lServiceResult;
			}
			try
			{
				CServiceDataEnumerable lReturn = new CServiceDataEnumerable();
				Project10.Business.Entities.CEArticleUserFavorite10s lData = Project10.Service.Client.CSCArticleUserFavorite10.Instance().GetByForeignKey(Article_ID , User_ID , Project10.Business.Entities.enColArticleUserFavorite10.AddDate , true , -1 , -1  );
				if (lData == null)
				{
					lData = new Project10.Business.Entities.CEArticleUserFavorite10s();
				}
				
				lReturn.SetValue(lData);

				lServiceResult.Data = lReturn;
			}
			catch (Exception e)
			{
				ConfigureExceptionResult(e, lServiceResult);
			}
			return lServiceResult;
		} 
 	/// <summary>
 	/// Always builds a fresh favorite entity with only ArticleID and UserID set and saves it. No
 	/// existing row is looked up first.
 	/// </summary>
 	[System.Web.Services.WebMethod(EnableSession = true)]
		public CServiceResult ArticleUserFavoriteSave(int Article_ID, int User_ID ){ 
			CServiceResult lServiceResult = GetServiceResult();
			if (IsServiceResultError(lServiceResult))
			{
				return lServiceResult;
			}
			try
			{
				Project10.Business.Entities.CEArticleUserFavorite10 ArticleUserFavorite = new Project10.Business.Entities.CEArticleUserFavorite10();
				ArticleUserFavorite.ArticleID = Article_ID; 
				ArticleUserFavorite.UserID = User_ID; 
				lServiceResult.Data = Project10.Service.Client.CSCArticleUserFavorite10.Instance().Save(CAppManager.AppSettings , ArticleUserFavorite , "save" );
			}
			catch (Exception e)
			{
				ConfigureExceptionResult(e, lServiceResult);
			}
			return lServiceResult;
		} 
 	/// <summary>
 	/// Fetches every favorite for the pair through the two-argument overload and deletes that whole
 	/// collection, so each matching row is removed together. Data becomes true once Delete returns
 	/// without throwing.
 	/// </summary>
 	[System.Web.Services.WebMethod(EnableSession = true)]
		public CServiceResult ArticleUserFavoriteDelete(int Article_ID, int User_ID ){ 
			CServiceResult lServiceResult = GetServiceResult();
			if (IsServiceResultError(lServiceResult))
			{
				return lServiceResult;
			}
			try
			{
				Project10.Business.Entities.CEArticleUserFavorite10s InstDel_e = Project10.Service.Client.CSCArticleUserFavorite10.Instance().GetByForeignKey(Article_ID ,User_ID  );
				try
				{
					Project10.Service.Client.CSCArticleUserFavorite10.Instance().Delete(CAppManager.AppSettings , InstDel_e);
				}
                catch (InvalidOperationException e)
                {
					throw new CRequestValidationEx(e.Message, e);
                }
                catch (Exception)
                {
					throw;
                }

				lServiceResult.Data = true;
			}
			catch (Exception e)
			{
				ConfigureExceptionResult(e, lServiceResult);
			}
			return lServiceResult;
		} 
 	/// <summary>
 	/// Same query shape as the favorite lookup, applied to ratings: sorted by AddDate, and an empty
 	/// collection replaces null.
 	/// </summary>
 	[System.Web.Services.WebMethod(EnableSession = true)]
		public CServiceResult ArticleUserRatingGetByForeignKey( int Article_ID , int User_ID  ){ 
			CServiceResult lServiceResult = GetServiceResult();
			if (IsServiceResultError(lServiceResult))
			{
				return lServiceResult;
			}
			try
			{
				CServiceDataEnumerable lReturn = new CServiceDataEnumerable();
				Project10.Business.Entities.CEArticleUserRating10s lData = Project10.Service.Client.CSCArticleUserRating10.Instance().GetByForeignKey(Article_ID , User_ID , Project10.Business.Entities.enColArticleUserRating10.AddDate , true , -1 , -1  );
				if (lData == null)
				{
					lData = new Project10.Business.Entities.CEArticleUserRating10s();
				}
				
				lReturn.SetValue(lData);

				lServiceResult.Data = lReturn;
			}
			catch (Exception e)
			{
				ConfigureExceptionResult(e, lServiceResult);
			}
			return lServiceResult;
		} 
 	/// <summary>
 	/// Updates an existing rating if there is one, otherwise creates a new one. Example: if article
 	/// 12 and user 4 already have a row rated 3.0, a call with 4.5 loads that row, sets Rating to
 	/// 4.5 and saves it. With no row, a new entity holding 12, 4 and 4.5 is saved.
 	/// </summary>
 	[System.Web.Services.WebMethod(EnableSession = true)]
		public CServiceResult ArticleUserRatingSave(int Article_ID, int User_ID, double Rating ){ 
			CServiceResult lServiceResult = GetServiceResult();
			if (IsServiceResultError(lServiceResult))
			{
				return lServiceResult;
			}
			try
			{
				Project10.Business.Entities.CEArticleUserRating10 ArticleUserRating = new Project10.Business.Entities.CEArticleUserRating10();
				Project10.Business.Entities.CEArticleUserRating10s o_ArticleRating = Project10.Service.Client.CSCArticleUserRating10.Instance().GetByForeignKey(Article_ID , User_ID , Project10.Business.Entities.enColArticleUserRating10.AddDate , true , -1 , -1  );
				// Only the first row of the AddDate-sorted result is updated when several exist
				// for the pair.
				if (o_ArticleRating.Any())
				{
					ArticleUserRating = o_ArticleRating[0];
					ArticleUserRating.Rating = Rating; 
				}
				else
				{
					ArticleUserRating.ArticleID = Article_ID; 
					ArticleUserRating.UserID = User_ID; 
					ArticleUserRating.Rating = Rating; 
				}
				lServiceResult.Data = Project10.Service.Client.CSCArticleUserRating10.Instance().Save(CAppManager.AppSettings , ArticleUserRating , "save" );
			}
			catch (Exception e)
			{
				ConfigureExceptionResult(e, lServiceResult);
			}
			return lServiceResult;
		} 
 	/// <summary>
 	/// Deletes every rating row found for the article and user pair in one call; an
 	/// InvalidOperationException becomes a CRequestValidationEx.
 	/// </summary>
 	[System.Web.Services.WebMethod(EnableSession = true)]
		public CServiceResult ArticleUserRatingDelete(int Article_ID, int User_ID ){ 
			CServiceResult lServiceResult = GetServiceResult();
			if (IsServiceResultError(lServiceResult))
			{
				return lServiceResult;
			}
			try
			{
				Project10.Business.Entities.CEArticleUserRating10s InstDel_e = Project10.Service.Client.CSCArticleUserRating10.Instance().GetByForeignKey(Article_ID ,User_ID  );
				try
				{
					Project10.Service.Client.CSCArticleUserRating10.Instance().Delete(CAppManager.AppSettings , InstDel_e);
				}
                catch (InvalidOperationException e)
                {
					throw new CRequestValidationEx(e.Message, e);
                }
                catch (Exception)
                {
					throw;
                }

				lServiceResult.Data = true;
			}
			catch (Exception e)
			{
				ConfigureExceptionResult(e, lServiceResult);
			}
			return lServiceResult;
		} 
 	/// <summary>
 	/// Returns the custom view rows for one user as an enumerable result, with an empty collection
 	/// in place of null.
 	/// </summary>
 	[System.Web.Services.WebMethod(EnableSession = true)]
		public CServiceResult CustomizeViewGetByForeignKey( int UserID ){ 
			CServiceResult lServiceResult = GetServiceResult();
			if (IsServiceResultError(lServiceResult))
			{
				return lServiceResult;
			}
			try
			{
				CServiceDataEnumerable lReturn = new CServiceDataEnumerable();
				Project10.Business.Entities.CECustomizeView10s lData = Project10.Service.Client.CSCCustomizeView10.Instance().GetByForeignKey(UserID  );
				if (lData == null)
				{
					lData = new Project10.Business.Entities.CECustomizeView10s();
				}
				
				lReturn.SetValue(lData);

				lServiceResult.Data = lReturn;
			}
			catch (Exception e)
			{
				ConfigureExceptionResult(e, lServiceResult);
			}
			return lServiceResult;
		} 
 	/// <summary>
 	/// Saves the posted custom view through the client with the "save" action and returns whatever
 	/// Save returns.
 	/// </summary>
 	[System.Web.Services.WebMethod(EnableSession = true)]
		public CServiceResult CustomizeViewSave(Project10.Business.Entities.CECustomizeView10_JSON CustomizeView ){ 
			CServiceResult lServiceResult = GetServiceResult();
			if (IsServiceResultError(lServiceResult))
			{
				return lServiceResult;
			}
			try
			{
				lServiceResult.Data = Project10.Service.Client.CSCCustomizeView10.Instance().Save(CAppManager.AppSettings , CustomizeView , "save" );
			}
			catch (Exception e)
			{
				ConfigureExceptionResult(e, lServiceResult);
			}
			return lServiceResult;
		} 
 	/// <summary>
 	/// Fetches comments for the article and user pair using the AdditionalPermissionUserFilter
 	/// column. The 0, 0 and trailing true arguments are forwarded as is, and Deep_Load is not
 	/// passed on.
 	/// </summary>
 	[System.Web.Services.WebMethod(EnableSession = true)]
		public CServiceResult ArticleUserCommentGetByForeignKey( int Article_ID , int User_ID, bool Deep_Load   ){ 
			CServiceResult lServiceResult = GetServiceResult();
			if (IsServiceResultError(lServiceResult))
			{
				return lServiceResult;
			}
			try
			{
				CServiceDataEnumerable lReturn = new CServiceDataEnumerable();
				Project10.Business.Entities.CEArticleUserComment10s lData = Project10.Service.Client.CSCArticleUserComment10.Instance().GetByForeignKey(Article_ID , User_ID , Project10.Business.Entities.enColArticleUserComment10.AdditionalPermissionUserFilter , true , 0 , 0, true ); 
				if (lData == null)
				{
					lData = new Project10.Business.Entities.CEArticleUserComment10s();
				}
				
				lReturn.SetValue(lData);

				lServiceResult.Data = lReturn;
			}
			catch (Exception e)
			{
				ConfigureExceptionResult(e, lServiceResult);
			}
			return lServiceResult;
		} 
 	/// <summary>
 	/// The comment's Date is overwritten with the server's local DateTime.Now before saving, so any
 	/// date sent by the client is ignored.
 	/// </summary>
 	[System.Web.Services.WebMethod(EnableSession = true)]
		public CServiceResult ArticleUserCommentSave(Project10.Business.Entities.CEArticleUserComment10_JSON ArticleUserComment ){ 
			CServiceResult lServiceResult = GetServiceResult();
			if (IsServiceResultError(lServiceResult))
			{
				return lServiceResult;
			}
			try
			{
				ArticleUserComment.Date = DateTime.Now;
				lServiceResult.Data = Project10.Service.Client.CSCArticleUserComment10.Instance().Save(CAppManager.AppSettings , ArticleUserComment , "save" );
			}
			catch (Exception e)
			{
				ConfigureExceptionResult(e, lServiceResult);
			}
			return lServiceResult;
		} 
 	/// <summary>
 	/// Deletes the posted comment entity directly, without loading it first, and echoes that same
 	/// entity back as Data. Here the CRequestValidationEx is given straight to
 	/// ConfigureExceptionResult rather than thrown to an outer catch.
 	/// </summary>
 	[System.Web.Services.WebMethod(EnableSession = true)]
		public CServiceResult ArticleUserCommentDelete(Project10.Business.Entities.CEArticleUserComment10_JSON Comment ){ 
			CServiceResult lServiceResult = GetServiceResult();
			if (IsServiceResultError(lServiceResult))
			{
				return lServiceResult;
			}
			try
			{
			    Project10.Service.Client.CSCArticleUserComment10.Instance().Delete(CAppManager.AppSettings , Comment);
                lServiceResult.Data = Comment;
			}
            catch (InvalidOperationException e)
            {
				ConfigureExceptionResult(new CRequestValidationEx(e.Message, e), lServiceResult);
            }
			catch (Exception e)
			{
				ConfigureExceptionResult(e, lServiceResult);
			}
			return lServiceResult;
		} 
 	/// <summary>
 	/// Forwards every filter, sort and paging argument to the project client's permission-filtered
 	/// user query. The users are wrapped as an enumerable result, with an empty collection in place
 	/// of null.
 	/// </summary>
 	[System.Web.Services.WebMethod(EnableSession = true)]
		public CServiceResult UserGetByForeignKeyPermissionFilter( int IsDeleted , int PermissionID , int FilterPermissionRoleID , int FilterPermissionCountryID , int FilterPermissionCountryCanEdit , Base.Business.Entities.enColUser SortColumn , bool SortAscending , int PageSize , int PageNum   ){ 
			CServiceResult lServiceResult = GetServiceResult();
			if (IsServiceResultError(lServiceResult))
			{
				return lServiceResult;
			}
			try
			{
				CServiceDataEnumerable lReturn = new CServiceDataEnumerable();
				Base.Business.Entities.CEUsers lData = Project10.Service.Client.CSCProject10.Instance().UserGetByForeignKeyPermissionFilter(IsDeleted , PermissionID , FilterPermissionRoleID , FilterPermissionCountryID , FilterPermissionCountryCanEdit , SortColumn , SortAscending , PageSize , PageNum   );
				if (lData == null)
				{
					lData = new Base.Business.Entities.CEUsers();
				}
				
				lReturn.SetValue(lData);

				lServiceResult.Data = lReturn;
			}
			catch (Exception e)
			{
				ConfigureExceptionResult(e, lServiceResult);
			}
			return lServiceResult;
		} 
 	/// <summary>
 	/// Builds one summary per distinct requested user, joining roles, permissions, permission roles
 	/// and permission countries in memory. Example: user 5 with permissions P1 and P2, where P1 has
 	/// roles RoleA and RoleB, gets two detail entries, and P1's UserPermissionRoleStr is "RoleA,
 	/// RoleB".
 	/// </summary>
 	[System.Web.Services.WebMethod(EnableSession = true)]
		public CServiceResult UserPermissionSummary(int[] ListUserID ){ 
			CServiceResult lServiceResult = GetServiceResult();
			if (IsServiceResultError(lServiceResult))
			{
				return lServiceResult;
			}
			try
			{
                CUserPermissionSummary10s lReturn       = new CUserPermissionSummary10s();
                List<int> o_UserIDList                  = new List<int>();

                // All four lists are loaded once before the loop and filtered in memory per user.
                // Work therefore grows with the number of users times the size of these lists, but
                // no service call is made inside the loop.
                Base.Business.Entities.CEUserRoles o_llUserRoles                            = Base.Service.Client.CSCUserRole.Instance().GetByForeignKey();
                Project10.Business.Entities.CEUserPermission10s o_UserPermission            = Project10.Service.Client.CSCUserPermission10.Instance().GetByForeignKey(0, 0, 1);
                Project10.Business.Entities.CEUserPermissionRole10s o_UserPermissionRole    = Project10.Service.Client.CSCUserPermissionRole10.Instance().GetByForeignKey();
                Project10.Business.Entities.CEUserPermissionCountry10s o_UserPermissionCountry = Project10.Service.Client.CSCUserPermissionCountry10.Instance().GetByForeignKey();

                // A null array yields an empty summary list; Distinct keeps a repeated user ID
                // from producing two summaries.
                if (ListUserID != null)
                    o_UserIDList.AddRange(ListUserID.Distinct());

                // Null lists are replaced by empty ones so the Where calls in the loop do not run
                // over a null source.
                if (o_llUserRoles == null)
                    o_llUserRoles = new Base.Business.Entities.CEUserRoles();

                if (o_UserPermission == null)
                    o_UserPermission = new Project10.Business.Entities.CEUserPermission10s();

                if (o_UserPermissionRole == null)
                    o_UserPermissionRole = new Project10.Business.Entities.CEUserPermissionRole10s();

                if (o_UserPermissionCountry == null)
                    o_UserPermissionCountry = new Project10.Business.Entities.CEUserPermissionCountry10s();

                // Each requested user gets a summary even with no matching rows, and lReturn
                // follows the order of the distinct IDs.
                for (int i = 0; i < o_UserIDList.Count; i++)
                {
                    int li_UserID = o_UserIDList[i];
                    CUserPermissionSummary10 lo_UserPermissionSummary10 = new CUserPermissionSummary10();

                    lo_UserPermissionSummary10.UserID = li_UserID;
                    // Where is lazy; this filter runs only when ToArray is called below.
                    IEnumerable<Base.Business.Entities.CEUserRole> lo_UserRoleList = o_llUserRoles.Where(o => o.UserID == li_UserID);
                    if (o_llUserRoles.Any())
                    {
                        lo_UserPermissionSummary10.UserRoles = lo_UserRoleList.ToArray();
                    }

                    List<CUserPermissionDetail10> llo_UserPermissionDetail10 = new List<CUserPermissionDetail10>();
                    // Each of this user's permission rows becomes one detail entry keyed by
                    // PermissionID.
                    IEnumerable<Project10.Business.Entities.CEUserPermission10> lo_UserPermission10 = o_UserPermission.Where(o => o.UserID == li_UserID);
                    if (lo_UserPermission10.Any())
                    {
                        foreach (var _userPerm in lo_UserPermission10)
                        {
                            CUserPermissionDetail10 lo_UserPermissionDetail10 = new CUserPermissionDetail10();

                            lo_UserPermissionDetail10.PermissionID = _userPerm.PermissionID;
                            // Permission roles are matched on UserPermissionID, and their
                            // RoleIDName values are joined with ", ". With no roles,
                            // UserPermissionRoleStr keeps its default.
                            IEnumerable<Project10.Business.Entities.CEUserPermissionRole10> lo_UserPermissionRole10 = o_UserPermissionRole.Where(pr => pr.UserPermissionID == _userPerm.UserPermissionID);
                            if (lo_UserPermissionRole10.Any())
                            {
                                lo_UserPermissionDetail10.UserPermissionRoleStr = string.Join(", ", lo_UserPermissionRole10.Select(pr => pr.RoleIDName).ToArray());
                            }

                            // Country rows for the permission are projected to name, CanEdit and
                            // CanView. With none, UserPermissionCountryList keeps its default.
                            IEnumerable<Project10.Business.Entities.CEUserPermissionCountry10> lo_UserPermissionCountry10 = o_UserPermissionCountry.Where(pc => pc.UserPermissionID == _userPerm.UserPermissionID);
                            if (lo_UserPermissionCountry10.Any())
                            {
                                lo_UserPermissionDetail10.UserPermissionCountryList = lo_UserPermissionCountry10.Select(x => new CUserPermissionCountryDetail10
                                {
                                    CountryName = x.CountryIDName,
                                    CanEdit = x.CanEdit,
                                    CanView = x.CanView
                                }).ToArray();
                            }
                            llo_UserPermissionDetail10.Add(lo_UserPermissionDetail10);
                        }
                    }

                    // PermissionList is always assigned, as an empty array when the user has no
                    // permission rows.
                    lo_UserPermissionSummary10.PermissionList = llo_UserPermissionDetail10.ToArray();
                    lReturn.Add(lo_UserPermissionSummary10);
                }

                lServiceResult.Data = lReturn;
            }
			catch (Exception e)
			{
				ConfigureExceptionResult(e, lServiceResult);
			}
			return lServiceResult;
		} 

	/// <summary>
	/// Searches users by deleted flag, username and email. LoginNum is handled apart from the other
	/// sort columns, because for it the sorting and paging are not requested from the service.
	/// </summary>
	[System.Web.Services.WebMethod(EnableSession = true)]
	public CServiceResult UserGetByForeignKey(int IsDeleted, string Username, string Email, Base.Business.Entities.enColUser SortColumn, bool SortAscending, int PageSize, int PageNum)
	{
		CServiceResult lServiceResult = GetServiceResult();
		if (IsServiceResultError(lServiceResult))
		{
			return lServiceResult;
		}
		try
		{
			CServiceDataEnumerable lReturn = new CServiceDataEnumerable();
			Base.Business.Entities.CEUsers lData = new Base.Business.Entities.CEUsers();

			if (SortColumn == Base.Business.Entities.enColUser.LoginNum)
			{
				// For LoginNum, users are fetched sorted by UserID with 0 and 0 as the paging
				// arguments. CUtils.SetSortedEntityList then orders them by LoginNum and applies
				// SortAscending, PageNum and PageSize into lSortedList, which starts as the same
				// object as lData.
				Base.Business.Entities.CEUsers lUserData = Base.Service.Client.CSCUser.Instance().GetByForeignKey(IsDeleted, Username, Email, -1, Base.Business.Entities.enColUser.UserID, true, 0, 0);
				WebApplication.IEntityList lSortedList = lData;
				CUtils.SetSortedEntityList<Base.Business.Entities.CEUser>(CUtils.GetProperty<Base.Business.Entities.CEUser>(o => o.LoginNum), lUserData, SortAscending, PageNum, PageSize, ref lSortedList);
			}
			else
			{
				// For any other column, the service applies the sort and paging itself, and its
				// answer replaces the empty lData.
				lData = Base.Service.Client.CSCUser.Instance().GetByForeignKey(IsDeleted, Username, Email, -1, SortColumn, SortAscending, PageSize, PageNum);
			}

			// The client may return null; an empty users collection is sent instead so Data always
			// holds a collection on success.
			if (lData == null)
			{
				lData = new Base.Business.Entities.CEUsers();
			}

			lReturn.SetValue(lData);

			lServiceResult.Data = lReturn;
		}
		catch (Exception e)
		{
			ConfigureExceptionResult(e, lServiceResult);
		}
		return lServiceResult;
	}
}
