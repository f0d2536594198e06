/*
 * Exposes browser-callable ASP.NET web methods on the partial ws10 service. They save, delete and
 * fetch slide comments, presenter categories and presentation categories, search slide text in a
 * simple and an advanced form, and list presentations with their categories, ratings and favourite
 * flags. Most methods get a CServiceResult first, return it at once if it already reports an
 * error, call the singleton CSC* service clients, and pass any exception to
 * ConfigureExceptionResult so it reaches the caller inside the result. Both search methods first
 * call isFreeTextEnabled. They then gather either full-text hits or every slide text, and hand
 * them to a ranking object.
 */
using Project10.Business.Entities;
using Project10.Service.Client;
using Project10.Service.Client.Generated;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Services.Protocols;
using System.Web.Script.Serialization;
using System.Text.RegularExpressions;
using System.Web.Script.Services;

/// <summary>
/// Summary description for ws10
/// </summary>
public partial class ws10 : CBaseWebService
{
#region WebServices

#region CESlideUserComment10
    /// <summary>
    /// Save method for CESlideUserComment10 object from browser to DB.
    /// </summary>
    /// <param name="SlideComment">CESlideUserComment10 object to save</param>
    /// <returns>CServiceResult object containing operation state</returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult SlideCommentSave(CESlideUserComment10_JSON SlideComment, bool DeepSave)
    {
        // This is the shared opening step. If the result already reports an error, the method
        // returns it unchanged and does no database work.
        CServiceResult Returnable = GetServiceResult();
        if (IsServiceResultError(Returnable))
            return Returnable;
        try
        {
            // The JSON object goes straight to the client's Save with the action text "save".
            // Whatever Save returns becomes the result's Data.
            Returnable.Data = CSCSlideUserComment10.Instance().Save(CAppManager.AppSettings, SlideComment, "save");
        }
        catch (Exception ex)
        {
            // Failures are written into the returned result instead of propagating out of the web
            // method, so the browser always gets a CServiceResult.
            ConfigureExceptionResult(ex, Returnable);
        }
        return Returnable;
    }

    /// <summary>
    /// Delete method for list of CESlideUserComment10s from browser to DB.
    /// </summary>
    /// <param name="SlideCommentIDs">List of CESlideUserComment10s to delete</param>
    /// <returns>CServiceResult object containing operation state</returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult SlideCommentDelete(List<int> SlideCommentIDs)
    {
        CServiceResult Returnable = GetServiceResult();
        if (IsServiceResultError(Returnable))
            return Returnable;
        try
        {
            // IDs are resolved to entities by loading every comment and matching in memory. IDs
            // that match no stored comment are ignored without an error.
            CESlideUserComment10s deleteItems = CSCSlideUserComment10.Instance().GetAll();
            CESlideUserComment10s finalitems = new CESlideUserComment10s();
            // A null ID list becomes empty, so Delete is then called with an empty collection.
            if (SlideCommentIDs == null)
                SlideCommentIDs = new List<int>();

            // Duplicates are removed so an entity is queued at most once. For example, IDs [3, 3,
            // 9] where only 3 exists become [3, 9], and finalitems ends up holding comment 3
            // alone.
            SlideCommentIDs = SlideCommentIDs.Distinct().ToList();

            foreach (var id in SlideCommentIDs)
            {
                foreach (var deleteItem in deleteItems)
                {
                    if (deleteItem.CommentID == id)
                    {
                        finalitems.Add(deleteItem);
                        // Only the first entity with a matching CommentID is taken for each ID.
                        break;
                    }
                }
            }
            try
            {
                CSCSlideUserComment10.Instance().Delete(CAppManager.AppSettings, finalitems);
            }
            catch (InvalidOperationException ex)
            {
                // An InvalidOperationException from Delete is rewrapped as CRequestValidationEx,
                // keeping its message and the original as the inner exception, before the outer
                // catch turns it into the result.
                throw new CRequestValidationEx(ex.Message, ex);
            }
            catch (Exception)
            {
                // Every other exception is rethrown unchanged to the outer catch.
                throw;
            }
            // True is reached only when Delete returned without throwing.
            Returnable.Data = true;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, Returnable);
        }
        return Returnable;
    }
#endregion

