/*
 * Exposes session-enabled web methods of the partial ws10 service that read, save and delete slide
 * and presentation records (slide user presentations, slide votes, presentation ratings, user
 * presentation ratings, presentation favourites, slides, slide texts and slide comments) by
 * forwarding to the singleton CSC client classes. Every method first obtains a CServiceResult from
 * GetServiceResult and returns it straight away when IsServiceResultError flags it. Otherwise the
 * work runs in a try block and any exception is recorded through ConfigureExceptionResult, so
 * callers receive a result object rather than a thrown exception. Foreign-key reads return a page
 * wrapped in CServiceDataEnumerable, primary-key reads return a single entity, saves return
 * whatever the client's Save returns, and deletes match IDs against GetAll before calling Delete
 * and setting Data to true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Mail;
using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;
using Welravia.Business.EntityFramework;
using Welravia.Web.WebServices;
using Base.Business.Entities;
using Base.Business.Entities.Settings.SearchGridSetting;
using Welravia.Client.Services;
using Welravia.Common;
using Welravia.CommonService;
using Welravia.Business.Entities;
using Welravia.Business.Entities.BusinessEntityDataService.MasterDetail;
using System.Web.Security;
using Base.Business.Entities.Settings.Menus;
using Welravia.Web.Utils;
using Welravia.Web.Base;
using WebApplication.Base;
using Welravia.BusinessLogic;
using Welravia.Presentation.HTML.Extensions;
using Project1010.UI;

using  Project947.UI;

using Project10.Business.Entities;
using Project10.Business.Entities.Generated;
using Project10.Business.Entities.Assembly;
using Project10.Service.Client;
using Project10.Service.Client.Generated;
using Project10.Service.Client.Assembly;

using  Project947.Service.Client;

using  Project947.Service.Client.Generated;

using  Project947.Service.Client.Assembly;

using  Project947.Business.Entities;

using  Project947.Business.Entities.Generated;

using  Project947.Business.Entities.Assembly;
using Project10.UI.Generated;

/// <summary>
/// Summary description for ws10
/// </summary>
public partial class ws10 : CBaseWebService
{
	/// <summary>
	/// Deletes slide user presentation records chosen by ID. IDs that match no loaded record are
	/// dropped without notice, so Data ends as true whenever Delete itself does not throw, even if
	/// nothing matched.
	/// </summary>
	[WebMethod(EnableSession = true)]
	public CServiceResult SlideUserPresentationDelete(List<int> SlideUserPresentationIDs)
	{
		// The result object is created before any data access. If IsServiceResultError flags it,
		// the method returns it unchanged and nothing is loaded or deleted.
		CServiceResult oServiceResult = GetServiceResult();
		if (IsServiceResultError(oServiceResult))
			return oServiceResult;
		try
        {
			// Loads every record so the requested IDs can be matched in memory. The cost therefore
			// follows the size of the whole set, not the number of IDs passed.
			CESlideUserPresentation10s oAllCESlideUserPresentation10s = CSCSlideUserPresentation10.Instance().GetAll();
			CESlideUserPresentation10s oCESlideUserPresentation10s = new CESlideUserPresentation10s();
			// A null list from the caller is treated as empty. Delete is then called with an empty
			// collection, and the method still reports true if that call succeeds.
			if (SlideUserPresentationIDs == null)
				SlideUserPresentationIDs = new List<int>();
			// Removes duplicate IDs so the same entity is not added to the delete collection
			// twice. For example, [5, 5, 9] becomes [5, 9].
			SlideUserPresentationIDs = SlideUserPresentationIDs.Distinct().ToList();
			// For each requested ID, the inner loop scans all loaded records and takes the first
			// one with a matching SlideUserPresentationID, then stops at the break. With IDs [5,
			// 9] where only record 5 exists, the collection passed to Delete holds one entity.
			foreach (int selectedID in SlideUserPresentationIDs)
			{
				foreach (CESlideUserPresentation10 obCESlideUserPresentation10 in oAllCESlideUserPresentation10s)
				{
					if (obCESlideUserPresentation10.SlideUserPresentationID == selectedID)
					{
						oCESlideUserPresentation10s.Add(obCESlideUserPresentation10);
						break;
					}
				}
			}
			try
			{
				// Delete receives the matched entities, not the raw IDs, together with the
				// application settings.
				CSCSlideUserPresentation10.Instance().Delete(CAppManager.AppSettings, oCESlideUserPresentation10s);
			}
			catch (InvalidOperationException exInvalid)
			{
			    // An InvalidOperationException from Delete is wrapped in CRequestValidationEx,
			    // keeping its message and the original as the inner exception. The outer catch
			    // then hands ConfigureExceptionResult a request-validation error instead of a
			    // generic one.
			    throw new CRequestValidationEx(exInvalid.Message, exInvalid);
			}
			catch
			{
				// The bare rethrow passes every other exception on unchanged, with its stack
				// trace, to the outer catch.
				throw;
			}
			// Data is set to true only after Delete has returned without an exception.
			oServiceResult.Data = true;
		}
		catch (Exception ex)
		{
			// Any failure, including the wrapped validation error, is written into the result
			// instead of propagating to the web service caller.
			ConfigureExceptionResult(ex, oServiceResult);
		}
		return oServiceResult;
	}
	/// <summary>
	/// Returns one page of user slide votes filtered by UserID and SlideID. The sort column, sort
	/// direction, page size and page number are passed to the client unchanged.
	/// </summary>
	[WebMethod(EnableSession = true)]
	public CServiceResult UserSlideVotesGetByForeignKey(int UserID, int SlideID, enColUserSlideVotes10 SortColumn, bool SortAscending, int PageSize, int PageNum)
	{
		CServiceResult oServiceResult = GetServiceResult();
		if (IsServiceResultError(oServiceResult))
			return oServiceResult;
		try
		{
            CServiceDataEnumerable oCServiceDataPage = new CServiceDataEnumerable();
			// The freshly created collection is replaced at once by the query result, so only the
			// null check below guarantees a non-null value.
			CEUserSlideVotes10s oCEUserSlideVotes10s = new CEUserSlideVotes10s();
			oCEUserSlideVotes10s = CSCUserSlideVotes10.Instance().GetByForeignKey(UserID, SlideID, SortColumn, SortAscending, PageSize, PageNum);
			// A null result becomes an empty collection, so the caller receives an empty page
			// rather than a null payload.
			if (oCEUserSlideVotes10s == null)
				oCEUserSlideVotes10s = new CEUserSlideVotes10s();
			// SetValue wraps the collection in the page container, which becomes the result's
			// Data.
			oCServiceDataPage.SetValue(oCEUserSlideVotes10s);
			oServiceResult.Data = oCServiceDataPage;
		}
		catch (Exception ex)
		{
			ConfigureExceptionResult(ex, oServiceResult);
		}
		return oServiceResult;
	}
	/// <summary>
	/// Loads one vote by its primary key, forwarding DeepLoad to the client.
	/// </summary>
	[WebMethod(EnableSession = true)]
	public CServiceResult UserSlideVotesGetByPrimaryKey(int UserSlideVotesID, bool DeepLoad)
	{
		CServiceResult oServiceResult = GetServiceResult();
		if (IsServiceResultError(oServiceResult))
			return oServiceResult;
		try
		{
			CEUserSlideVotes10 oCEUserSlideVotes10 = new CEUserSlideVotes10();
			oCEUserSlideVotes10 = CSCUserSlideVotes10.Instance().GetByPrimaryKey(UserSlideVotesID, DeepLoad);
			// When no record comes back, a default-constructed entity is returned in its place.
			// Callers therefore cannot detect "not found" with a null check and must inspect the
			// entity's fields.
			if (oCEUserSlideVotes10 == null)
				oCEUserSlideVotes10 = new CEUserSlideVotes10();
			oServiceResult.Data = oCEUserSlideVotes10;
		}
		catch (Exception ex)
		{
			ConfigureExceptionResult(ex, oServiceResult);
		}
		return oServiceResult;
	}
	/// <summary>
	/// Saves a vote sent as JSON and returns the client's Save result as Data.
	/// </summary>
	[WebMethod(EnableSession = true)]
	public CServiceResult UserSlideVotesSave(CEUserSlideVotes10_JSON UserSlideVotes, bool DeepSave)
	{
		CServiceResult oServiceResult = GetServiceResult();
		if (IsServiceResultError(oServiceResult))
			return oServiceResult;
		try
		{
			// The JSON object is converted to the entity type with an explicit cast before the
			// call. The literal "save" is passed as the client's third argument.
			oServiceResult.Data = CSCUserSlideVotes10.Instance().Save(CAppManager.AppSettings, (CEUserSlideVotes10)UserSlideVotes, "save");
		}
		catch(Exception ex)
		{
			 ConfigureExceptionResult(ex, oServiceResult);
		}
		return oServiceResult;
	}
	/// <summary>
	/// Deletes user slide votes by ID, following the same load-all, match and delete sequence as
	/// SlideUserPresentationDelete.
	/// </summary>
	[WebMethod(EnableSession = true)]
	public CServiceResult UserSlideVotesDelete(List<int> UserSlideVotesIDs)
	{
		CServiceResult oServiceResult = GetServiceResult();
		if (IsServiceResultError(oServiceResult))
			return oServiceResult;
		try
        {
			CEUserSlideVotes10s oAllCEUserSlideVotes10s = CSCUserSlideVotes10.Instance().GetAll();
			CEUserSlideVotes10s oCEUserSlideVotes10s = new CEUserSlideVotes10s();
			if (UserSlideVotesIDs == null)
				UserSlideVotesIDs = new List<int>();
			UserSlideVotesIDs = UserSlideVotesIDs.Distinct().ToList();
			foreach (int selectedID in UserSlideVotesIDs)
			{
				foreach (CEUserSlideVotes10 obCEUserSlideVotes10 in oAllCEUserSlideVotes10s)
				{
					// Matching uses the entity's UserSlideVoteID field against each requested ID.
					if (obCEUserSlideVotes10.UserSlideVoteID == selectedID)
					{
						oCEUserSlideVotes10s.Add(obCEUserSlideVotes10);
						break;
					}
				}
			}
			try
			{
				CSCUserSlideVotes10.Instance().Delete(CAppManager.AppSettings, oCEUserSlideVotes10s);
			}
			catch (InvalidOperationException exInvalid)
			{
			    // Translates the client's InvalidOperationException into a request-validation
			    // error, as in the other delete methods.
			    throw new CRequestValidationEx(exInvalid.Message, exInvalid);
			}
			catch
			{
				throw;
			}
			oServiceResult.Data = true;
		}
		catch (Exception ex)
		{
			ConfigureExceptionResult(ex, oServiceResult);
		}
		return oServiceResult;
	}
	/// <summary>
	/// Returns one page of presentation ratings filtered by PresentationID alone.
	/// </summary>
	[WebMethod(EnableSession = true)]
	public CServiceResult PresentationRatingGetByForeignKey(int PresentationID, enColPresentationRating10 SortColumn, bool SortAscending, int PageSize, int PageNum)
	{
		CServiceResult oServiceResult = GetServiceResult();
		if (IsServiceResultError(oServiceResult))
			return oServiceResult;
		try
		{
            CServiceDataEnumerable oCServiceDataPage = new CServiceDataEnumerable();
			CEPresentationRating10s oCEPresentationRating10s = new CEPresentationRating10s();
			oCEPresentationRating10s = CSCPresentationRating10.Instance().GetByForeignKey(PresentationID, SortColumn, SortAscending, PageSize, PageNum);
			// A null collection is replaced with an empty one so the page is never null.
			if (oCEPresentationRating10s == null)
				oCEPresentationRating10s = new CEPresentationRating10s();
			oCServiceDataPage.SetValue(oCEPresentationRating10s);
			oServiceResult.Data = oCServiceDataPage;
		}
		catch (Exception ex)
		{
			ConfigureExceptionResult(ex, oServiceResult);
		}
		return oServiceResult;
	}
	/// <summary>
	/// Loads a single presentation rating by key. It returns a default entity instead of null when
	/// nothing is found.
	/// </summary>
	[WebMethod(EnableSession = true)]
	public CServiceResult PresentationRatingGetByPrimaryKey(int PresentationRatingID, bool DeepLoad)
	{
		CServiceResult oServiceResult = GetServiceResult();
		if (IsServiceResultError(oServiceResult))
			return oServiceResult;
		try
		{
			CEPresentationRating10 oCEPresentationRating10 = new CEPresentationRating10();
			oCEPresentationRating10 = CSCPresentationRating10.Instance().GetByPrimaryKey(PresentationRatingID, DeepLoad);
			if (oCEPresentationRating10 == null)
				oCEPresentationRating10 = new CEPresentationRating10();
			oServiceResult.Data = oCEPresentationRating10;
		}
		catch (Exception ex)
		{
			ConfigureExceptionResult(ex, oServiceResult);
		}
		return oServiceResult;
	}
	/// <summary>
	/// Saves a presentation rating. The JSON argument is cast to CEPresentationRating10, and the
	/// client's return value becomes Data.
	/// </summary>
	[WebMethod(EnableSession = true)]
	public CServiceResult PresentationRatingSave(CEPresentationRating10_JSON PresentationRating, bool DeepSave)
	{
		CServiceResult oServiceResult = GetServiceResult();
		if (IsServiceResultError(oServiceResult))
			return oServiceResult;
		try
		{
			oServiceResult.Data = CSCPresentationRating10.Instance().Save(CAppManager.AppSettings, (CEPresentationRating10)PresentationRating, "save");
		}
		catch(Exception ex)
		{
			 ConfigureExceptionResult(ex, oServiceResult);
		}
		return oServiceResult;
	}
	/// <summary>
	/// Deletes presentation ratings by ID. Duplicates are removed and unmatched IDs are ignored
	/// before Delete is called.
	/// </summary>
	[WebMethod(EnableSession = true)]
	public CServiceResult PresentationRatingDelete(List<int> PresentationRatingIDs)
	{
		CServiceResult oServiceResult = GetServiceResult();
		if (IsServiceResultError(oServiceResult))
			return oServiceResult;
		try
        {
			CEPresentationRating10s oAllCEPresentationRating10s = CSCPresentationRating10.Instance().GetAll();
			CEPresentationRating10s oCEPresentationRating10s = new CEPresentationRating10s();
			if (PresentationRatingIDs == null)
				PresentationRatingIDs = new List<int>();
			PresentationRatingIDs = PresentationRatingIDs.Distinct().ToList();
			foreach (int selectedID in PresentationRatingIDs)
			{
				foreach (CEPresentationRating10 obCEPresentationRating10 in oAllCEPresentationRating10s)
				{
					// Matching uses PresentationRatingID, taking only the first loaded record per
					// ID.
					if (obCEPresentationRating10.PresentationRatingID == selectedID)
					{
						oCEPresentationRating10s.Add(obCEPresentationRating10);
						break;
					}
				}
			}
			try
			{
				CSCPresentationRating10.Instance().Delete(CAppManager.AppSettings, oCEPresentationRating10s);
			}
			catch (InvalidOperationException exInvalid)
			{
			    throw new CRequestValidationEx(exInvalid.Message, exInvalid);
			}
			catch
			{
				throw;
			}
			oServiceResult.Data = true;
		}
		catch (Exception ex)
		{
			ConfigureExceptionResult(ex, oServiceResult);
		}
		return oServiceResult;
	}
	/// <summary>
	/// Returns one page of user presentation ratings filtered by UserID and PresentationRatingID,
	/// with paging and sorting passed through.
	/// </summary>
	[WebMethod(EnableSession = true)]
	public CServiceResult UserPresentationRatingGetByForeignKey(int UserID, int PresentationRatingID, enColUserPresentationRating10 SortColumn, bool SortAscending, int PageSize, int PageNum)
	{
		CServiceResult oServiceResult = GetServiceResult();
		if (IsServiceResultError(oServiceResult))
			return oServiceResult;
		try
		{
            CServiceDataEnumerable oCServiceDataPage = new CServiceDataEnumerable();
			CEUserPresentationRating10s oCEUserPresentationRating10s = new CEUserPresentationRating10s();
			oCEUserPresentationRating10s = CSCUserPresentationRating10.Instance().GetByForeignKey(UserID, PresentationRatingID, SortColumn, SortAscending, PageSize, PageNum);
			if (oCEUserPresentationRating10s == null)
				oCEUserPresentationRating10s = new CEUserPresentationRating10s();
			oCServiceDataPage.SetValue(oCEUserPresentationRating10s);
			oServiceResult.Data = oCServiceDataPage;
		}
		catch (Exception ex)
		{
			ConfigureExceptionResult(ex, oServiceResult);
		}
		return oServiceResult;
	}
	/// <summary>
	/// Loads one user presentation rating by key. A null from the client becomes a default entity.
	/// </summary>
	[WebMethod(EnableSession = true)]
	public CServiceResult UserPresentationRatingGetByPrimaryKey(int UserPresentationRatingID, bool DeepLoad)
	{
		CServiceResult oServiceResult = GetServiceResult();
		if (IsServiceResultError(oServiceResult))
			return oServiceResult;
		try
		{
			CEUserPresentationRating10 oCEUserPresentationRating10 = new CEUserPresentationRating10();
			oCEUserPresentationRating10 = CSCUserPresentationRating10.Instance().GetByPrimaryKey(UserPresentationRatingID, DeepLoad);
			if (oCEUserPresentationRating10 == null)
				oCEUserPresentationRating10 = new CEUserPresentationRating10();
			oServiceResult.Data = oCEUserPresentationRating10;
		}
		catch (Exception ex)
		{
			ConfigureExceptionResult(ex, oServiceResult);
		}
		return oServiceResult;
	}
	/// <summary>
	/// Saves a user presentation rating through the same cast-then-Save path as the other save
	/// methods.
	/// </summary>
	[WebMethod(EnableSession = true)]
	public CServiceResult UserPresentationRatingSave(CEUserPresentationRating10_JSON UserPresentationRating, bool DeepSave)
	{
		CServiceResult oServiceResult = GetServiceResult();
		if (IsServiceResultError(oServiceResult))
			return oServiceResult;
		try
		{
			oServiceResult.Data = CSCUserPresentationRating10.Instance().Save(CAppManager.AppSettings, (CEUserPresentationRating10)UserPresentationRating, "save");
		}
		catch(Exception ex)
		{
			 ConfigureExceptionResult(ex, oServiceResult);
		}
		return oServiceResult;
	}
	/// <summary>
	/// Deletes user presentation ratings by ID, using the load-all and in-memory match sequence.
	/// </summary>
	[WebMethod(EnableSession = true)]
	public CServiceResult UserPresentationRatingDelete(List<int> UserPresentationRatingIDs)
	{
		CServiceResult oServiceResult = GetServiceResult();
		if (IsServiceResultError(oServiceResult))
			return oServiceResult;
		try
        {
			CEUserPresentationRating10s oAllCEUserPresentationRating10s = CSCUserPresentationRating10.Instance().GetAll();
			CEUserPresentationRating10s oCEUserPresentationRating10s = new CEUserPresentationRating10s();
			if (UserPresentationRatingIDs == null)
				UserPresentationRatingIDs = new List<int>();
			UserPresentationRatingIDs = UserPresentationRatingIDs.Distinct().ToList();
			foreach (int selectedID in UserPresentationRatingIDs)
			{
				foreach (CEUserPresentationRating10 obCEUserPresentationRating10 in oAllCEUserPresentationRating10s)
				{
					// Matching uses UserPresentationRatingID, and the break keeps at most one
					// entity per requested ID.
					if (obCEUserPresentationRating10.UserPresentationRatingID == selectedID)
					{
						oCEUserPresentationRating10s.Add(obCEUserPresentationRating10);
						break;
					}
				}
			}
			try
			{
				CSCUserPresentationRating10.Instance().Delete(CAppManager.AppSettings, oCEUserPresentationRating10s);
			}
			catch (InvalidOperationException exInvalid)
			{
			    throw new CRequestValidationEx(exInvalid.Message, exInvalid);
			}
			catch
			{
				throw;
			}
			oServiceResult.Data = true;
		}
		catch (Exception ex)
		{
			ConfigureExceptionResult(ex, oServiceResult);
		}
		return oServiceResult;
	}
	/// <summary>
	/// Returns one page of presentation favourites filtered by UserID and PresentationID.
	/// </summary>
	[WebMethod(EnableSession = true)]
	public CServiceResult UserPresFavouritesGetByForeignKey(int UserID, int PresentationID, enColUserPresFavourites10 SortColumn, bool SortAscending, int PageSize, int PageNum)
	{
		CServiceResult oServiceResult = GetServiceResult();
		if (IsServiceResultError(oServiceResult))
			return oServiceResult;
		try
		{
            CServiceDataEnumerable oCServiceDataPage = new CServiceDataEnumerable();
			CEUserPresFavourites10s oCEUserPresFavourites10s = new CEUserPresFavourites10s();
			oCEUserPresFavourites10s = CSCUserPresFavourites10.Instance().GetByForeignKey(UserID, PresentationID, SortColumn, SortAscending, PageSize, PageNum);
			if (oCEUserPresFavourites10s == null)
				oCEUserPresFavourites10s = new CEUserPresFavourites10s();
			oCServiceDataPage.SetValue(oCEUserPresFavourites10s);
			oServiceResult.Data = oCServiceDataPage;
		}
		catch (Exception ex)
		{
			ConfigureExceptionResult(ex, oServiceResult);
		}
		return oServiceResult;
	}
	/// <summary>
	/// Loads one favourite by key. It falls back to a default entity when the client returns null.
	/// </summary>
	[WebMethod(EnableSession = true)]
	public CServiceResult UserPresFavouritesGetByPrimaryKey(int UserPresFavouritesID, bool DeepLoad)
	{
		CServiceResult oServiceResult = GetServiceResult();
		if (IsServiceResultError(oServiceResult))
			return oServiceResult;
		try
		{
			CEUserPresFavourites10 oCEUserPresFavourites10 = new CEUserPresFavourites10();
			oCEUserPresFavourites10 = CSCUserPresFavourites10.Instance().GetByPrimaryKey(UserPresFavouritesID, DeepLoad);
			if (oCEUserPresFavourites10 == null)
				oCEUserPresFavourites10 = new CEUserPresFavourites10();
			oServiceResult.Data = oCEUserPresFavourites10;
		}
		catch (Exception ex)
		{
			ConfigureExceptionResult(ex, oServiceResult);
		}
		return oServiceResult;
	}
	/// <summary>
	/// Saves a favourite sent as JSON and returns the client's Save result.
	/// </summary>
	[WebMethod(EnableSession = true)]
	public CServiceResult UserPresFavouritesSave(CEUserPresFavourites10_JSON UserPresFavourites, bool DeepSave)
	{
		CServiceResult oServiceResult = GetServiceResult();
		if (IsServiceResultError(oServiceResult))
			return oServiceResult;
		try
		{
			oServiceResult.Data = CSCUserPresFavourites10.Instance().Save(CAppManager.AppSettings, (CEUserPresFavourites10)UserPresFavourites, "save");
		}
		catch(Exception ex)
		{
			 ConfigureExceptionResult(ex, oServiceResult);
		}
		return oServiceResult;
	}
	/// <summary>
	/// Deletes favourites by ID. The IDs are compared with each entity's FavouriteID field.
	/// </summary>
	[WebMethod(EnableSession = true)]
	public CServiceResult UserPresFavouritesDelete(List<int> UserPresFavouritesIDs)
	{
		CServiceResult oServiceResult = GetServiceResult();
		if (IsServiceResultError(oServiceResult))
			return oServiceResult;
		try
        {
			CEUserPresFavourites10s oAllCEUserPresFavourites10s = CSCUserPresFavourites10.Instance().GetAll();
			CEUserPresFavourites10s oCEUserPresFavourites10s = new CEUserPresFavourites10s();
			if (UserPresFavouritesIDs == null)
				UserPresFavouritesIDs = new List<int>();
			UserPresFavouritesIDs = UserPresFavouritesIDs.Distinct().ToList();
			foreach (int selectedID in UserPresFavouritesIDs)
			{
				foreach (CEUserPresFavourites10 obCEUserPresFavourites10 in oAllCEUserPresFavourites10s)
				{
					// Here the match is on FavouriteID, so callers must send those values as
					// UserPresFavouritesIDs.
					if (obCEUserPresFavourites10.FavouriteID == selectedID)
					{
						oCEUserPresFavourites10s.Add(obCEUserPresFavourites10);
						break;
					}
				}
			}
			try
			{
				CSCUserPresFavourites10.Instance().Delete(CAppManager.AppSettings, oCEUserPresFavourites10s);
			}
			catch (InvalidOperationException exInvalid)
			{
			    throw new CRequestValidationEx(exInvalid.Message, exInvalid);
			}
			catch
			{
				throw;
			}
			oServiceResult.Data = true;
		}
		catch (Exception ex)
		{
			ConfigureExceptionResult(ex, oServiceResult);
		}
		return oServiceResult;
	}
	/// <summary>
	/// Returns one page of slides for a presentation.
	/// </summary>
	[WebMethod(EnableSession = true)]
	public CServiceResult SlideGetByForeignKey(int PresentationID, enColSlide10 SortColumn, bool SortAscending, int PageSize, int PageNum)
	{
		CServiceResult oServiceResult = GetServiceResult();
		if (IsServiceResultError(oServiceResult))
			return oServiceResult;
		try
		{
            CServiceDataEnumerable oCServiceDataPage = new CServiceDataEnumerable();
			CESlide10s oCESlide10s = new CESlide10s();
			// The second key argument to GetByForeignKey is fixed at 0, and callers of this method
			// cannot supply it. Only PresentationID and the paging and sort values come from the
			// request.
			oCESlide10s = CSCSlide10.Instance().GetByForeignKey(PresentationID, 0, SortColumn, SortAscending, PageSize, PageNum);
			if (oCESlide10s == null)
				oCESlide10s = new CESlide10s();
			oCServiceDataPage.SetValue(oCESlide10s);
			oServiceResult.Data = oCServiceDataPage;
		}
		catch (Exception ex)
		{
			ConfigureExceptionResult(ex, oServiceResult);
		}
		return oServiceResult;
	}
	/// <summary>
	/// Loads one slide by SlideID, forwarding DeepLoad. A default slide stands in for a null
	/// result.
	/// </summary>
	[WebMethod(EnableSession = true)]
	public CServiceResult SlideGetByPrimaryKey(int SlideID, bool DeepLoad)
	{
		CServiceResult oServiceResult = GetServiceResult();
		if (IsServiceResultError(oServiceResult))
			return oServiceResult;
		try
		{
			CESlide10 oCESlide10 = new CESlide10();
			oCESlide10 = CSCSlide10.Instance().GetByPrimaryKey(SlideID, DeepLoad);
			if (oCESlide10 == null)
				oCESlide10 = new CESlide10();
			oServiceResult.Data = oCESlide10;
		}
		catch (Exception ex)
		{
			ConfigureExceptionResult(ex, oServiceResult);
		}
		return oServiceResult;
	}
	/// <summary>
	/// Saves a slide by casting the JSON argument to CESlide10 and passing "save" to the client.
	/// </summary>
	[WebMethod(EnableSession = true)]
	public CServiceResult SlideSave(CESlide10_JSON Slide, bool DeepSave)
	{
		CServiceResult oServiceResult = GetServiceResult();
		if (IsServiceResultError(oServiceResult))
			return oServiceResult;
		try
		{
			oServiceResult.Data = CSCSlide10.Instance().Save(CAppManager.AppSettings, (CESlide10)Slide, "save");
		}
		catch(Exception ex)
		{
			 ConfigureExceptionResult(ex, oServiceResult);
		}
		return oServiceResult;
	}
	/// <summary>
	/// Deletes slides by ID, using the same distinct, match and delete steps as the other delete
	/// methods.
	/// </summary>
	[WebMethod(EnableSession = true)]
	public CServiceResult SlideDelete(List<int> SlideIDs)
	{
		CServiceResult oServiceResult = GetServiceResult();
		if (IsServiceResultError(oServiceResult))
			return oServiceResult;
		try
        {
			CESlide10s oAllCESlide10s = CSCSlide10.Instance().GetAll();
			CESlide10s oCESlide10s = new CESlide10s();
			if (SlideIDs == null)
				SlideIDs = new List<int>();
			SlideIDs = SlideIDs.Distinct().ToList();
			foreach (int selectedID in SlideIDs)
			{
				foreach (CESlide10 obCESlide10 in oAllCESlide10s)
				{
					// Slides are matched on SlideID, and only the first loaded slide with each ID
					// is collected.
					if (obCESlide10.SlideID == selectedID)
					{
						oCESlide10s.Add(obCESlide10);
						break;
					}
				}
			}
			try
			{
				CSCSlide10.Instance().Delete(CAppManager.AppSettings, oCESlide10s);
			}
			catch (InvalidOperationException exInvalid)
			{
			    // Validation failures raised as InvalidOperationException by the slide client
			    // surface to callers as CRequestValidationEx.
			    throw new CRequestValidationEx(exInvalid.Message, exInvalid);
			}
			catch
			{
				throw;
			}
			oServiceResult.Data = true;
		}
		catch (Exception ex)
		{
			ConfigureExceptionResult(ex, oServiceResult);
		}
		return oServiceResult;
	}
	/// <summary>
	/// Returns one page of slide texts for the given SlideID.
	/// </summary>
	[WebMethod(EnableSession = true)]
	public CServiceResult SlideTextGetByForeignKey(int SlideID, enColSlideText10 SortColumn, bool SortAscending, int PageSize, int PageNum)
	{
		CServiceResult oServiceResult = GetServiceResult();
		if (IsServiceResultError(oServiceResult))
			return oServiceResult;
		try
		{
            CServiceDataEnumerable oCServiceDataPage = new CServiceDataEnumerable();
			CESlideText10s oCESlideText10s = new CESlideText10s();
			oCESlideText10s = CSCSlideText10.Instance().GetByForeignKey(SlideID, SortColumn, SortAscending, PageSize, PageNum);
			if (oCESlideText10s == null)
				oCESlideText10s = new CESlideText10s();
			oCServiceDataPage.SetValue(oCESlideText10s);
			oServiceResult.Data = oCServiceDataPage;
		}
		catch (Exception ex)
		{
			ConfigureExceptionResult(ex, oServiceResult);
		}
		return oServiceResult;
	}
	/// <summary>
	/// Loads a slide text using the SlideID parameter as the primary key value. A default entity
	/// replaces a null result.
	/// </summary>
	[WebMethod(EnableSession = true)]
	public CServiceResult SlideTextGetByPrimaryKey(int SlideID, bool DeepLoad)
	{
		CServiceResult oServiceResult = GetServiceResult();
		if (IsServiceResultError(oServiceResult))
			return oServiceResult;
		try
		{
			CESlideText10 oCESlideText10 = new CESlideText10();
			oCESlideText10 = CSCSlideText10.Instance().GetByPrimaryKey(SlideID, DeepLoad);
			if (oCESlideText10 == null)
				oCESlideText10 = new CESlideText10();
			oServiceResult.Data = oCESlideText10;
		}
		catch (Exception ex)
		{
			ConfigureExceptionResult(ex, oServiceResult);
		}
		return oServiceResult;
	}
	/// <summary>
	/// Saves a slide text sent as JSON through the cast-then-Save path.
	/// </summary>
	[WebMethod(EnableSession = true)]
	public CServiceResult SlideTextSave(CESlideText10_JSON SlideText, bool DeepSave)
	{
		CServiceResult oServiceResult = GetServiceResult();
		if (IsServiceResultError(oServiceResult))
			return oServiceResult;
		try
		{
			oServiceResult.Data = CSCSlideText10.Instance().Save(CAppManager.AppSettings, (CESlideText10)SlideText, "save");
		}
		catch(Exception ex)
		{
			 ConfigureExceptionResult(ex, oServiceResult);
		}
		return oServiceResult;
	}
	/// <summary>
	/// Deletes slide texts chosen by SlideID values rather than by a separate text key.
	/// </summary>
	[WebMethod(EnableSession = true)]
	public CServiceResult SlideTextDelete(List<int> SlideIDs)
	{
		CServiceResult oServiceResult = GetServiceResult();
		if (IsServiceResultError(oServiceResult))
			return oServiceResult;
		try
        {
			CESlideText10s oAllCESlideText10s = CSCSlideText10.Instance().GetAll();
			CESlideText10s oCESlideText10s = new CESlideText10s();
			if (SlideIDs == null)
				SlideIDs = new List<int>();
			SlideIDs = SlideIDs.Distinct().ToList();
			foreach (int selectedID in SlideIDs)
			{
				foreach (CESlideText10 obCESlideText10 in oAllCESlideText10s)
				{
					// The break takes only the first loaded text whose SlideID matches. If several
					// texts share one SlideID, one of them is collected per requested ID.
					if (obCESlideText10.SlideID == selectedID)
					{
						oCESlideText10s.Add(obCESlideText10);
						break;
					}
				}
			}
			try
			{
				CSCSlideText10.Instance().Delete(CAppManager.AppSettings, oCESlideText10s);
			}
			catch (InvalidOperationException exInvalid)
			{
			    throw new CRequestValidationEx(exInvalid.Message, exInvalid);
			}
			catch
			{
				throw;
			}
			oServiceResult.Data = true;
		}
		catch (Exception ex)
		{
			ConfigureExceptionResult(ex, oServiceResult);
		}
		return oServiceResult;
	}
	/// <summary>
	/// Returns one page of slide user comments filtered by UserID and SlideID, read through
	/// CSCSlideUserComment10.
	/// </summary>
	[WebMethod(EnableSession = true)]
	public CServiceResult SlideCommentGetByForeignKey(int UserID, int SlideID, enColSlideUserComment10 SortColumn, bool SortAscending, int PageSize, int PageNum)
	{
		CServiceResult oServiceResult = GetServiceResult();
		if (IsServiceResultError(oServiceResult))
			return oServiceResult;
		try
		{
            CServiceDataEnumerable oCServiceDataPage = new CServiceDataEnumerable();
			CESlideUserComment10s oCESlideUserComment10s = new CESlideUserComment10s();
			oCESlideUserComment10s = CSCSlideUserComment10.Instance().GetByForeignKey(UserID, SlideID, SortColumn, SortAscending, PageSize, PageNum);
			if (oCESlideUserComment10s == null)
				oCESlideUserComment10s = new CESlideUserComment10s();
			oCServiceDataPage.SetValue(oCESlideUserComment10s);
			oServiceResult.Data = oCServiceDataPage;
		}
		catch (Exception ex)
		{
			ConfigureExceptionResult(ex, oServiceResult);
		}
		return oServiceResult;
	}
	/// <summary>
	/// Loads a single slide user comment, passing the SlideID parameter to GetByPrimaryKey as the
	/// key. A null result is replaced with a default comment entity.
	/// </summary>
	[WebMethod(EnableSession = true)]
	public CServiceResult SlideCommentGetByPrimaryKey(int SlideID, bool DeepLoad)
	{
		CServiceResult oServiceResult = GetServiceResult();
		if (IsServiceResultError(oServiceResult))
			return oServiceResult;
		try
		{
			CESlideUserComment10 oCESlideUserComment10 = new CESlideUserComment10();
			oCESlideUserComment10 = CSCSlideUserComment10.Instance().GetByPrimaryKey(SlideID, DeepLoad);
			if (oCESlideUserComment10 == null)
				oCESlideUserComment10 = new CESlideUserComment10();
			oServiceResult.Data = oCESlideUserComment10;
		}
		catch (Exception ex)
		{
			ConfigureExceptionResult(ex, oServiceResult);
		}
		return oServiceResult;
	}
}