#region CEPresenterCategory10
    
    /// <summary>
    /// GetByForeignKey method for list of CEPresenterCategory10s from DB to browser.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult PresenterCategoryGetByForeignKey(enColPresenterCategory10 SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        CServiceResult Returnable = GetServiceResult();
        if (IsServiceResultError(Returnable))
            return Returnable;
        try
        {
            CServiceDataEnumerable tempReturnable = new CServiceDataEnumerable();
            CEPresenterCategory10s returnedPresenterCategorys = new CEPresenterCategory10s();
            returnedPresenterCategorys = CSCPresenterCategory10.Instance().GetByForeignKey(SortColumn, SortAscending, PageSize, PageNum);
            // A null from the client becomes an empty collection, so Data always carries a
            // CServiceDataEnumerable.
            if (returnedPresenterCategorys == null)
                returnedPresenterCategorys = new CEPresenterCategory10s();
            // The collection is wrapped in CServiceDataEnumerable rather than assigned directly,
            // matching how list results are returned elsewhere in this class.
            tempReturnable.SetValue(returnedPresenterCategorys);
            Returnable.Data = tempReturnable;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, Returnable);
        }
        return Returnable;
    }

    /// <summary>
    /// GetByPrimaryKey method for CEPresenterCategory10 object from DB to browser.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult PresenterCategoryGetByPrimaryKey(int PresenterCategoryID, bool DeepLoad)
    {
        CServiceResult Returnable = GetServiceResult();
        if (IsServiceResultError(Returnable))
            return Returnable;
        try
        {
            CEPresenterCategory10 returnedPresenterCategory = CSCPresenterCategory10.Instance().GetByPrimaryKey(PresenterCategoryID, DeepLoad);
            // When nothing is found, a newly constructed entity is returned instead of null, so
            // the caller always receives an object.
            if (returnedPresenterCategory == null)
                returnedPresenterCategory = new CEPresenterCategory10();
            Returnable.Data = (returnedPresenterCategory);
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, Returnable);
        }
        return Returnable;
    }

    /// <summary>
    /// Save method for CEPresenterCategory10 object from browser to DB.
    /// </summary>
    /// <param name="PresenterCategory">CEPresenterCategory10 object to save</param>
    /// <returns>CServiceResult object containing operation state</returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult PresenterCategorySave(CEPresenterCategory10_JSON PresenterCategory, bool DeepSave)
    {
        CServiceResult Returnable = GetServiceResult();
        if (IsServiceResultError(Returnable))
            return Returnable;
        try
        {
            // Unlike the comment save, DeepSave is forwarded to Save here, and the saved entity
            // returned by Save becomes Data.
            CEPresenterCategory10 tempReturnable = CSCPresenterCategory10.Instance().Save(CAppManager.AppSettings, PresenterCategory, "save", DeepSave);
            Returnable.Data = (tempReturnable);
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, Returnable);
        }
        return Returnable;
    }

    [WebMethod(EnableSession = true)]
    public CServiceResult PresenterCategoryDelete(List<int> PresenterCategoryIDs)
    {
        CServiceResult Returnable = GetServiceResult();
        if (IsServiceResultError(Returnable))
            return Returnable;
        try
        {
            CEPresenterCategory10s deleteItems = CSCPresenterCategory10.Instance().GetAll();
            CEPresenterCategory10s finalitems = new CEPresenterCategory10s();
            if (PresenterCategoryIDs == null)
                PresenterCategoryIDs = new List<int>();

            PresenterCategoryIDs = PresenterCategoryIDs.Distinct().ToList();

            foreach (var id in PresenterCategoryIDs) 
            {
                foreach (var deleteItem in deleteItems)
                {
                    // Presenter categories are matched on CategoryID, following the same load-all,
                    // distinct and first-match steps as the comment delete.
                    if (deleteItem.CategoryID == id)
                    {
                        finalitems.Add(deleteItem);
                        break;
                    }
                }
            }
            try
            {
                CSCPresenterCategory10.Instance().Delete(CAppManager.AppSettings, finalitems);
            }
            catch (InvalidOperationException ex)
            {
                throw new CRequestValidationEx(ex.Message, ex);
            }
            catch (Exception)
            {
                throw;
            }
            Returnable.Data = true;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, Returnable);
        }
        return Returnable;
    }
#endregion

#region CEPresentationCategory10
    
    /// <summary>
    /// GetByForeignKey method for list of CEPresentationCategory10s from DB to browser.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult PresentationCategoryGetByForeignKey(int PresentationID, int CategoryID, enColPresentationCategory10 SortColumn, bool SortAscending, int PageSize, int PageNum)
    {
        CServiceResult Returnable = GetServiceResult();
        if (IsServiceResultError(Returnable))
            return Returnable;
        try
        {
            CServiceDataEnumerable tempReturnable = new CServiceDataEnumerable();
            CEPresentationCategory10s returnedPresentationCategorys = new CEPresentationCategory10s();
            // Both key values, the sort and the paging arguments are forwarded unchanged. How zero
            // or other key values are treated is left to the client's GetByForeignKey.
            returnedPresentationCategorys = CSCPresentationCategory10.Instance().GetByForeignKey(PresentationID, CategoryID, SortColumn, SortAscending, PageSize, PageNum);
            if (returnedPresentationCategorys == null)
                returnedPresentationCategorys = new CEPresentationCategory10s();
            tempReturnable.SetValue(returnedPresentationCategorys);
            Returnable.Data = tempReturnable;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, Returnable);
        }
        return Returnable;
    }

    /// <summary>
    /// GetByPrimaryKey method for CEPresentationCategory10 object from DB to browser.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult PresentationCategoryGetByPrimaryKey(int PresentationCategoryID, bool DeepLoad)
    {
        CServiceResult Returnable = GetServiceResult();
        if (IsServiceResultError(Returnable))
            return Returnable;
        try
        {
            CEPresentationCategory10 returnedPresentationCategory = CSCPresentationCategory10.Instance().GetByPrimaryKey(PresentationCategoryID, DeepLoad);
            if (returnedPresentationCategory == null)
                returnedPresentationCategory = new CEPresentationCategory10();
            Returnable.Data = (returnedPresentationCategory);
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, Returnable);
        }
        return Returnable;
    }

    /// <summary>
    /// Save method for CEPresentationCategory10 object from browser to DB.
    /// </summary>
    /// <param name="PresentationCategory">CEPresentationCategory10 object to save</param>
    /// <returns>CServiceResult object containing operation state</returns>
    [WebMethod(EnableSession = true)]
    public CServiceResult PresentationCategorySave(CEPresentationCategory10_JSON PresentationCategory, bool DeepSave)
    {
        CServiceResult Returnable = GetServiceResult();
        if (IsServiceResultError(Returnable))
            return Returnable;
        try
        {
            CEPresentationCategory10 tempReturnable = CSCPresentationCategory10.Instance().Save(CAppManager.AppSettings, PresentationCategory, "save", DeepSave);
            Returnable.Data = (tempReturnable);
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, Returnable);
        }
        return Returnable;
    }

    /// <summary>
    /// Presentation categories are matched on their own PresentationCategoryID, not on CategoryID.
    /// An InvalidOperationException again becomes CRequestValidationEx.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult PresentationCategoryDelete(List<int> PresentationCategoryIDs)
    {
        CServiceResult Returnable = GetServiceResult();
        if (IsServiceResultError(Returnable))
            return Returnable;
        try
        {
            CEPresentationCategory10s deleteItems = CSCPresentationCategory10.Instance().GetAll();
            CEPresentationCategory10s finalitems = new CEPresentationCategory10s();
            if (PresentationCategoryIDs == null)
                PresentationCategoryIDs = new List<int>();

            PresentationCategoryIDs = PresentationCategoryIDs.Distinct().ToList();

            foreach (var id in PresentationCategoryIDs)
            {
                foreach (var deleteItem in deleteItems)
                {
                    if (deleteItem.PresentationCategoryID == id)
                    {
                        finalitems.Add(deleteItem);
                        break;
                    }
                }
            }
            try
            {
                CSCPresentationCategory10.Instance().Delete(CAppManager.AppSettings, finalitems);
            }
            catch (InvalidOperationException ex)
            {
                throw new CRequestValidationEx(ex.Message, ex);
            }
            catch (Exception)
            {
                throw;
            }
            Returnable.Data = true;
        }
        catch (Exception ex)
        {
            ConfigureExceptionResult(ex, Returnable);
        }
        return Returnable;
    }
#endregion

#region Slide Search

/// <summary>
/// Reports whether full-text search is available for the named client. The name must equal the one
/// case label. Any other name returns false without touching the database.
/// </summary>
public bool isFreeTextEnabled(String Table) 
{
    switch(Table){
		//	Tables that currently have FT enabledin the schema
		case "Project10.Service.Client.CSCSlideText10":
            try
            {
                // Runs a one-item probe search. Only the exception it may raise matters; its
                // results are discarded.
                CSCSlideText10.Instance().GetSearch("%%_HACKFIX_%%", 1, 1);
            }
            catch (Exception e)
            {
                // Only an exception whose message contains this text yields false. Any other
                // exception falls through, and the method still returns true.
                if (e.Message.Contains("does not support full-text searching"))
                {
                    return false;
                }
            }
            return true;
		default:
			return false;
	}   									
}


/// <summary>
/// Returns search results based on search parameters specified.
/// </summary>
/// <param name="Search">Form content search string</param>
/// <returns></returns>
[WebMethod(EnableSession = true)]
public CServiceResult essPresent_getSearch(String Search) {

    // The client instance is turned into a string by concatenation, which calls its ToString().
    // The probe runs only if that text equals the case label in isFreeTextEnabled.
    bool ftIsEnabled = isFreeTextEnabled(""+CSCSlideText10.Instance());
    // Trimming throws if Search is null. This call sits outside the try, so that exception leaves
    // the web method directly.
    Search = Search.Trim();

    //This regex is used to make sure that literal strings sent in search. for example ("hello world") is considered "hello" OR "world" is "Literal phrases".
    RegexOptions options = RegexOptions.None;
    // Each match yields one token. A double-quoted phrase gives the text between the quotes, where
    // the closing quote must not follow a backslash; otherwise a run of word characters is taken.
    // For example, say "hello world" now gives the tokens say, hello world and now. Text outside
    // both forms, such as punctuation, is skipped.
    Regex regex = new Regex(@"((""((?<token>.*?)(?<!\\)"")|(?<token>[\w]+))(\s)*)", options);
    var searches = regex.Matches(Search)
       .Cast<Match>()
       .Where(m => m.Groups["token"].Success)
       .Select(m => m.Groups["token"].Value).ToList();

	// The Name and TagName columns are passed to CSearch as the sort columns used by RankResults.
	string[] sortCols = { enColSlideText10.Name.ToString(), enColSlideText10.TagName.ToString()};

    CESlideText10s results = new CESlideText10s();
    CESlideText10s AdvancedSearchResult = new CESlideText10s();
    // Abbreviations and presentations are each loaded once, before the token loop, and reused for
    // every token.
    CESearchTermDictionaryAbbr10s Abbreviations = CSCSearchTermDictionaryAbbr10.Instance().GetAll();

    CEPresentation10s Presentations = CSCPresentation10.Instance().GetAll();

    // Count is read again on each pass. Expansions appended to searches when full-text is off are
    // therefore processed in later passes as tokens of their own.
    for (int i = 0; i < searches.Count; i++) 
    {
        //Search for tags
        foreach (var item in Presentations)
        {
            // Tag matching is a case-insensitive substring test, so the token "art" matches the
            // tag text "Smart". A hit adds every slide text of that presentation.
            if (item.Tags.ToLower().Contains(searches[i].ToLower()))
            {
                // Slides come from the presentation's foreign key with a second argument of 0, and
                // each slide's texts are then fetched by SlideID.
                CESlide10s foundSlides = CSCSlide10.Instance().GetByForeignKey(item.PresentationID, 0);

                foreach (CESlide10 Slide in foundSlides)
                {
                    //LOOP and combine the searches
                    AdvancedSearchResult.AddRange(CSCSlideText10.Instance().GetByForeignKey(Slide.SlideID));
                }
            }
        }
        
        //Prepare search array with abbreviations replaced.
        foreach (CESearchTermDictionaryAbbr10 Abbreviation in Abbreviations)
        {
            // Abbreviation matching is exact and case-sensitive, unlike the tag test above.
            if (Abbreviation.Name.Equals(searches[i])) 
            {
                CESearchTermDictionary10 TranslatedAbbreviation = CSCSearchTermDictionary10.Instance().GetByPrimaryKey(Abbreviation.TermID);
                //Translate abbreviation in search field
                if (ftIsEnabled)
                {
                    // With full-text on, the expansion is searched at once through
                    // GetAdvancedSearch. Otherwise it is appended as a new token so that ranking
                    // can see it.
                    results.AddRange(CSCSlideText10.Instance().GetAdvancedSearch(TranslatedAbbreviation.Name, 0, 0, 0));
                }
                else 
                {
                    searches.Add(TranslatedAbbreviation.Name);
                }
            }
        }

        //If FreeText is enabled
        if (ftIsEnabled)
        {
            // Full-text hits for the token are collected here. Without full-text, nothing is
            // searched per token.
            results.AddRange(CSCSlideText10.Instance().GetSearch(searches[i], 0, 0));
        }

    }
    // Without full-text, or when full-text found nothing, every slide text is added. Selecting and
    // ordering are then left to RankResults.
    if(!ftIsEnabled || results.Count == 0)
        results.AddRange(CSCSlideText10.Instance().GetAll());

    // CSearch receives the final token list, including any appended expansions.
    CSearch searchObj = new CSearch(searches.ToArray(), sortCols);
    searchObj.returnable = GetServiceResult();
    // The error check runs only after all lookups above. Those lookups are outside the try, so
    // their exceptions bypass ConfigureExceptionResult.
    if (IsServiceResultError(searchObj.returnable))
        return searchObj.returnable;
    try
    {
        CServiceDataEnumerable SearchResults = new CServiceDataEnumerable();
        CESlideText10s result = searchObj.RankResults(results);
        // Tag hits are appended after ranking, so they are never ranked and always follow the
        // ranked texts.
        result.AddRange(AdvancedSearchResult);
        SearchResults.SetValue(result);
        SearchResults.NumItems = result.Count;
        // The count covers both ranked and tag results, so this branch runs only when both are
        // empty.
        if (SearchResults.NumItems == 0)
        {

            Dictionary<string, Object> searchResult = new Dictionary<string, Object>();
			CESearchTermDictionary10s dictionaryResult = CSCSearchTermDictionary10.Instance().GetAll();

			foreach (CESearchTermDictionary10 dictTerm in dictionaryResult)
			{
                string word = dictTerm.Name;
				foreach (string search in searches)
                {
					// A dictionary term qualifies when its distance from any token, as returned by
					// CSoundsLike.LevenshteinDistance, is below 5 and it is not identical to that
					// token.
					if ( CSoundsLike.LevenshteinDistance(word, search) < 5 && !word.Equals(search))
                    {
                        // Assignment by key overwrites, so the last qualifying term in dictionary
                        // order is the one suggested. The key is absent when no term qualifies.
                        searchResult["AlternativeSearchTerm"] = word;
                    }
                }
            }

            // The empty result sits under "List". Callers must handle Data being a dictionary in
            // this case and a plain CServiceDataEnumerable otherwise.
            searchResult.Add("List", SearchResults);

            searchObj.returnable.Data = searchResult;

        }
        else 
        {
            searchObj.returnable.Data = SearchResults;
        }
    }
    catch (Exception ex)
    {
        ConfigureExceptionResult(ex, searchObj.returnable);
    }
    return searchObj.returnable;
}

/// <summary>
/// Returns search results based on search parameters specified.
/// </summary>
/// <param name="Search">Form content search string</param>
/// <param name="Types">Form content specified search types</param>
/// <returns></returns>
[WebMethod(EnableSession = true)]
public CServiceResult essPresent_getAdvancedSearch(String[] Search, int[] Types)
{
    bool ftIsEnabled = isFreeTextEnabled("" + CSCSlideText10.Instance());
    
    List<string> backupSearches = new List<string>();
    
    foreach (string str in Search)
    {
        // Each entry is trimmed. A null array or a null entry throws here, outside the try.
        backupSearches.Add(str.Trim());
    }

    string[] sortCols = { enColSlideText10.Name.ToString(), enColSlideText10.TagName.ToString()};
    // The search object receives an array copy of the trimmed terms together with Types. It is
    // built before abbreviations are expanded.
    CAdvancedSearch searchObj = new CAdvancedSearch(backupSearches.ToArray(), Types, sortCols);
    CESlideText10s solrStorage = new CESlideText10s();

    // The loop walks a snapshot because backupSearches can grow inside it. Changing a List while a
    // foreach runs over it would throw, and appended expansions are not themselves expanded in
    // this loop.
    foreach (string search in backupSearches.ToList())
    {
        // Abbreviations are reloaded for every term instead of once before the loop.
        CESearchTermDictionaryAbbr10s Abbreviations = CSCSearchTermDictionaryAbbr10.Instance().GetAll();
        foreach (CESearchTermDictionaryAbbr10 Abbreviation in Abbreviations)
        {
            if (Abbreviation.Name.Equals(search))
            {
                CESearchTermDictionary10 TranslatedAbbreviation = CSCSearchTermDictionary10.Instance().GetByPrimaryKey(Abbreviation.TermID);
                //Translate abbreviation in search field

                if (ftIsEnabled)
                {
                    solrStorage.AddRange(CSCSlideText10.Instance().GetAdvancedSearch(TranslatedAbbreviation.Name, 0, 0, 0));
                }
                else
                {
                    backupSearches.Add(TranslatedAbbreviation.Name);
                }
            }
        }

        if (ftIsEnabled)
        {
            // With full-text on, each original term is searched through GetAdvancedSearch with all
            // three numeric arguments 0, alongside any expansions found above.
            solrStorage.AddRange(CSCSlideText10.Instance().GetAdvancedSearch(search, 0, 0, 0));
        }
    }  

    // Same fallback as the simple search: every slide text is added, and AdvancedRankResults
    // decides what is returned.
    if (!ftIsEnabled || solrStorage.Count == 0 )
        solrStorage.AddRange(CSCSlideText10.Instance().GetAll());

    searchObj.returnable = GetServiceResult();
    if (IsServiceResultError(searchObj.returnable))
        return searchObj.returnable;
    try
    {
        CServiceDataEnumerable SearchResults = new CServiceDataEnumerable();
        // The ranked collection is returned as is, with no tag search and no alternative-term
        // suggestion.
        SearchResults.SetValue(searchObj.AdvancedRankResults(solrStorage));
        searchObj.returnable.Data = SearchResults;
    }
    catch (Exception ex)
    {
        ConfigureExceptionResult(ex, searchObj.returnable);
    }
    return searchObj.returnable;
}
#endregion


    /// <summary>
    /// Returns one dictionary per presentation, adding its category IDs, the average rating, the
    /// current user's rating and a favourite flag.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public CServiceResult getPresentationsWithData(enColPresentation10 SortColumn, bool SortAscending, int PageSize, int PageNum) {

        var sr = GetServiceResult();

        try
        {
            CEPresentation10s returnedPresentations = new CEPresentation10s();
            // The first argument is the literal 0. Sorting and paging are passed through
            // unchanged.
            returnedPresentations = CSCPresentation10.Instance().GetByForeignKey(0, SortColumn, SortAscending, PageSize, PageNum);
            List<object> tempList = new List<object>();

            foreach (CEPresentation10 presentation in returnedPresentations)
            {
                Dictionary<string, object> tempPres = new Dictionary<string, object>();
                
                tempPres.Add("PresentationID", presentation.PresentationID);
                tempPres.Add("Name", presentation.Name);
                tempPres.Add("FirstSlide", presentation.FirstSlide);
                tempPres.Add("Description", presentation.Description);
                tempPres.Add("Tags", presentation.Tags);
                tempPres.Add("DateAdded", presentation.DateAdded);
                tempPres.Add("DateModified", presentation.DateModified);
                
                
                // Only each link's CategoryID is kept, so "Categories" holds a list of integers.
                CEPresentationCategory10s returnedCategories = CSCPresentationCategory10.Instance().GetByForeignKey(presentation.PresentationID, 0);
                List<int> categories = new List<int>();

                foreach (CEPresentationCategory10 cat in returnedCategories)
                {
                   categories.Add(cat.CategoryID);
                }
                tempPres.Add("Categories", categories);

                CEPresentationRating10s returnedPresentationRatings = CSCPresentationRating10.Instance().GetByForeignKey(presentation.PresentationID);
                if (returnedPresentationRatings.Count > 0)
                {
                    // Only the first rating record is read. When there is none, neither
                    // "AvgRating" nor "UserRating" is added, so clients must allow for missing
                    // keys.
                    tempPres.Add("AvgRating", returnedPresentationRatings[0].AvgRating);

                    CEUserPresentationRating10s returnedUserPresentationRatings = CSCUserPresentationRating10.Instance().GetByForeignKey(AuthUserID, returnedPresentationRatings[0].PresentationRatingID);
                    if (returnedUserPresentationRatings.Count > 0)
                    {
                        // "UserRating" appears only when AuthUserID has a rating row for that
                        // rating record.
                        tempPres.Add("UserRating", returnedUserPresentationRatings[0].Rating);

                    }
                }

                CEUserPresFavourites10s returnedFavourites = CSCUserPresFavourites10.Instance().GetByForeignKey(AuthUserID, presentation.PresentationID);
                
                // True when at least one favourite row exists for AuthUserID and this
                // presentation.
                tempPres.Add("Favourited", returnedFavourites.Count>0);

                tempList.Add(tempPres);
            }

            // In this method the error check comes after all loading, and a result already in
            // error is returned without the list.
            if (IsServiceResultError(sr))
                return sr;

            if (tempList == null)
                tempList = new List<object>();
            // Data is a list of dictionaries, one per presentation on the requested page, in the
            // order the client returned them.
            sr.Data = tempList;
        }
        catch (Exception e)
        {
            ConfigureExceptionResult(e, sr);
        }

        return sr;
    }
#endregion

}
